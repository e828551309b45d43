using UnityEngine;

/// <summary>
/// Hints pointing at an item button (2: the health item when the player runs low).
/// </summary>
public class ItemTipManager : MonoBehaviour
{
	public GameObject[] ItemTips = new GameObject[0];

	/// <summary>
	/// Callers spell it this way.
	/// </summary>
	public static ItemTipManager Intance
	{
		get { return Singleton<ItemTipManager>.Instance; }
	}

	public void showItem(int index)
	{
		if (index >= 0 && index < ItemTips.Length && ItemTips[index])
		{
			ItemTips[index].SetActive(true);
		}
	}
}
