/*
 * Holds a static Instance and, when a SceneAniManager exists, caches its StartButton and button
 * parent. Otherwise it disables itself. ShowMissions pauses the game, keeping the previous time
 * scale in OriginalTimeScale, and swaps the button's bubble for the mission icon.
 */
using UnityEngine;

public class MissionInGame : MonoBehaviour 
{
	public static MissionInGame Instance { get; private set; }

	public float OriginalTimeScale { get; private set; }
	private Transform _button = null;
	private Transform _buttonParent = null;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		if(SceneAniManager.Instance)
		{
			gameObject.SetActive(true);
			_buttonParent = SceneAniManager.Instance.transform.FindChild("UICamera");
			// ShowMissions uses these cached transforms and checks SceneAniManager again before
			// touching them.
			_button = _buttonParent.FindChild("Downside").FindChild("ButtonPanel").FindChild("StartButton");
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	public void ShowMissions()
	{
		if(SceneAniManager.Instance)
		{
			OriginalTimeScale = Time.timeScale;
			Time.timeScale = 0;

			_buttonParent.gameObject.SetActive(true);

			_button.GetChild(0).gameObject.SetActive(false);	//Bubble
			_button.GetChild(1).gameObject.SetActive(true);		//Mission Icon
		}
	}
}
