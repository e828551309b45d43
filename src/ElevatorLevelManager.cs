/*
 * Keeps one persistent elevator manager that builds a stack of maps and loads them one scene at a
 * time. On Start it marks itself and the listed scene objects to survive scene loads, fills Maps
 * from the map database, and one frame later pops and loads the first map. Each later loaded scene
 * whose name does not start with "Elevator" raises the floor count, which fires
 * OnElevatorFloorChange. Loading "UI" or "Loading" destroys the manager and its kept objects.
 * Further maps load only through StartNextGameMap, which returns false once the stack is empty.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Collections;

using Random = UnityEngine.Random;
[ExecuteInEditMode]
public partial class ElevatorLevelManager : MonoBehaviour
{
    [HideInInspector]
    [SerializeField]
    public GameObject[] MainElevatorSceneGameObjects;
    protected static ElevatorLevelManager m_Instance;
    public static ElevatorLevelManager Instance { get { return m_Instance; } }
    public Stack<GameMapModel> Maps { get; set; }
    public GameMapModel CurrentMap { get; protected set; }

    public int[] levelLength;
    public bool CurrentStartAttack
    {
        get { return CurrentMap.StartAttack; }
    }
    protected int currentFloor;
    public int CurrentFloor
    {
        get { return currentFloor; }
        protected set
        {
            // Only a real change fires the event, so assigning the same floor again raises
            // nothing.
            if (currentFloor != value)
            {
                currentFloor = value;
                if (OnElevatorFloorChange != null)
                {
                    OnElevatorFloorChange(currentFloor);
                }
            }
        }
    }

    /// <summary>
    /// The first instance becomes the singleton; any later copy destroys its own GameObject and
    /// stops.
    /// </summary>
    public void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
        }
        else if (m_Instance != this)
        {
            Destroy(gameObject);
            return;
        }
    }

    public void Start()
    {
        // Walks the array from the last index down to 0; an empty array skips the loop.
        int i = MainElevatorSceneGameObjects.Length;
        while (i > 0)
        {
            DontDestroyOnLoad(MainElevatorSceneGameObjects[--i]);
        }
        DontDestroyOnLoad(this.gameObject);
        InitMapData();
        // The coroutine waits until the end of the frame before the first map is popped and
        // loaded.
        StartCoroutine("Coroutine");
    }

    IEnumerator Coroutine()
    {
        yield return new WaitForEndOfFrame();
        StartNextGameMap();
    }

    /// <summary>
    /// Pops the next map and starts loading it; returns false without loading when no maps remain.
    /// </summary>
    public bool StartNextGameMap()
    {
        if (Maps.Count > 0)
        {
            CurrentMap = Maps.Pop();
            LoadMapAsync(CurrentMap);
            return true;
        }
        else
        {
            return false;
        }
    }

    protected static void LoadMapAsync(GameMapModel gameMapModel)
    {
        // Low priority gives the background load less time per frame, so the current scene keeps
        // running smoothly.
        Application.backgroundLoadingPriority = ThreadPriority.Low;
        Application.LoadLevelAsync(gameMapModel.Scene);
    }

    public void OnLevelWasLoaded(int level)
    {
        // Going back to the UI or Loading scene destroys the kept scene objects and this manager.
        if (Application.loadedLevelName.Equals("UI") || Application.loadedLevelName.Equals("Loading"))
        {
            int i = MainElevatorSceneGameObjects.Length;
            while (i > 0)
            {
                Destroy(MainElevatorSceneGameObjects[--i]);
            }
            Destroy(this.gameObject);
        }
        else if (!Application.loadedLevelName.FastStartsWith("Elevator"))
        {
            // Every non-Elevator scene counts as one floor, so the first map loaded moves the
            // floor from 0 to 1.
            ++CurrentFloor;
        }
    }

    /// <summary>
    /// For each rule list, keeps maps with UnLockIndex of at least 10 and draws up to
    /// levelLength[chapter - 1] of them at random without repeats. The chapter comes from the first
    /// eligible map, and lists whose chapter is beyond levelLength are skipped. Example:
    /// levelLength {2, 3} and a chapter-2 list with 5 eligible maps gives 3 random picks.
    /// </summary>
    protected void InitMapData()
    {
        List<GameMapModel>[] MapsRule = new List<GameMapModel>[GameMapDataBase.Instance.elevatorMaps.Values.Count];
        GameMapDataBase.Instance.elevatorMaps.Values.CopyTo(MapsRule, 0);
        List<GameMapModel> mapList = new List<GameMapModel>();
        for (int i = MapsRule.Length; i > 0; )
        {
            List<GameMapModel> maplistrule = MapsRule[--i].FindAll(x => x.UnLockIndex >= 10);
            if (maplistrule.Count <= 0)
                continue;
            int chapterNow = maplistrule[0].ChapterValue;
            if (levelLength.Length < chapterNow)
                continue;
            // curLength is the last valid index of the shrinking list, so Random.Range(0,
            // curLength + 1) can pick any remaining map, and RemoveAt keeps the picks distinct.
            int curLength = maplistrule.Count - 1;
            Random.seed = System.DateTime.Now.Millisecond;
            for (int k = 0; k < levelLength[chapterNow - 1] && curLength >= 0; curLength--, ++k)
            {
                int rand = Random.Range(0, curLength + 1);
                mapList.Add(maplistrule[rand]);
                maplistrule.RemoveAt(rand);
            }
        }
        // The stack pushes the list in order, so sorting by descending chapter puts the lowest
        // chapter on top; for example, chapters [3, 2, 1] make chapter 1 pop first.
        mapList.Sort((x, y) => y.ChapterValue - x.ChapterValue);
        Maps = new Stack<GameMapModel>(mapList);
    }
}
