/*
 * A persistent loader keeps one static instance and loads the UI scene when it starts. Its static
 * helpers route requests through that instance and do nothing if none has woken yet.
 */
using UnityEngine;
using belranex.Story;


namespace belranex.Actions
{
	public class LoadManager : LoadBase {
		
		private static string gameScene;
		private int gameChapter;
		private int gameLevel;
		private int gameBranch;

		public static LoadManager instance;
		
		public void Awake() {
			DontDestroyOnLoad(this);
			LoadManager.instance = this;
		}
		
		public void Start() {
            this.doLoadUI();
		}
		
		public static void loadGame()
        {
            // Runs the load again with the scene name and callback last stored in shared settings.
            LoadManager.gameScene = GlobalSettingManager.Instance.storeLoadSceneName;
            if (instance != null)
            {
                instance.Load(gameScene, GlobalSettingManager.Instance.additional);
            }
		}

        public static void loadUI()
        {
            DEBUG.Log("Load UI");
            if (instance != null)
            {
                instance.doLoadUI();
            }
        }

		private void doLoadUI() {
			DEBUG.Log("Load UI");
			this.Load("UI");
        }
		
	}
}
