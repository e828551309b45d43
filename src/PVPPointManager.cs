/*
 * Collects the PVP spawn points when the scene loads. Every object tagged ControlPoints is sorted
 * by name prefix into the PlayerA, AlliesA, PlayerB or AlliesB list. Each entry pairs the object
 * with the number after the dot in its name. Lookups find a player point by that number or return
 * a side's ally list, and the PlayerA and PlayerB counts are published for random spawn selection.
 */
using System;
using System.Collections.Generic;

using PathologicalGames;
using UnityEngine;

public class PVPPointManager : MonoBehaviour
{
    private const string CONTROL_POINTS = "ControlPoints";
    private const string PLAYER_CONTROL_POINT_PlayerA = "PlayerA";
    private const string Allies_CONTROL_POINT_AlliesA = "AlliesA";
    private const string PLAYER_CONTROL_POINT_PlayerB = "PlayerB";
    private const string Allies_CONTROL_POINT_AlliesB = "AlliesB";

    /// <summary>
    /// Pairs a control point with the number parsed from its name.
    /// </summary>
    public class PvpGameObject
    {
        public int index;
        public GameObject PGameObject;
    }

    public static PVPPointManager Instance { get; private set; }

    public List<PvpGameObject> PlayerAControlPoints = new List<PvpGameObject>();
    public List<PvpGameObject> AlliesAControlPoints = new List<PvpGameObject>();
    public List<PvpGameObject> PlayerBControlPoints = new List<PvpGameObject>();
    public List<PvpGameObject> AlliesBControlPoints = new List<PvpGameObject>();

    private int _minePoints;
    private int _otherPoints;
    public int MinePlayerPointCount
    {
        get
        {
            return _minePoints;
        }
        set
        {
            _minePoints = value;
        }
    }

    public int OtherPlayerPointCount
    {
        get
        {
            return _otherPoints;
        }
        set
        {
            _otherPoints = value;
        }
    }

    public int CurrentMinePoint = 0;
    public int CurrentOtherPoint = 0;

    void Awake()
    {
        Instance = this;
        // Seed from the current time so the sequence differs
        // every run.
        UnityEngine.Random.seed = (int)DateTime.Now.Ticks;

        GameObject[] controlPoints = GameObject.FindGameObjectsWithTag(CONTROL_POINTS);
        int index = controlPoints.Length;
        string objectName;
        string[] stringArr;
        // Walks the array from the end. The order has no effect, because lookups go by parsed
        // number.
        while (index > 0)
        {
            objectName = controlPoints[--index].name;
            // A matching name needs an integer after the first dot. "PlayerA.2" is stored with
            // index 2, and a name without a dot throws.
            stringArr = objectName.Split('.');
            if(objectName.FastStartsWith(PLAYER_CONTROL_POINT_PlayerA))
            {
                PlayerAControlPoints.Add(new PvpGameObject()
                {
                    index = Convert.ToInt32(stringArr[1]),
                    PGameObject = controlPoints[index]
                });
            }
            else if(objectName.FastStartsWith(Allies_CONTROL_POINT_AlliesA))
            {
                AlliesAControlPoints.Add(new PvpGameObject()
                {
                    index = Convert.ToInt32(stringArr[1]),
                    PGameObject = controlPoints[index]
                });
            }
            else if(objectName.FastStartsWith(PLAYER_CONTROL_POINT_PlayerB))
            {
                PlayerBControlPoints.Add(new PvpGameObject()
                {
                    index = Convert.ToInt32(stringArr[1]),
                    PGameObject = controlPoints[index]
                });
            }
            else if(objectName.FastStartsWith(Allies_CONTROL_POINT_AlliesB))
            {
                AlliesBControlPoints.Add(new PvpGameObject()
                {
                    index = Convert.ToInt32(stringArr[1]),
                    PGameObject = controlPoints[index]
                });
            }
        }

        // Counts are set once, after all points have been sorted.
        MinePlayerPointCount = PlayerAControlPoints.Count;
        OtherPlayerPointCount = PlayerBControlPoints.Count;
    }

    /// <summary>
    /// Returns the stored list itself for a known bloc, so a caller's changes affect later calls.
    /// Any other bloc gets a new empty list.
    /// </summary>
    public List<PvpGameObject> GetAlliesGameObject(PVPBlocDefine bloc)
    {
        switch (bloc)
        {
            case PVPBlocDefine.MinePlayer:
                return AlliesAControlPoints;
            case PVPBlocDefine.OtherPlayer:
                return AlliesBControlPoints;
        }
        return new List<PvpGameObject>();
    }

    public PvpGameObject GetMinePlayer(int index)
    {
        // Returns the first point with that parsed number, or null if none matches.
        return PlayerAControlPoints.Find(record => record.index == index);
    }

    public PvpGameObject GetOtherPlayer(int index)
    {
        // Same lookup on the PlayerB list.
        return PlayerBControlPoints.Find(record => record.index == index);
    }
}
