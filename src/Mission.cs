/*
 * Tracks one goal whose progress comes from DataCollector counters and whose state is kept in
 * xDataPrefs under names built from Key. Init must run first. It loads the saved dates, baseline,
 * current value and state, and it binds a MissionSource to each counter the mission reads, filling
 * the dataSources table that Refresh depends on. Start and Stop rebase the baseline through Reset
 * and switch between Progress and Idle. CurrentState moves the state on by progress and time
 * window, and Finish grants rewards when the mission is complete and writes the fields back for
 * the next Init.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Mission
{
    public MissionCategory Category;
    public MissionType Type;
    public string ID;
    public float Target;
    public List<MissionReward> Rewards;

    public Mission(MissionCategory category, float target, List<MissionReward> rewards)
    {
        Category = category;
        Target = target;
        // Copies the list, so later changes to the caller's list do not alter the rewards.
        Rewards = new List<MissionReward>(rewards);
    }
    
    public Mission(MissionCategory category, float target, List<MissionReward> rewards, DateTime begin, DateTime end) : this(category, target, rewards)
    {
        Begin = begin;
        End = end;
    }
    
    public string Description
    {
        get
        {
            // Every branch uses the key map-lbl-mission-<Type>; only a SpecifiedWeapon mission
            // with an ID fills the placeholder with that gun's localized name instead of Target.
            if (Type == MissionType.KillEnemy || Type == MissionType.HeadshotEnemy || Type == MissionType.HeadshotKillEnemy)
            {
                return Localization.Format("map-lbl-mission-" + Type, Target);
            }
            else if (Type == MissionType.SpecifiedWeapon)
            {
                if (string.IsNullOrEmpty(ID))
                {
                    return Localization.Format("map-lbl-mission-" + Type, Target);
                }
                else
                {
                    return Localization.Format("map-lbl-mission-" + Type, ItemsDataBase.Instance.GetGunByID(ID).LocalizedName);
                }
            }
            return Localization.Format("map-lbl-mission-" + Type, Target);
        }
    }

    public static string FormatKey(MissionCategory category, MissionType type, string id = null)
    {
        // A null id adds nothing, so OneGame, KillEnemy and null give OneGame_KillEnemy, while id
        // AK gives OneGame_KillEnemyAK.
        return category + "_" + type + id;
    }

    public string Key
    {
        get
        {
            // Single-game missions are keyed per level, so level L1 gives L1_OneGame_KillEnemy and
            // each level keeps its own saved state; the key follows whichever level is current
            // when it is read.
            if (Category == MissionCategory.OneGame)
            {
                return GameManager.CurrentPlayingLevelId + "_" + FormatKey(Category, Type, ID);
            }
            return FormatKey(Category, Type, ID);

        }
    }

    private DateTime begin;
    public DateTime Begin
    {
        get { return begin; }
        private set { begin = value; }
    }
    private DateTime end;
    public DateTime End
    {
        get { return end; }
        private set { end = value; }
    }

    private float original;
    public float Original
    {
        get { return original; }
        private set { original = value; }
    }
    private float current;
    public float Current
    {
        get { return current; }
        set { current = value; }
    }
    private MissionState state;
    public MissionState State
    {
        get { return state; }
        private set { state = value; }
    }

    public float Progress
    {
        // Measured from the baseline set by Reset: Original 10, Current 25 and Target 20 give
        // 0.75, and a value of 1 or more counts as reached.
        get { return (Current - Original) / Target; }
    }

    public MissionState CurrentState()
    {
        if (IsDone() == false)
        {
            // Only a mission in Progress is promoted to Complete, and Complete or Reward missions
            // skip this whole block, so their state stays fixed.
            if (State == MissionState.Progress && Progress >= 1)
            {
                State = MissionState.Complete;
            }
            switch (State)
            {
                // This method never moves a mission out of NotStarted or Outdated.
                case MissionState.NotStarted:
                case MissionState.Outdated:
                    break;
                case MissionState.Idle:
                case MissionState.Progress:
                    // Init defaults Begin to DateTime.MinValue and End to DateTime.MaxValue, so
                    // neither check fires without stored dates; when both would fire, Outdated
                    // wins because it is checked last.
                    if (NetworkTime.UtcNow != null && NetworkTime.UtcNow < Begin)
                    {
                        State = MissionState.NotStarted;
                    }
                    if (NetworkTime.UtcNow != null && NetworkTime.UtcNow > End)
                    {
                        State = MissionState.Outdated;
                    }
                    break;
                case MissionState.Complete:
                    break;
                case MissionState.Reward:
                    break;
            }
        }
        return State;
    }

    Dictionary<DataType, MissionSource> dataSources;

    /// <summary>
    /// Gets the type of the data.
    /// </summary>
    /// <value>The type of the data.</value>
    DataType dataType
    {
        get
        {
            // Maps the mission type to the DataType of the same name, such as HeadshotEnemy to
            // DataType.HeadshotEnemy; types with no such counter give Undefined and are handled
            // case by case in Init and Refresh.
            if (Enum.IsDefined(typeof(DataType), Type.ToString()))
            {
                return (DataType)Enum.Parse(typeof(DataType), Type.ToString());
            }
            else
            {
                return DataType.Undefined;
            }
        }
    }

    void Reset()
    {
        Refresh();
        // Rebases the baseline to the latest counter value, so Progress starts again from zero.
        Original = Current;
    }

    void Refresh(Data data = null)
    {
        // Counters are read only while the mission is Idle or in Progress, so later states keep
        // their last Current.
        if (CurrentState() == MissionState.Progress || CurrentState() == MissionState.Idle)
        {
            if (dataType != DataType.Undefined)
            {
                // Needs the entry that Init added for this type; without it the dictionary lookup
                // throws.
                Current = dataSources[dataType].data.Value;
            }
            else
            {
                switch (Type)
                {
                    case MissionType.Headshot100:
                        var shots = dataSources[DataType.ShotsFired].data.Value;
                        // Gives the headshot ratio: 30 headshots over 120 shots gives 0.25, and
                        // zero shots gives 0 instead of dividing by zero.
                        Current = shots == 0 ? 0f : (float)dataSources[DataType.HeadshotEnemy].data.Value / shots;
                        break;
                    case MissionType.LimitTime:
                        break;
                    case MissionType.AllyAlive:
                        break;
                    case MissionType.PlayerHPRemain:
                        break;
                    case MissionType.SpecifiedWeapon:
                        break;
                }
            }
            // Refresh is also the callback handed to MissionSource.Bind; the log runs only when a
            // Data argument is passed, which the call from Reset never does.
            if (data != null)
            {
                DEBUG.LogWithTag("Mission", string.Format("Refresh: {0}", this));
            }
        }
    }

    public void Init()
    {
        // The defaults describe a mission with nothing saved: Idle, no time window, and zero
        // baseline and value.
        begin = xDataPrefs.Get("Mission", Key + "_Begin", DateTime.MinValue);
        end = xDataPrefs.Get("Mission", Key + "_End", DateTime.MaxValue);
        original = xDataPrefs.Get("Mission", Key + "_Original", 0f);
        current = xDataPrefs.Get("Mission", Key + "_Current", 0f);
        state = (MissionState)xDataPrefs.Get("Mission", Key + "_State", (int)MissionState.Idle);

        Action<DataType> refresh = type =>
            {
                // Passing ID ties the mission to the per-id counter; a null ID reads the shared
                // empty-id counter.
                var data = DataCollector.Query(type, ID);
                if (data != null)
                {
                    var source = new MissionSource(data);
                    source.Bind(Key, Refresh);
                    dataSources.Add(type, source);
                }
            };

        // Assigned before refresh is called; the lambda reads the field when it runs, not when it
        // is declared.
        dataSources = new Dictionary<DataType, MissionSource>();
        if (dataType != DataType.Undefined)
        {
            refresh(dataType);
        }
        else
        {
            switch (Type)
            {
                case MissionType.Headshot100:
                    refresh(DataType.HeadshotEnemy);
                    refresh(DataType.ShotsFired);
                    break;
                case MissionType.LimitTime:
                    break;
                case MissionType.AllyAlive:
                    break;
                case MissionType.PlayerHPRemain:
                    break;
                case MissionType.SpecifiedWeapon:
                    break;
            }
        }
        DEBUG.LogWithTag("Mission", string.Format("Init: {0}", this));
    }

    public void Start(bool restart = true)
    {
        // A non-OneGame mission with restart set is reset whatever its state, even after Complete
        // or Reward.
        if (CurrentState() == MissionState.Idle // 空闲状态
            || (Category != MissionCategory.OneGame && restart == true))
        {
            // 长期任务强制重置
            Reset();
            State = MissionState.Progress;
            DEBUG.LogWithTag("Mission", string.Format("Start: {0}", this));
        }
    }

    public void Stop()
    {
        if (CurrentState() == MissionState.Progress)
        {
            // 只有进行中状态需要处理
            Reset();
            State = MissionState.Idle;
            DEBUG.LogWithTag("Mission", string.Format("Stop: {0}", this));
        }
    }

    public void Finish(bool stop = true)
    {
        // A Complete mission is rewarded, which moves it to Reward so a second Finish grants
        // nothing; a mission in Progress is stopped and rebased only when stop is true. The
        // suffixes written below are the ones Init reads back.
        switch (CurrentState())
        {
            case MissionState.Complete:
                Reward();
                break;
            case MissionState.Progress:
                if (stop == true)
                {
                    Stop();
                }
                break;
            default:
                break;
        }
        // 存储自己的数据
        xDataPrefs.Set("Mission", Key + "_Begin", begin);
        xDataPrefs.Set("Mission", Key + "_End", end);
        xDataPrefs.Set("Mission", Key + "_Original", original);
        xDataPrefs.Set("Mission", Key + "_Current", current);
        xDataPrefs.Set("Mission", Key + "_State", (int)state);
    }
    
    void Reward()
    {
        var sb = new StringBuilder();
        sb.AppendLine("Mission complete! Rewards:");
        if (Rewards != null && Rewards.Count > 0)
        {
            foreach (var item in Rewards)
            {
                sb.AppendLine("| " + item);
                // Coin, Diamond and Exp pass value to GameManager; Item adds value to the stock
                // only when the item exists; Fragment adds one fragment whatever value is.
                switch (item.type)
                {
                    case MissionReward.Type.Coin:
                        GameManager.PlusOrMinusPlayerCash(item.value);
                        break;
                    case MissionReward.Type.Diamond:
                        GameManager.PlusOrMinusPlayerDiamond(item.value);
                        break;
                    case MissionReward.Type.Exp:
                        GameManager.PlusPlayerExp(item.value, ()=>{ });
                        break;
                    case MissionReward.Type.Item:
                        var iItem = ItemsDataBase.Instance.GetItem(item.id);
                        if (iItem != null)
                        {
                            iItem.ItemsStock += item.value;
                        }
                        break;
                    case MissionReward.Type.Fragment:
                        var g = ItemsDataBase.Instance.GetGunByPName(item.id);
                        g.CurrentFragments += 1;
                        break;
                    default:
                        break;
                }
            }
        }
        else
        {
            sb.Append(" null");
        }
        DEBUG.LogWithTag("Mission", sb.ToString());
        // Reward makes IsDone true, so CurrentState stops changing the state from here on.
        State = MissionState.Reward;
    }

    public override string ToString()
    {
        return string.Format("[{0}][{1}] Progress: {2}", Key, State, Progress);
    }

    public bool IsDone() {
        return State == MissionState.Complete || State == MissionState.Reward;
    }
    

    /// <summary>
    /// 检索使用
    /// </summary>
    /// <returns></returns>
    public bool IsDoneSelf(string LevelId)
    {
        // Rebuilds the stored state name for a given level without using this instance's state,
        // matching Key plus _State for a OneGame mission on that level; a missing entry reads as
        // Idle, which counts as not done.
        var key = LevelId + "_" + FormatKey(Category, Type, ID) + "_State";
        var state = (MissionState)xDataPrefs.Get("Mission", key, (int)MissionState.Idle);
        return state == MissionState.Complete || state == MissionState.Reward;
    }
}
