// The scene table: what each scene of the game holds, as Unity's scene files would. Only the
// objects and the wiring the scripts need; art is left to the blank placeholders the stand-in
// engine gives serialized references. Scripts are named by class, so a scene keeps building while
// a class is still out of the build (it is then left out of the scene).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
    public static partial class SceneTable
    {
        /// <summary>Classes named by the table that are not in the build.</summary>
        public static readonly SortedSet<string> Missing = new SortedSet<string>();

        public static void Register()
        {
            Assembly.Load("Game");
            Engine.Scenes.Clear();
            Engine.BuildScenes.Clear();
            Add("Launch", Launch);
            Add("Managers", Managers);
            Add("Loading", Loading);
            Add("Popup", Popup);
            Add("UI", UI);
            AddLevelScenes();
        }

        // Each area's part of the table (SceneTable.<Area>.cs) fills in its screens and scenes.
        static partial void AddLevelScenes();
        static partial void PopupContent(GameObject root);
        static partial void UIContent(GameObject root);
        static partial void Area2Page(string page, GameObject go);
        static partial void Area3Page(string page, GameObject go);
        static partial void Area4Page(string page, GameObject go);
        static partial void Area5Page(string page, GameObject go);

        public static void Add(string name, Action build)
        {
            Engine.Scenes[name] = build;
            Engine.BuildScenes.Add(name);
        }

        // ------------------------------------------------------------------ building blocks

        public static GameObject Make(string name, Transform parent = null, params string[] scripts)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (var s in scripts) Script(go, s);
            return go;
        }

        public static Component Script(GameObject go, string type)
        {
            var t = Engine.FindType(type);
            if (t == null) { Missing.Add(type); return null; }
            return go.GetComponent(t) ?? go.AddComponent(t);
        }

        public static void Wire(Component c, string field, object value)
        {
            if (c == null) return;
            var f = c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f == null) throw new ArgumentException(c.GetType().Name + " has no field " + field);
            f.SetValue(c, value);
        }

        /// <summary>A reference the scene leaves empty (no placeholder).</summary>
        public static void Unset(Component c, string field)
        {
            if (c != null) Engine.Serialized.LeaveEmpty(c, field);
        }

        static void Disable(Component c)
        {
            var b = c as Behaviour;
            if (b != null) b.enabled = false;
        }

        // ------------------------------------------------------------------ scenes

        /// <summary>Scene 0: picks the resolution, then enables the splash, which loads scene 1.</summary>
        static void Launch()
        {
            var opt = Make("OptimizeResolution", null, "OptimizeResolution");
            var splash = Make("SplashScreen", opt.transform);
            Disable(Script(splash, "SplashScreen"));
        }

        /// <summary>Scene 1: the persistent managers.</summary>
        static void Managers()
        {
            // NetworkTime keeps no object of its own: it sits on the persistent settings object.
            Make("GlobalSettingManager", null, "GlobalSettingManager", "NetworkTime");
            foreach (var name in new[] { "PluginController", "SocialController", "BatchManager",
                "xData", "Audios", "MessengerHelper", "belranex.Actions.LoadManager" })
                Make(name.Split('.').Last(), null, name);
        }

        static void Loading()
        {
            var go = Make("LoadingSceneManager", null);
            var manager = Script(go, "LoadingSceneManager");
            if (manager == null) return;
            Wire(manager, "Guns", new List<GameObject> { Make("Gun", go.transform) });
            Wire(manager, "Pages", new List<GameObject> { Make("Page", go.transform) });
        }

        static void Popup()
        {
            var root = Make("Popup", null);
            PopupContent(root);
        }

        /// <summary>The pages that UIManager names, each on its own object under the manager.</summary>
        public static readonly string[] Pages =
        {
            "MainPage", "MapViewPage", "ChallengeViewPage", "CupViewPage", "MissionViewPage", "WarehouseViewPage",
            "PrepareViewPage", "Lottery.LotteryViewPage", "Lottery.LotteryRewardPage", "SweepViewPage", "PVPViewPage",
            "PVPMatchConfirmViewPage", "PVPRecordsPopPage", "PVPRedeemPopPage", "PVPRulesPopPage", "JidiViewPage",
            "JidiDefenseViewPage", "JidiUpgradeViewPage", "JidiMatchConfirmViewPage", "LeaderboardPopPage",
            "LeaderboardDetailInfo", "SettingViewPage", "FirstIAPPopup", "IAPDetailPage", "DailyRewardsViewPage",
            "SevenDayPopup", "ShopViewPage", "FragmentViewPage",
        };

        static void UI()
        {
            var root = Make("UIManager", null);
            var manager = Script(root, "UIManager");
            foreach (var page in Pages)
            {
                var name = page.Split('.').Last();
                var go = Make(name, root.transform, "UIPanel", page);
                var view = go.GetComponents<Component>().LastOrDefault();
                if (view != null && view.GetType().GetField("tweenType") != null)
                    Wire(view, "tweenType", Enum.Parse(view.GetType().GetField("tweenType").FieldType, "Alpha"));
                Area2Page(name, go);
                Area3Page(name, go);
                Area4Page(name, go);
                Area5Page(name, go);
                go.SetActive(false);
            }
            UIContent(root);
            if (manager == null) return;
            Wire(manager, "WaitingMask", Make("WaitingMask", root.transform));
            Wire(manager, "PopMask", Make("PopMask", root.transform));
            var item = Script(Make("ItemView", root.transform), "ItemPopup");
            if (item != null) Wire(manager, "ItemView", item);
            var bar = Script(Make("TopBarItem", root.transform), "ShopBarItem");
            if (bar == null) return;
            Wire(manager, "TopBarItem", bar);
            foreach (var f in new[] { "Cash", "Diamond", "Stamina", "ExpLabel" }) Wire(bar, f, Make(f, bar.transform, "UILabel"));
            foreach (var f in new[] { "Exp", "ActionProgress" }) Wire(bar, f, Make(f, bar.transform, "UISlider"));
        }
    }
}
