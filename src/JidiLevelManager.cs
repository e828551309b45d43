/*
 * Collects tagged control points for the base-defense level and answers lookups on them. Awake
 * runs the base setup, broadcasts UpdateOffMeshLink, seeds Unity's random generator from the
 * current millisecond (0–999) and parses each point whose name has the JidiEnemy or Spawn prefix.
 * Other names are ignored. Enemy points become JidiEnemyPoint records stored by full name, and
 * spawn points are stored by the part after the first dot.
 */
using System;
using System.Collections.Generic;
using GameDataEditor;
using UnityEngine;

public class JidiLevelManager : LevelManager
{
    private const string Spawn_CONTROL_POINT_PREFIX = "Spawn";
    private const string JidiEnemy_CONTROL_POINT_PREFIX = "JidiEnemy";
    private Dictionary<string, GameObject> PointDic = new Dictionary<string, GameObject>();
    private List<JidiEnemyPoint> JidiEnemyPoints = new List<JidiEnemyPoint>();
     
    void Awake()
    {
        base.Awake();
        Messenger.Broadcast("UpdateOffMeshLink");
        UnityEngine.Random.seed = DateTime.Now.Millisecond;
        InitJidiPoint();
    }

    void Start()
    {
        
    }

    private void InitJidiPoint()
    {
        PointDic.Clear();
        JidiEnemyPoints.Clear();
        GameObject[] controlPoints = GameObject.FindGameObjectsWithTag(CONTROL_POINTS);
        for (int i = 0; i < controlPoints.Length; ++i)
        {

            // Names are split on dots. For "JidiEnemy.2.East.3.5.player" the result is fort 2,
            // spawn point East, point 3, attack 5, with the player flag set. Any other sixth part,
            // or none, leaves the flag clear. A name with fewer than five parts or a non-numeric
            // field makes parsing throw, and so does a repeated key in Dictionary.Add.
            string[] strings = controlPoints[i].name.Split('.');
            if (JidiEnemy_CONTROL_POINT_PREFIX.Equals(strings[0]))
            {
                JidiEnemyPoint point = new JidiEnemyPoint();
                point.FortNumber = Convert.ToInt32(strings[1]);
                point.PointNumber = Convert.ToInt32(strings[3]);
                point.AttackNumber = Convert.ToInt32(strings[4]);
                point.IsJidiPlayer = strings.Length > 5 && "player".Equals(strings[5]);
                point.SpawnPoint = strings[2];
                point.JidiEnemyName = controlPoints[i].name;
                JidiEnemyPoints.Add(point);
                PointDic.Add(controlPoints[i].name, controlPoints[i]);
            }
            else if (Spawn_CONTROL_POINT_PREFIX.Equals(strings[0]))
            {
                // "Spawn.X" is stored under X alone, so spawn keys share one dictionary with the
                // full enemy point names.
                PointDic.Add(strings[1], controlPoints[i]);
            }
        }
    }

    /// <summary>
    /// Returns the highest fort number among the enemy points, or 0 when there are none. For forts
    /// 1, 3 and 2 it returns 3.
    /// </summary>
    public int GetTotalFortPointNumber()
    {
        int fortPointNumber = 0;
        for (int i = 0; i < JidiEnemyPoints.Count; i++)
        {
            if (JidiEnemyPoints[i].FortNumber>fortPointNumber)
            {
                fortPointNumber = JidiEnemyPoints[i].FortNumber;
            }
        }
        return fortPointNumber;
    }

    /// <summary>
    /// Returns every enemy point in the given fort with the given point number, in the order they
    /// were parsed. The list is empty when nothing matches.
    /// </summary>
    public List<JidiEnemyPoint> GetJidiEnemyPointsByPointNumber(int fortNumber,int pointNumber)
    {
        return JidiEnemyPoints.FindAll(delegate(JidiEnemyPoint record)
        {
            return record.FortNumber == fortNumber && record.PointNumber == pointNumber;
        });
    }

    /// <summary>
    /// Returns null when no point has that key.
    /// </summary>
    public override GameObject GetEnemyControlPoint(string name)
    {
        GameObject result;
        if (!PointDic.TryGetValue(name, out result))
        {
            result = null;
        }
        return result;
    }
}

/// <summary>
/// Holds the values parsed from one enemy point. The parser uses the empty constructor and fills in
/// the fields itself.
/// </summary>
public class JidiEnemyPoint
{
    public int FortNumber;
    public int PointNumber;
    public int AttackNumber;
    public bool IsJidiPlayer;
    public string SpawnPoint;
    public string JidiEnemyName;

    public JidiEnemyPoint()
    {
    }

    public JidiEnemyPoint(int fortNumber, int pointNumber, int attackNumber, bool isJidiPlayer, string spawnPoint, string jidiEnemyName)
    {
        FortNumber = fortNumber;
        PointNumber = pointNumber;
        AttackNumber = attackNumber;
        IsJidiPlayer = isJidiPlayer;
        SpawnPoint = spawnPoint;
        JidiEnemyName = jidiEnemyName;
    }
}
