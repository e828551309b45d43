/*
 * Persistent singleton holding a cover object that static calls show or hide; duplicate objects
 * destroy themselves, and the cover starts hidden.
 */
using UnityEngine;

public class UIMaskCover : MonoBehaviour {

	public GameObject MaskCover;

	public static UIMaskCover mInstance;

	void Awake(){
		if (mInstance == null){
			mInstance = this;
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy(gameObject);
		}
		MaskCover.SetActive (false);
	}

	public static void SetUICoverTrue(){
		mInstance.MaskCover.SetActive (true);
	}

	public static void SetUICoverFalse(){
		mInstance.MaskCover.SetActive (false);
	}
}
