/*
 * Each component registers itself in a shared dictionary keyed by its transform.
 */
using UnityEngine;
using System.Collections.Generic;
using KB;

public class LevelCameraLimitation : MonoBehaviour {
	
	public static Dictionary<Transform, LevelCameraLimitation> LevelLimitations = new Dictionary<Transform, LevelCameraLimitation>();

	public Vector2 RotationYLimit = new Vector2(90, -90);       // 垂直限制
	public Vector2 RotationXLimit = new Vector2(-360, 360);     // 水平限制

	void Awake()
	{
		// Add throws if the same transform registers twice.
		LevelLimitations.Add(transform, this);
	}

	public void SetLimitations()
	{
	}
}
