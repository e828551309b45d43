// Area 2: the map, mode and mission screens of the "UI" scene, and the level scenes ("ZLevel.c.n.t"
// from the level settings, "PVP", "jidimoshi1", the elevator maps) with their in-level managers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
    public static partial class SceneTable
    {
        static partial void CombatContent(GameObject levelRoot);
        static partial void CombatEnemiesContent(GameObject levelRoot);

        /// <summary>A child object with one script, wired to the owner's field (a list field gets it appended).</summary>
        static Component Part(Component owner, string field, string name, string type)
        {
            var c = Script(Make(name, owner.transform), type);
            var f = owner.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            if (c != null && f != null && typeof(System.Collections.IList).IsAssignableFrom(f.FieldType) && !f.FieldType.IsArray)
            {
                var list = (System.Collections.IList)(f.GetValue(owner) ?? Activator.CreateInstance(f.FieldType));
                list.Add(c);
                f.SetValue(owner, list);
            }
            else Wire(owner, field, c);
            return c;
        }

        /// <summary>Several children wired as the owner's array field.</summary>
        static void Parts(Component owner, string field, string type, int count)
        {
            var f = owner.GetType().GetField(field);
            var arr = Array.CreateInstance(f.FieldType.GetElementType(), count);
            for (int i = 0; i < count; i++) arr.SetValue(Script(Make(field + i, owner.transform), type), i);
            f.SetValue(owner, arr);
        }

        /// <summary>The mission manager, kept across scenes on the messenger helper's object of scene 1, with the lifetime missions.</summary>
        static void Missions(GameObject keeper)
        {
            var m = Script(keeper, "MissionManager");
            Wire(m, "Stats", new List<Mission>
            {
                new Mission(MissionCategory.Total, 100, new List<MissionReward> { new MissionReward(MissionReward.Type.Coin, "", 500) }) { Type = MissionType.KillEnemy, ID = "" },
                new Mission(MissionCategory.Total, 10, new List<MissionReward> { new MissionReward(MissionReward.Type.Diamond, "", 5) }) { Type = MissionType.PlayGame, ID = "" },
            });
        }

        static partial void Area2Page(string page, GameObject go)
        {
            var view = go.GetComponents<Component>().LastOrDefault();
            LevelModePage(page, go, view);
            LevelScreensPage(page, go, view);
            switch (page)
            {
                case "MapViewPage":
                    Wire(view, "tweenType", UITweenTypeDefine.Special);
                    foreach (var tab in new[] { "BtnTabNormal", "BtnTabElite", "BtnTabFuben" }) Part(view, tab, tab, "MapTabButton");
                    Part(view, "Left", "Left", "UIDOTweenPosition");
                    Part(view, "Right", "Right", "UIDOTweenPosition");
                    for (int i = 0; i < 3; i++) { Part(view, "Stars", "Star" + i, "UISprite"); Part(view, "Missions", "Mission" + i, "UILabel"); }
                    Parts(view, "DropItems", "LevelDropItem", 3);
                    break;
                case "CupViewPage":
                    Script(Part(view, "CupItemList", "CupItemList", "UIGrid").gameObject, "UIScrollView");
                    break;
            }
        }

        static partial void AddLevelScenes()
        {
            var managers = Engine.Scenes["Managers"];
            Engine.Scenes["Managers"] = () => { managers(); Missions(Engine.Roots.Last(g => g.name == "MessengerHelper")); };
            var dir = System.IO.Path.Combine(Resources.Root, "Levels/_Settings");
            if (!System.IO.Directory.Exists(dir)) return;
            foreach (var file in System.IO.Directory.GetFiles(dir, "*.json").OrderBy(f => f, StringComparer.Ordinal))
            {
                var name = System.IO.Path.GetFileNameWithoutExtension(file);
                var art = System.Text.Json.JsonDocument.Parse(System.IO.File.ReadAllText(file)).RootElement.GetProperty("_Scene").GetString();
                Add(name, () => Level(name));
                if (!string.IsNullOrEmpty(art) && !Engine.Scenes.ContainsKey(art)) Add(art, () => Make(art, null, "OpeningAnimation"));
            }
            LevelModeScenes();
            ElevatorScenes();
        }

        /// <summary>A control point: tagged "ControlPoints", named as LevelManager parses it.</summary>
        static GameObject Point(Transform parent, string name, Vector3 position, params string[] scripts)
        {
            var go = Make(name, parent, scripts);
            go.tag = LevelManager.CONTROL_POINTS;
            go.transform.position = position;
            return go;
        }

        /// <summary>A level scene: its manager, control points, waves, the gaming HUD with its result screens, then the combat part.</summary>
        static void Level(string name)
        {
            var root = Make("Level", null, "LevelManager", "WaveManager", "WaveEventManager", "TimeManager");
            var points = Make("ControlPoints", root.transform);
            for (int row = 0; row < 2; row++)
                for (int col = 0; col < 2; col++)
                {
                    var p = Point(points.transform, "Player." + row + "." + col, new Vector3(col * 4, 0, row * 10), "PlayerControlPoint");
                    Wire(p.GetComponent<PlayerControlPoint>(), "startPoint", row == 0 && col == 0);
                    Wire(p.GetComponent<PlayerControlPoint>(), "RotationXLimit", new Vector2(-60 + row * 10, 60 - row * 10));
                    Point(points.transform, "Allies." + row + "." + col, new Vector3(col * 4 + 2, 0, row * 10));
                }
            for (int i = 1; i <= 6; i++) Point(points.transform, "Enemy.SpawnPoint_" + i, new Vector3(i * 3 - 7, 0, 30));
            Point(points.transform, "Enemy.Boss", new Vector3(0, 0, 40));
            Point(points.transform, "Patrol.0", new Vector3(0, 0, 25));
            Point(points.transform, "Victory.0", new Vector3(0, 0, 5));

            var gaming = Gaming(root);
            var ui = gaming.UIManager;
            Make("MissionInGame", ui.transform, "MissionInGame");
            var result = ui.Result.transform;
            var victory = Make("VictoryResult", result, "CanvasGroup", "VictoryResultController");
            var v = victory.GetComponent<VictoryResultController>();
            Parts(v, "stars", "StarResultController", 3);
            Parts(v, "missions", "MissionResultController", 3);
            var loose = Make("LooseResult", result, "CanvasGroup", "LooseResultController");
            // The way back to the hub, on the pause panel and on each result screen.
            foreach (var r in new[] { ui.Pause.gameObject, victory, loose }) Make("MenuButton", r.transform, "MenuButton");
            foreach (var r in new[] { victory, loose }) r.SetActive(false);
            Wire(gaming, "VictoryResult", victory);
            Wire(gaming, "LooseResult", loose);
            CombatContent(root);
            CombatEnemiesContent(root);
            LevelPlayContent(root);
            // Level 1-2 has a barricade before the covers of its first row, within a zombie's reach of
            // each (a zombie claws it only while its target is that near it); the units' shots pass over it.
            if (name == "ZLevel.1.2.0")
                UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Fortification/Barricade01"), new Vector3(2, 0, 1.5f), Quaternion.identity);
        }

        /// <summary>A level's GamingManager (with a mode's manager beside it) and its gaming HUD with the Gaming, Pause and Result groups, the player's controls in Gaming.</summary>
        static GamingManager Gaming(GameObject root, params string[] managers)
        {
            var gaming = Make("GamingManager", root.transform, new[] { "GamingManager" }.Concat(managers).ToArray()).GetComponent<GamingManager>();
            var ui = Script(Make("GamingUI", gaming.transform, "Canvas"), "GamingUIManager");
            Wire(gaming, "UIManager", ui);
            foreach (var group in new[] { "Gaming", "Pause", "Result" }) Wire(ui, group, Make(group, ui.transform, "CanvasGroup").GetComponent<CanvasGroup>());
            // The player's controls, shown by player state, in the Gaming group.
            foreach (var show in new[] { "Crouch:Crouch:Fire,Reload,ChangeWeapon", "Stand:StandUp:Fire,Crouch,Reload" })
            {
                var g = Script(Make(show.Split(':')[0] + "Controls", ui.transform.Find("Gaming"), "CanvasGroup"), "GamingUIShow");
                Wire(g, "PlayerState", Enum.Parse(typeof(PlayerState), show.Split(':')[1]));
                Wire(g, "Show", true);
                // The virtual buttons the player's controller reads (CrossPlatformInput).
                foreach (var button in show.Split(':')[2].Split(','))
                    Wire(Script(Make(button, g.transform), "ButtonHandler"), "Name", button);
            }
            return gaming;
        }

        /// <summary>Levels-3a: the level's opening animation and its own UI, whose start button shows the missions.</summary>
        static void LevelPlayContent(GameObject root)
        {
            var ui = (GamingUIManager)Existing(root, "GamingUIManager");
            var cam = Make("UICamera", Make("SceneAni", root.transform, "SceneAniManager").transform);
            var start = Make("StartButton", Make("ButtonPanel", Make("Downside", cam.transform).transform).transform);
            Make("Bubble", start.transform);
            Make("MissionIcon", start.transform).SetActive(false);
            cam.SetActive(false);
            // The boss intro: its cut-scene camera with the animator that plays the clip, behind a fade.
            var boss = Existing(root, "BossCamera");
            if (boss != null)
            {
                var cover = Make("FadeCover", ui != null ? ui.transform : root.transform, "CanvasGroup").GetComponent<CanvasGroup>();
                cover.alpha = 0f;
                Wire(Script(boss.gameObject, "CameraFade"), "Cover", cover);
                Wire(boss, "Target", Make("BossCutScene", boss.transform, "Camera", "Animator").GetComponent<Animator>());
                var fps = Existing(root, "FPSCamera");
                if (fps != null) Wire(boss, "Source", fps.GetComponent<Camera>());
            }
            Aim(root, "UGuiCrossHair", true);
            // The victory screen's drops: one slot per item the server may grant.
            var victory = Existing(root, "VictoryResultController");
            if (victory == null) return;
            var drops = Script(Make("DropResult", victory.transform, "CanvasRenderer"), "DropResultController");
            Wire(victory, "DropResultController", drops);
            for (int i = 0; i < 3; i++) Part(drops, "Items", "DropItem" + i, "DropResultItem");
        }

        /// <summary>The aim: the swipe pad feeds the aim camera's axes; the crosshair (of the given script) over it looks along
        /// the FPS camera, which zooms by player state where the map level's weapons are (zoom).</summary>
        static Component Aim(GameObject root, string crossHair, bool zoom)
        {
            var pad = Existing(root, "UGuiTouchSwipePad");
            if (pad == null) return null;
            Wire(pad, "horizontalAxisName", "Mouse X");
            Wire(pad, "verticalAxisName", "Mouse Y");
            Wire(Existing(root, "CameraController"), "m_TurnSmoothing", 10f);
            var cross = Script(Make("CrossHair", pad.transform.parent, "Image"), crossHair);
            var fpsCam = Existing(root, "FPSCamera");
            if (fpsCam != null) Wire(cross, "fpsCamera", fpsCam.GetComponent<Camera>());
            // The zoom of the FPS camera by player state, which also scales the swipe (1 unless scoped).
            if (fpsCam != null && zoom) Wire(Script(fpsCam.gameObject, "FOVController"), "CrossHair", cross.gameObject);
            // The Tracking item's aim assist stays off until that item is in use; free aiming meanwhile.
            var tracking = Existing(root, "AutoTrackingEnemy");
            if (tracking != null) Disable(tracking);
            Wire(cross, "LockImage", Make("Lock", cross.transform, "Image").GetComponent<UnityEngine.UI.Image>());
            Wire(cross, "CrossHairImages", new[] { "Up", "Down", "Left", "Right" }.Select(n => Make(n, cross.transform, "Image").GetComponent<UnityEngine.UI.Image>()).ToArray());
            return cross;
        }
    }
}
