/*
 * Writes each received string message into the assigned Text, if any.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMsgUGUIText : UIMsgCtrl<string>
{
	public Text text;
	protected override void Handler(string value)
	{
		if (text != null)
			text.text = value;
	}
}
