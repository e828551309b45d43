using UnityEngine;

/// <summary>
/// The level's safe house; survivors walk to the control point named like it.
/// </summary>
public class SafeHouse : MonoBehaviour
{
	public static SafeHouse Instance { get; private set; }

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}
}
