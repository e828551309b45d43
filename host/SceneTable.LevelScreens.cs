// Area 2, the level screens beside the map: the weapon challenge page, the tutorial overlay of the
// "UI" scene (GuideUI with its click overlay and tip) and the elevator run's map scenes.
using System;
using System.Linq;
using UnityEngine;

namespace Host
{
    public static partial class SceneTable
    {
        static void LevelScreensPage(string page, GameObject go, Component view)
        {
            switch (page)
            {
                case "MapViewPage":
                    Part(view, "MapLevelList", "MapLevelList", "UIGrid");
                    break;
                case "ChallengeViewPage":
                    foreach (var f in new[] { "WeaponName", "WeaponLevel", "Power", "Critical", "Precision", "Reload", "Ammo", "Coin", "Diamond", "RestTimes" }) Label(view, f);
                    Label(view, "Fragment", "UISprite");
                    Part(view, "Model", "Model", "ModelController");
                    Wire(view, "WeaponStars", Enumerable.Range(0, 5).Select(i => Make("WeaponStar" + i, go.transform)).ToList());
                    Wire(view, "MissionStar", Enumerable.Range(0, 3).Select(i => Make("MissionStar" + i, go.transform).transform).ToList());
                    for (int i = 0; i < 3; i++) Part(view, "MissionText", "MissionText" + i, "UILabel");
                    break;
                case "FragmentViewPage":
                    // The tutorial overlay sits on the UI root above the pages, pointing at the buttons it walks through.
                    var root = go.transform.parent;
                    var guide = Script(Make("GuideUI", root), "GuideUI");
                    if (guide == null) break;
                    var button = Part(guide, "GuideButton", "GuideButton", "GuideUIButton");
                    Wire(button, "Collider", Make("Collider", button.transform, "BoxCollider").GetComponent<BoxCollider>());
                    Label(Part(guide, "Tip", "Tip", "GuideTip"), "TipLabel");
                    Wire(guide, "LevelList", ((MapViewPage)root.Find("MapViewPage").GetComponent<MapViewPage>()).MapLevelList.gameObject);
                    break;
            }
        }

        /// <summary>The elevator run: the "Elevator" scene holds the manager and the objects it keeps across the maps.
        /// An endless level (level settings of map mode Elevator below level 10, as the map's endless mode starts it) is
        /// such a scene too; the maps the run picks (map mode Elevator, level 10 on) are level scenes, named as the settings.</summary>
        static void ElevatorScenes()
        {
            Action elevator = () =>
            {
                var manager = Script(Make("ElevatorLevelManager", null), "ElevatorLevelManager");
                Wire(manager, "MainElevatorSceneGameObjects", new[] { Make("ElevatorCar", null), Make("ElevatorCamera", null, "Camera") });
                Wire(manager, "levelLength", new[] { 2 });
            };
            Add("Elevator", elevator);
            foreach (var file in System.IO.Directory.GetFiles(System.IO.Path.Combine(Resources.Root, "Levels/_Settings"), "*.json"))
                if (System.Text.Json.JsonDocument.Parse(System.IO.File.ReadAllText(file)).RootElement.GetProperty("_MapMode").GetInt32() == (int)MapMode.Elevator
                    && int.Parse(System.IO.Path.GetFileNameWithoutExtension(file).Split('.')[2]) < 10)
                    Engine.Scenes[System.IO.Path.GetFileNameWithoutExtension(file)] = elevator;
        }
    }
}
