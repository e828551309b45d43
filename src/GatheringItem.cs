using UnityEngine;

/// <summary>
/// A collectible an ally goes to gather; the player waits for it before moving on.
/// </summary>
public class GatheringItem : MonoBehaviour
{
	public bool IsDone { get; set; }
}
