/*
 * Stores the target scene name and optional callback in shared settings, then opens the scene
 * named Loading.
 */
using System;
using UnityEngine;

namespace belranex.Actions
{
	public class LoadBase : MonoBehaviour {

		public string storeLoadSceneName;

		protected void Load (string name, Func<bool> additional = null)
		{
			GlobalSettingManager.Instance.additional = additional;
			this.storeLoadSceneName = name;
			GlobalSettingManager.Instance.storeLoadSceneName = name;
			
			Application.LoadLevelAsync("Loading");

            // The flag makes the popup scene get added only on the first load.
            if (GlobalSettingManager.Instance.popupLoaded == false)
            {
                Application.LoadLevelAdditiveAsync("Popup");
                GlobalSettingManager.Instance.popupLoaded = true;
            }
		}
		
	}

}
