using System;
using UnityEngine;

/// <summary>
/// One chat line of a level settings asset: the localisation key of its text.
/// </summary>
[Serializable]
public class MapChat
{
	[SerializeField]
	string _Text;

	public string Text { get { return _Text; } set { _Text = value; } }
}
