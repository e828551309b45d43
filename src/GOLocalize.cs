using UnityEngine;

/// <summary>
/// Switch out(in)active when game enter(quit) it's proper language
/// </summary>
public class GOLocalize : MonoBehaviour
{
	[System.Serializable]
	public class Config
	{
		public string Language;
		public GameObject GO;

		public void Localize(string language)
		{
			// Active only when the language matches exactly; every other language deactivates it.
			if (GO) GO.SetActive(Language == language);
		}
	}
	public Config[] configs;

	/// <summary>
	/// Re-applied on enable so the objects stay correct after a language change made while
	/// disabled.
	/// </summary>
	void OnEnable()
	{
		OnLocalize();
	}

	void OnLocalize()
	{
		for(int i = 0; i< configs.Length; ++i)
		{
			configs[i].Localize(Localization.language);
		}
	}
}
