using belranex.UI;
using belranex.System;

using UnityEngine;
using GameDataEditor;
using LitJson;
using System.Security.Cryptography;

using DG.Tweening;
using UnityEngine.SceneManagement;

/// <summary>
/// Start and Update have empty bodies.
/// </summary>
public class UIPopupManager : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}
}
