using System;
using UnityEngine;

/// <summary>
/// One mission line of a level settings asset: the localisation key of its description.
/// </summary>
[Serializable]
public class MapMission
{
	[SerializeField]
	string _Description;

	public string Description { get { return _Description; } set { _Description = value; } }
}
