/*
 * Plain data holder that pairs a stage number with an integer value.
 */
using UnityEngine;

public class MissionStage {
    public int Stage{get; set;}
    public int Value{get; set;}
}
