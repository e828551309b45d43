/*
 * Loads the scene named in shared settings additively while holding back its activation. A
 * displayed percentage moves up by one per frame toward the real progress. The indicator either
 * turns between two angles with that percentage or spins at a steady speed.
 */
using UnityEngine;
using System;

namespace belranex.Actions
{
	public class Loading : MonoBehaviour {

		public string loadSceneName;
		public GameObject progress;
		public bool RealTime;
		public Vector3 speed;
		public Vector3 original;
		public Vector3 target;
		
		Quaternion from;
		Quaternion to;
		AsyncOperation op;
		
		int displayProgress = 0;
		int toProgress = 0;
		
		public static Func<bool> Additional;
		
		public void Awake() {
			loadSceneName = GlobalSettingManager.Instance.storeLoadSceneName;
		}
		
		public void Start() {
			from = Quaternion.Euler(original);
			to = Quaternion.Euler(target);
			progress.transform.localEulerAngles = original;
			displayProgress = toProgress = 0;
            op = Application.LoadLevelAdditiveAsync(loadSceneName);
            op.allowSceneActivation = false;
		}
		
		public void Update() {
			// Unity reports progress only up to 0.9 while activation is held, so that point maps
			// to 100; for example, 0.45 gives 45.
			toProgress = op.progress < 0.9f ? (int)(op.progress * 100) : 100;
			
			if (displayProgress < toProgress) {
                displayProgress++;
			}
			
			if (RealTime) {
				progress.transform.localRotation = Quaternion.Slerp (from, to, displayProgress / 100.0f);
			} else {
				progress.transform.Rotate(speed * Time.deltaTime);
			}

			
			if (displayProgress == 100) {

				op.allowSceneActivation = true;
			}
			if (displayProgress == 100 && Additional != null && Additional()) {

			}
		}
		
	}

}
