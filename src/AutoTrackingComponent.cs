using UnityEngine;

/// <summary>
/// The tracking marker of an enemy, shown while it is a tracking target.
/// </summary>
public class AutoTrackingComponent : MonoBehaviour
{
	public GameObject Marker;

	public void ShowOrHide(bool show)
	{
		if (Marker)
		{
			Marker.SetActive(show);
		}
	}
}
