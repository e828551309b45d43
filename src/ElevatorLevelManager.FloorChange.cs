/*
 * Raised with the new floor number each time the elevator floor changes.
 */
using System;
using UnityEngine;

public partial class ElevatorLevelManager : MonoBehaviour
{
    public static event Action<int> OnElevatorFloorChange;
}
