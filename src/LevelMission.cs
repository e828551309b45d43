/*
 * Mission entry holding a target and a current amount, with a localized description and a progress
 * ratio.
 */
using System;
using System.Runtime.Remoting.Messaging;
using UnityEngine;

[Serializable]
public class LevelMission
{
    public MissionCategory Category;
    public MissionType Type;
    public string ID;
    public float Target;
    private float _current; 

    public string Description
    {
        get { return Localization.Format("map-lbl-mission-" + Type, Target); }
    }

    public float Current
    {
        get { return _current; }
        set { _current = value; }
    }

    public float Progress
    {
        // Current 3 of Target 4 gives 0.75; a Target of 0 yields infinity or NaN from float
        // division.
        get { return Current / Target; }
    }
}
