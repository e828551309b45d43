/*
 * Mission states with fixed numbers 0 to 5, where NotStarted is 0 and the default.
 */
using System;

public enum MissionState {
    NotStarted = 0,
    Outdated = 1,
    Idle = 2,
    Progress = 3,
    Complete = 4,
    Reward = 5,
}
