/*
 * Spawns the player's equipped allies at level start from a shared object pool, shows an icon slot
 * for each of the first two, and can add reinforcement allies later on request. Awake picks the
 * models (one fixed ally in Challenge mode) and starts one spawn coroutine per valid model. The
 * Allies list fills only when those coroutines run. GetAllies reports living spawned allies when
 * an instance exists, and otherwise falls back to the equipped models in the item database.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using LitJson;
using PathologicalGames;
using UnityEngine.UI;

public class AllyManager : MonoBehaviour
{
    public static AllyManager Instance { get; private set; }

    public GameObject UI_Ally1;
    public GameObject UI_Ally2;

    public List<AgentAlly> Allies
    {
        get { return _allies; }
        // Clears and refills the existing backing list, so callers holding the old reference see
        // the new contents.
        set { _allies.Clear(); _allies.AddRange(value); }
    }

    /// <summary>
    /// Set by the first initial ally that finishes spawning, and stays false if no valid model was
    /// found.
    /// </summary>
    public bool IsInited { get; private set; }

    /// <summary>
    /// Handed by reference to each reinforcement as its attack points, but only when non-empty.
    /// </summary>
    public List<string> ReinforcementPoints = new List<string>();

    private readonly List<AgentAlly> _allies = new List<AgentAlly>();

    public void Awake()
    {
        Instance = this;

        _allies.Clear();

        AllyModel[] allyModels = ItemsDataBase.Instance.GetEquipedAllies();

        if(GameManager.LevelMode == GameManager.GameMode.Challenge)
        {
            allyModels = new AllyModel[] { ItemsDataBase.Instance.GetAllyByID("Ally_01") };
        }

        UI_Ally1.SetActive(false);
        UI_Ally2.SetActive(false);

        // Walks from the last model to the first. The index doubles as the slot: 1 uses the second
        // icon, 0 the first, and higher indices spawn with no icon.
        for(int i = allyModels.Length; i > 0;)
        {
            --i;
            // Null or empty-ID entries are skipped, which leaves their icon hidden.
            if(allyModels[i] != null && !string.IsNullOrEmpty(allyModels[i].ID))
            {
                AllyModel model = allyModels[i];

                if(i == 1)
                {
                    var image = UI_Ally2.transform.FindChildByName("Icon").GetComponent<Image>();
                    image.sprite = UGUIVariableSprites.Get(model.PName);
                    UI_Ally2.SetActive(true);
                }
                else if(i == 0)
                {
                    var image = UI_Ally1.transform.FindChildByName("Icon").GetComponent<Image>();
                    image.sprite = UGUIVariableSprites.Get(model.PName);
                    UI_Ally1.SetActive(true);

                }
                
                StartCoroutine(SpawnAi(model, i));
                
            }
        }
    }

    private IEnumerator SpawnAi(AllyModel models, int aiIndex)
    {
        // Spawning waits until the end of the frame, so Allies is still empty when Awake returns.
        yield return new WaitForEndOfFrame();

        Transform allyTransform = PoolManager.Pools["POOL_WILL_DESTROY"].Spawn(
            ResourceManager.Load<Transform>(((AISetting)models.Setting).PrefabPath));
        AgentAlly ally = allyTransform.GetComponent<AgentAlly>();
        ally.AllyIndex = aiIndex;
        _allies.Add(ally);
        ally.AllyComponent.AllyModel = models;

        // 初期配置
        allyTransform.position = ally.GetCurrentMoveTarget();
        // The ally faces along the forward axis of its slot's control point.
        allyTransform.rotation = Quaternion.LookRotation(LevelManager.Instance.GetAlliesControlPoint(aiIndex).transform.forward);
        // Only initial allies raise this count; reinforcements do not.
        PlayerPositionController.AllOurAgentCount++;

        yield return 0;
        
        IsInited = true;
    }

    private IEnumerator SpawnReinforcement(AllyModel models, string possPoint)
    {
        yield return new WaitForEndOfFrame();

        Transform allyTransform = PoolManager.Pools["POOL_WILL_DESTROY"].Spawn(
            ResourceManager.Load<Transform>(((AISetting)models.Setting).PrefabPath));
        AgentAlly ally = allyTransform.GetComponent<AgentAlly>();

        if(ReinforcementPoints.Count > 0)
        {
            ally.SpecialPoint = possPoint;
            ally.AllyComponent.AttackPoints = ReinforcementPoints;
        }

        // Every reinforcement gets index 3.
        ally.AllyIndex = 3;
        _allies.Add(ally);
        ally.AllyComponent.AllyModel = models;

        yield return 0;
    }

    public void PrepareReinforcement(string param)
    {
        // Expects "ID;point". For example, "X;A" spawns ally X with special point "A", while "X"
        // alone gives an empty point. Nothing spawns if no ID matches.
        var splits = param.Split(';');
        AllyModel[] allies = ItemsDataBase.Instance.GetAllAllies();
        for(int i = allies.Length; i > 0;)
        {
            --i;
            if(splits[0].Equals(allies[i].ID))
            {
                StartCoroutine(SpawnReinforcement(allies[i], splits.Length > 1 ? splits[1] : string.Empty));
                break;
            }
        }
    }

    public static List<AllyModel> GetAllies()
    {
        List<AllyModel> allies = new List<AllyModel>();
        if(Instance)
        {
            allies.AddRange(Instance.Allies.Where(ally => ally.IsAlive).Select(ally => ally.AllyComponent.AllyModel));
        }
        else
        {
            allies.AddRange(ItemsDataBase.Instance.GetEquipedAllies().Where(ally => ally != null));
        }

        return allies;
    }

    public void LookAtAlly()
    {
        // Uses whichever ally was added to the list first.
        if(Allies.Count > 0)
        {
            Allies[0].BeObserving();
        }
    }
}
