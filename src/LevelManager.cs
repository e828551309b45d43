/*
 * Builds a level's navigation grid from scene objects tagged ControlPoints, sorting each by its
 * name prefix into player and ally grids, melee and patrol lists, an enemy lookup and victory
 * points. Awake must run first: it loads the level settings, fills these collections, finds the
 * cameras and picks the starting player point. Start then loads the settings' scene additively.
 * The player's position is a row and an index into the player grid, and each time the current
 * point changes, its rotation limits are pushed to whichever cameras exist. Callers step through
 * the grid with the Do…Point methods and ask for melee, patrol, enemy and ally targets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Text.RegularExpressions;

public class LevelManager : MonoBehaviour {

    // Group of tags
    public const string CONTROL_POINTS = "ControlPoints";

    // Game objects prefix
    private const string PLAYER_CONTROL_POINT_PREFIX = "Player";
    private const string Allies_CONTROL_POINT_PREFIX = "Allies";
    private const string Enemy_CONTROL_POINT_PREFIX = "Enemy";
    private const string Melee_CONTROL_POINT_PREFIX = "Melee";
    private const string Patrol_CONTROL_POINT_PREFIX = "Patrol";
    private const string Victory_CONTROL_POINT_PREFIX = "Victory";
    
    /// <summary>
    /// Static so IsSceneDoneLoaded works without an instance; Start sets it and OnDestroy clears
    /// it.
    /// </summary>
    private static AsyncOperation op;
    /// <summary>
    /// Matches names shaped like Prefix.row.column, each number optionally negative; group 2 is the
    /// row and group 3 the column, so "Player.1.-2" gives row 1, column -2.
    /// </summary>
    private readonly Regex _regex = new Regex(@"(\w*)[.]([-]?\d+)[.]([-]?\d+)");
    private int _currentRow = 0;
    private int _currentIndex = 0;

    /// <summary>
    /// Static, so the current point is shared by every instance and kept until another point is
    /// assigned.
    /// </summary>
    protected static PlayerControlPoint m_CurrentPlayerControlPoint;

    public LevelManager()
    {
        enemyControlPointDictionary = new Dictionary<string, GameObject>();
    }

    public LevelSettings LevelSettings { get; private set; }

    public string WaveID { get { return LevelSettings.WaveID; } }

    /// <summary>
    /// Keys are the text after "Enemy" and one separator character, trimmed and upper-cased;
    /// GetEnemyControlPoint normalizes its lookups the same way.
    /// </summary>
    private Dictionary<string, GameObject> enemyControlPointDictionary { get; set; }

    /// <summary>
    /// Jagged grid: the outer index is a row's position among the distinct row numbers in ascending
    /// order, not the row number itself; the inner index follows ascending column.
    /// </summary>
    public PlayerControlPoint[][] PlayerControlPoints { get; private set; }

    public GameObject[][] AlliesControlPoints { get; private set; }

    private List<MeleeGameObject> MeleeControlPoints { get; set; }

    private List<PatrolGameObject> PatrolControlPoints { get; set; }

    public List<GameObject> VictoryControlPoints { get; set; }

    public bool IsSceneAnimationStart { get; set; }

    /// <summary>
    /// True only once Start's additive load has finished, and false again after OnDestroy.
    /// </summary>
    public static bool IsSceneDoneLoaded
    {
        get { return op != null && op.isDone; }
    }

    public static LevelManager Instance { get; private set; }

	// Use this for initialization
	protected void Awake ()
	{
	    // The instance that ran Awake most recently is the one exposed.
	    Instance = this;
	    IsSceneAnimationStart = false;

        // At startup the stored scene name picks the settings, otherwise the name of the loaded
        // level does.
        string stageKey = Initialize.Startup ? GlobalSettingManager.Instance.storeLoadSceneName : Application.loadedLevelName;
        // Settings

	    LevelSettings = LevelSettingsManager.Construct().Get(stageKey);

        // Load control points
        GameObject[] gameObjects = GameObject.FindGameObjectsWithTag(CONTROL_POINTS);

        List<RowColumnGameObject> playerList = new List<RowColumnGameObject>();
        List<RowColumnGameObject> alliesList = new List<RowColumnGameObject>();
        List<MeleeGameObject> meleesList = new List<MeleeGameObject>();
        List<PatrolGameObject> patrolList = new List<PatrolGameObject>();
        VictoryControlPoints = new List<GameObject>();
        for (int i = gameObjects.Length; i > 0;) {
            string controlPointName = gameObjects[--i].name;
            // Player, ally and melee names must match the regex, or Convert.ToInt32 gets an empty
            // group value and throws FormatException.
            if (controlPointName.FastStartsWith(PLAYER_CONTROL_POINT_PREFIX))
                // Player
            {
                var matchResult = _regex.Match(controlPointName).Groups;
                var row = Convert.ToInt32(matchResult[2].Value);
                var column = Convert.ToInt32(matchResult[3].Value);
                var point = gameObjects[i].GetComponent<PlayerControlPoint>();

                playerList.Add(new RowColumnGameObject
                    {
                        Row = row,
                        Column = column,
                        ControlPoint = point
                    });
            }
            else if (controlPointName.FastStartsWith(Enemy_CONTROL_POINT_PREFIX)) {
                // "Enemy.Gate" becomes key "GATE"; Add throws ArgumentException when two enemy
                // points normalize to the same key.
                controlPointName = controlPointName.Substring(Enemy_CONTROL_POINT_PREFIX.Length + 1);
                enemyControlPointDictionary.Add(controlPointName.Trim().ToUpper(), gameObjects [i]);
            } else if (controlPointName.FastStartsWith(Allies_CONTROL_POINT_PREFIX)) {
                var matchResult = _regex.Match(controlPointName).Groups;
                var row = Convert.ToInt32(matchResult[2].Value);
                var column = Convert.ToInt32(matchResult[3].Value);
                alliesList.Add(new RowColumnGameObject {
                    Row = row, Column = column, GameObject = gameObjects [i]
                });
            } else if (controlPointName.FastStartsWith(Melee_CONTROL_POINT_PREFIX)) {
                var matchResult = _regex.Match(controlPointName).Groups;
                var row = Convert.ToInt32(matchResult[2].Value);
                var column = Convert.ToInt32(matchResult[3].Value);
                // Stored under its full name so GetTargetMeleeControlPoint can match it exactly.
                meleesList.Add(new MeleeGameObject {
                    MName = controlPointName, MGameObject = gameObjects[i]
                });
            } else if (controlPointName.FastStartsWith(Patrol_CONTROL_POINT_PREFIX)) {
                // "Patrol.3" gives wave 3; the second dot-separated segment must be an integer.
                var strSplit = controlPointName.Split(new[] {'.'});
                patrolList.Add(new PatrolGameObject {
                    WaveNumber = Convert.ToInt32(strSplit[1]), PGameObject = gameObjects[i]
                });
            } else if (controlPointName.FastStartsWith(Victory_CONTROL_POINT_PREFIX))
            {
                VictoryControlPoints.Add(gameObjects[i]);
            }
        }

        // Must run before the start-point search below, which reads PlayerControlPoints.
        SetPlayerControlPoint(playerList);
        SetAlliesControlPoint(alliesList);
        SetMeleesControlPoint(meleesList);
        SetPatrolControlPoint(patrolList);

	    // The cameras are static, so references left by an earlier instance are kept and only
	    // searched for when null.
	    if (FreeCamera == null)
	    { 
            FreeCamera = FindObjectOfType<CameraController>();
            
	    }


	    if (FpsCamera == null)
	    { 
            FpsCamera = FindObjectOfType<FPSCamera>();
	    }

	    // CurrentRow is still 0 here, so row 0 is scanned from its last point backward and the
	    // highest index flagged startPoint wins; with no player points this indexing throws.
	    for (int index = PlayerControlPoints[CurrentRow].Length; index > 0; )
	    {
            index--;
            if (PlayerControlPoints[CurrentRow][index].startPoint)
	        {
	            CurrentIndex = index;
                // Set directly because a start index of 0 is no change to the CurrentIndex setter,
                // which then would not update the point; if nothing is flagged, the earlier static
                // point stays.
                CurrentPlayerControlPoint = PlayerControlPoints[CurrentRow][index];
                break;
	        }
	    }
	}

    IEnumerator Start()
    {
        op = Application.LoadLevelAdditiveAsync(LevelSettings.Scene);
        yield return op;
        Messenger.Broadcast("UpdateOffMeshLink");
        
        // Seeds from the millisecond part of the clock, a value from 0 to 999.
        UnityEngine.Random.seed = DateTime.Now.Millisecond;
    }

    void OnDestroy()
    {
        op = null;
    }

    private void SetPlayerControlPoint(List<RowColumnGameObject> playerObjects)
    {
        // Example: points at (row 2, col 1), (row 0, col 0), (row 2, col 0) yield [[r0c0], [r2c0,
        // r2c1]]; gaps in row numbers collapse into consecutive positions.
        var query = from p in playerObjects orderby p.Row, p.Column group p.ControlPoint by p.Row into g select new KeyValuePair<int, PlayerControlPoint[]>(g.Key, g.ToArray());

        var kvs = query.ToArray();
        PlayerControlPoints = new PlayerControlPoint[kvs.Length][];
        for (int i = kvs.Length; i > 0; ) {
            --i;
            PlayerControlPoints[i] = kvs[i].Value;
        }
    }

    private void SetAlliesControlPoint(List<RowColumnGameObject> alliesObjects)
    {
        // Grouped the same way as the player grid, so ally rows line up with player rows by
        // position.
        var query = from p in alliesObjects orderby p.Row, p.Column group p.GameObject by p.Row into g select new KeyValuePair<int, GameObject[]>(g.Key, g.ToArray());
        var kvs = query.ToArray();
        AlliesControlPoints = new GameObject[kvs.Length][];
        for (int i = kvs.Length; i > 0; ) {
            --i;
            AlliesControlPoints[i] = kvs[i].Value;
        }
    }

    private void SetMeleesControlPoint(List<MeleeGameObject> meleesObjects) {
        MeleeControlPoints = meleesObjects;
    }

    private void SetPatrolControlPoint(List<PatrolGameObject> patrolObjects) {
        PatrolControlPoints = patrolObjects;
    }

    public GameObject GetTargetMeleeControlPoint()
    {
        // "Player.1.2" becomes "Melee.1.2"; Replace substitutes every occurrence of the prefix.
        var meleeString = CurrentPlayerControlPoint.name.Replace(PLAYER_CONTROL_POINT_PREFIX, Melee_CONTROL_POINT_PREFIX);
        var objectFound = MeleeControlPoints.FindAll(record => record.MName.Equals(meleeString));
        if (objectFound != null && objectFound.Count > 0) {
            // The integer Random.Range excludes its upper bound, so any match may be picked.
            int num = UnityEngine.Random.Range(0, objectFound.Count);
            return objectFound[num].MGameObject;
        }
        return null;
    }

    public GameObject GetTargetPatrolControlPoint()
    {
        // Keeps patrol points whose wave number equals AgentEnemy.PresetEnemyNum; returns null
        // when none match.
        var objectFound = PatrolControlPoints.FindAll(record => record.WaveNumber == AgentEnemy.PresetEnemyNum);
        if (objectFound.Count > 0) {
            int num = UnityEngine.Random.Range(0, objectFound.Count);
            return objectFound[num].PGameObject;
        }
        return null;
    }

    public virtual GameObject GetEnemyControlPoint(string name)
    {
        GameObject gameObject;
        // Returns null for an unknown name instead of throwing.
        if (!enemyControlPointDictionary.TryGetValue(name.Trim().ToUpper(), out gameObject))
        {
            gameObject = null;
        }
        return gameObject;
    }

    public static CameraController FreeCamera { get; protected set; }
    public static FPSCamera FpsCamera { get; protected set; }

    public int CurrentRow
    {
        get
        {
            return _currentRow;
        }
        set
        {
            if (_currentRow != value)
            {
                _currentRow = value;
                // A row past the grid is stored but leaves the current point as it was; a negative
                // row passes this check and GetControlPoint clamps it to row 0.
                if (CurrentRow < PlayerControlPoints.Length) {
                    CurrentPlayerControlPoint = GetControlPoint(CurrentRow, CurrentIndex);
                }
            }
        }
    }

    public int CurrentIndex
    {
        get
        {
            return _currentIndex;
        }
        set
        {
            if (_currentIndex != value)
            {
                _currentIndex = value;
                // GetControlPoint clamps, so index 5 in a three-point row selects index 2 while
                // _currentIndex stays 5.
                CurrentPlayerControlPoint = GetControlPoint(CurrentRow, CurrentIndex);
            }
        }
    }

    public PlayerControlPoint CurrentPlayerControlPoint
    {
        get
        {
            return m_CurrentPlayerControlPoint;
        }
        protected set 
        {
            // Camera limits are reapplied only when a different point is assigned.
            if (m_CurrentPlayerControlPoint != value)
            {
                m_CurrentPlayerControlPoint = value;
                SetCameraMinMax(m_CurrentPlayerControlPoint);
            }
        }
    }

    public bool DoNextPoint()
    {
        // Advances only when the current index is not the row's last point.
        bool ret = CurrentIndex < PlayerControlPoints [CurrentRow].Length - 1;
        if (ret)
        {
            CurrentIndex += 1;
        }
        return ret;
    }

    protected PlayerControlPoint GetCurrentRowControlPointFromIndex(int index)
    {
        index = Mathf.Clamp(index, 0, PlayerControlPoints[CurrentRow].Length - 1);
        return PlayerControlPoints[CurrentRow][index];
    }

    public PlayerControlPoint GetControlPoint(int row, int index)
    {
        row = Mathf.Clamp(row, 0, PlayerControlPoints.Length - 1);
        index = Mathf.Clamp(index, 0, PlayerControlPoints[row].Length - 1);
        return PlayerControlPoints[row][index];
    }

    public bool DoPreviousPoint()
    {
        bool ret = CurrentIndex > 0;
        if (ret)
        {
            CurrentIndex -= 1;
            // DoBackPoint does not clamp the index, so it may exceed the row: 4 in a two-point row
            // drops to 3, then is clamped to 1.
            if (CurrentIndex > PlayerControlPoints[CurrentRow].Length - 1)
            {
                CurrentIndex = PlayerControlPoints[CurrentRow].Length - 1;
            }
        }
        return ret;
    }

    public bool DoFrontPoint()
    {
        bool ret = CurrentRow < PlayerControlPoints.Length - 1;
        if (ret)
        {
            CurrentRow += 1;
            // The CurrentRow setter already chose a clamped point; this makes the stored index
            // agree, so IsRightMost and DoNextPoint see the real position.
            if (CurrentIndex > PlayerControlPoints [CurrentRow].Length - 1)
            {
                CurrentIndex = PlayerControlPoints [CurrentRow].Length - 1;
            }
        }
        return ret;
    }

    public bool DoBackPoint()
    {
        bool ret = CurrentRow > 0;
        if (ret)
        {
            // The index is left as is; GetControlPoint clamps it when choosing the point.
            CurrentRow -= 1;
        }
        return ret;
    }

    public static void SetCameraMinMax(PlayerControlPoint point)
    {
        if (FreeCamera != null)
        {
            // Each limit vector holds its minimum in x and maximum in y; the Y limit drives tilt
            // and the X limit drives turn.
            FreeCamera.TiltMax = point.RotationYLimit.y;
            FreeCamera.TiltMin = point.RotationYLimit.x;
            FreeCamera.TurnMax = point.RotationXLimit.y;
            FreeCamera.TurnMin = point.RotationXLimit.x;
        }

        if (FpsCamera != null)
        {
            FpsCamera.RotationYawLimit = new Vector2(point.RotationXLimit.x, point.RotationXLimit.y);
            // Yaw keeps the X limit's order, while pitch gets the Y limit with its components
            // swapped, maximum first.
            FpsCamera.RotationPitchLimit = new Vector2(point.RotationYLimit.y, point.RotationYLimit.x);
        }
    }

    public GameObject GetAlliesControlPoint(int allyIndex)
    {
        if (allyIndex < 0)
        {
            return null;
        }
        // Indexes the ally grid with the player's row position; an index past that row's end
        // throws.
        return AlliesControlPoints [CurrentRow][allyIndex];
    }

    public bool IsLeftMost()
    {
        return CurrentIndex == 0;
    }
    
    public bool IsRightMost()
    {
        return CurrentIndex == PlayerControlPoints [CurrentRow].Length - 1;
    }

    public void DoAllyMoveForward()
    {
        // Bounded by the ally row count; the player point changes only if the new row is inside
        // the player grid.
        if (CurrentRow < AlliesControlPoints.Length - 1)
        {
            CurrentRow += 1;
        }
    }

    public void PlayerEndlessMove(int waves)
    {
        // Example: from row 4 with waves 1 the row becomes 2; a negative result is clamped to row
        // 0 when the point is chosen.
        CurrentRow -= (waves + 1);
    }

    /// <summary>
    /// Player entries fill ControlPoint and ally entries fill GameObject, leaving the other field
    /// null.
    /// </summary>
    private class RowColumnGameObject
    {
        public int Row;
        public int Column;
        public GameObject GameObject;
        public PlayerControlPoint ControlPoint;
    }

    public class MeleeGameObject
    {
        public string MName;
        public GameObject MGameObject;
    }

    public class PatrolGameObject
    {
        public int WaveNumber;
        public GameObject PGameObject;
    }
}
