/*
 * Shows the Chinese logo texture when the current language is "Chinese" and the English one
 * otherwise. It sets this once on start and again whenever a localization message arrives.
 */
using UnityEngine;

public class LogoController : MonoBehaviour {
	public UITexture LogoChs;
	public UITexture LogoEn;

	// Use this for initialization
	void Start () {
		SetLogo ();
	}
	
	void OnLocalize () {
		SetLogo ();
	}

	void SetLogo(){
		if (Localization.language == "Chinese") {
			LogoChs.enabled = true;
			LogoEn.enabled = false;
		} else {
			LogoChs.enabled = false;
			LogoEn.enabled = true;
		}
	}
}
