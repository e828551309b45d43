/*
 * Fills a scrollable grid with one pooled entry per cup each time the page is shown, passing each
 * cup's key as the title and its value as the level. Old entries are first detached and returned
 * to the pool, and the grid is then repositioned with its scroll view reset. _cachedCupItem keeps
 * the spawned entry components so that OnEnable can blank their texts before the next OnShow
 * refills them.
 */
using UnityEngine;
using System.Collections.Generic;

public class CupViewPage : BasePrimaryViewPage {
	public UIGrid CupItemList;

	private readonly List<CupViewItem> _cachedCupItem = new List<CupViewItem> ();

	public override void OnShow()
	{
		base.OnShow ();

		RemoveAllItems ();
		int i = 0;
		foreach(var kvp in GameManager.GetAllCups())
		{
			AddItem (i, kvp.Value, kvp.Key);
			i++;
		}

		CupItemList.Reposition ();
		CupItemList.GetComponent<UIScrollView> ().ResetPosition ();
	}

	void AddItem(int index, int level, string title)
	{
		var item = UIPrefabPoolManager.Spawn("CupViewItem");
		var cup = item.GetComponent<CupViewItem>();
		cup.SetValue(level, title, index);

		cup.name = "item" + index;
		cup.transform.SetParent(CupItemList.transform);
		item.transform.localPosition = Vector3.zero;
		item.transform.localScale = Vector3.one;

		item.SetActive(true);

		// A pooled entry can come back again, so removing it before adding keeps each component in
		// the list only once and moves it to the end.
		if (_cachedCupItem.Contains(cup))
			_cachedCupItem.Remove(cup);
		_cachedCupItem.Add (cup);
	}

	void RemoveAllItems ()
	{
		// Repeats until no child is left, because detaching children while enumerating the
		// transform can leave some of them unvisited.
		while (CupItemList.transform.childCount > 0) {
			foreach (Transform child in CupItemList.transform)
			{
				child.SetParent(null);
				UIPrefabPoolManager.Despawn(child.gameObject);
			}
		}
	}

	void OnEnable()
	{
		if (_cachedCupItem.Count <= 0)
			return;
		foreach(var cup in _cachedCupItem)
		{
			cup.Title.text = string.Empty;
			cup.NextDemage.text = string.Empty;
			cup.Progress.text = string.Empty;
		}
	}
}
