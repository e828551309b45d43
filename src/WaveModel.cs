/*
 * Serializable data for one wave: its index, level, spawn and end durations and its array of
 * spawns, exposed through plain get/set properties.
 */
using UnityEngine;

/// <summary>
/// Lets Unity serialize instances inside the wave array of a WavesSettings asset.
/// </summary>
[System.Serializable]
public class WaveModel
{
	[SerializeField]
	int 					_waveIndex;
	[SerializeField]
	float 					_waveSpawnDuration;
	[SerializeField]
	float 					_waveEndDuration;
	[SerializeField]
	int 					_waveLevel;
	[SerializeField]
	SpawnModel[]			_spawns;

	public int WaveIndex 				{ get { return _waveIndex; } set { _waveIndex = value; } }
	public float WaveSpawnDuration 		{ get { return _waveSpawnDuration; } set { _waveSpawnDuration = value; } }
	public float WaveEndDuration 		{ get { return _waveEndDuration; } set { _waveEndDuration = value; } }
	public int WaveLevel 				{ get { return _waveLevel; } set { _waveLevel = value; } }
	public SpawnModel[] Spawns 			{ get { return _spawns; } set { _spawns = value; } }
}
