/*
 * Settings asset for one level: map and level modes, scene, icon, weapon hints, reward, missions
 * and chats, all serialized by Unity behind plain get/set properties. Its Name holds dot-separated
 * numbers that Chapter, Level and Branch parse, and it becomes the LevelId in OnEnable.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelSettings : SettingsT<LevelId> 
{
	public const string			CATEGORY_TYPE		= "Level";

	[SerializeField]
	MapMode						_MapMode;
	[SerializeField]
	LevelMode					_LevelMode;
	[SerializeField]
	string						_MapName;
	[SerializeField]
	string 						_Scene;
	[SerializeField]
	string 						_Icon;
	[SerializeField]
	string 						_RecommendGun;
	[SerializeField]
	ItemTypes 					_ForcibleWeaponType;
	[SerializeField]
	int 						_Reward;
	[SerializeField]
	List<MapMission>			_Missions;
	[SerializeField]
	List<MapChat>				_Chats;

	public override string CategoryType
	{
		get { return CATEGORY_TYPE; }
	}

	/// <summary>
	/// Replaces every occurrence of Level with Waves, so Level.2.5.1 maps to Waves.2.5.1.
	/// </summary>
	public string					WaveID			{ get { return Name.Replace(LevelSettings.CATEGORY_TYPE, WavesSettings.CATEGORY_TYPE); } }
	public string					LevelScene		{ get { return Name; } }

	public MapMode					MapMode			{ get { return _MapMode; } set { _MapMode = value; } }
	public LevelMode				LevelMode		{ get { return _LevelMode; } set { _LevelMode = value; } }
	public string 					MapName 		{ get { return _MapName; } set { _MapName = value; } }
	public string 					Scene 			{ get { return _Scene; } set { _Scene = value; } }
	public string 					Icon 			{ get { return _Icon; } set { _Icon = value; } }
	public string 					RecommendGun 	{ get { return _RecommendGun; } set { _RecommendGun = value; } }
	public ItemTypes 				ForcibleWeaponType { get { return _ForcibleWeaponType; } set { _ForcibleWeaponType = value; } }
	public int 						Reward 			{ get { return _Reward; } set { _Reward = value; } }
	public List<MapMission>			Missions 		{ get { return _Missions; } set { _Missions = value; } }
	public List<MapChat>			Chats 			{ get { return _Chats; } set { _Chats = value; } }

	public int Chapter {
		get {
			// Each read splits Name again; a name such as Level.2.5.1 gives Chapter 2, Level 5 and
			// Branch 1. Fewer than four parts throws IndexOutOfRangeException, and a non-numeric
			// part throws FormatException.
			var split = Name.Split (new char[]{ '.' });
			return int.Parse (split [1]);
		}
	}

	public int Level {
		get {
			var split = Name.Split (new char[]{ '.' });
			return int.Parse (split [2]);
		}
	}

	public int Branch {
		get {
			var split = Name.Split (new char[]{ '.' });
			return int.Parse (split [3]);
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// Runs after base.OnEnable and rebuilds the ID from Name on each enable.
		ID = new LevelId(Name);
	}
}
