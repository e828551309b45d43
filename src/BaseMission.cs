/*
 * Abstract base for mission records: holds type, id, progress counters and reward amounts, and
 * judges completion by comparing current progress with the target. Sorting uses completion state
 * alone. Subclasses supply the localized title and description, an extra display string and their
 * own unlock rule.
 */
using UnityEngine;

public abstract class BaseMission : System.IComparable{

	public enum MissionTypes {None = -1, Daily, Main, }

	public MissionTypes MissionType { get; set; }
	public int MissionId { get; set; } 
	public string MissionName { get; set; }
	public string MissionIcon { get; set; }
	public int CompleteTag { get; set; }
	public int CurrentComplete { get; set; }
	public string ExtraParam  { get; set; }
	public int MissionStage { get; set; }

	/// <summary>
	/// Progress that reaches or passes the target counts: CurrentComplete 3 against CompleteTag 3
	/// is complete, and so is 5 against 3.
	/// </summary>
	public bool IsComplete() {
		if (CurrentComplete >= CompleteTag)
			return true;
		return false;
	}

    public bool IsReceive { get; set; }

    public int RewardCoin { get; set; }
    public int RewardDiamond { get; set; }
    public int RewardExpr { get; set; }
    public int RewardAction { get; set; }

	/// <summary>
	/// Completion of both missions is compared, placing complete missions after incomplete ones
	/// when sorted.
	/// </summary>
	public int CompareTo(object obj) {
		BaseMission m = obj as BaseMission;

        // Bool ordering puts false before true, so an incomplete mission compared with a complete
        // one gives -1, and two missions in the same state give 0.
        return IsComplete().CompareTo(m.IsComplete());
	}

    public abstract string GetMissionTitle();

    public abstract string GetMissionDesc();

    public abstract bool IsUnlock();

    public abstract string GetExtraString();
}
