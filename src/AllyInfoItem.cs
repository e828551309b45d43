/*
 * Shows one ally's name, huoli text and icon, and keeps the ally's index so that a click asks the
 * prepare page to open that ally.
 */
using UnityEngine;

public class AllyInfoItem : MonoBehaviour {

	public UILabel AllyName;
	public UILabel AllyHuoli;
	public UISprite AllyIcon;
	private int AllyIndex = -1;
	public void SetValue(string desc,string aname,string huoli, string icon,int index)
	{
		AllyName.text = aname;
		AllyHuoli.text = huoli;
		AllyIcon.spriteName = icon;
		AllyIndex=index;
	}

	public void OnAllyClick()
	{
		UIManager.Instance.PrepareViewPage.OnWeaponClick(ItemTypes.Ally, AllyIndex);
	}
}
