// Area 3 of the "UI" scene: the warehouse with its model preview, prepare, lottery, shop and reward
// pages, and the pools and top bar they use. Only the widgets the scripts look up or index.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
    public static partial class SceneTable
    {
        static T Widget<T>(string name, Transform parent) where T : Component
        {
            return (T)Script(Make(name, parent), typeof(T).FullName);
        }

        static T[] Widgets<T>(string name, Transform parent, int n) where T : Component
        {
            var group = Make(name, parent, "UIWidget");
            return Enumerable.Range(0, n).Select(i => Widget<T>(name + i, group.transform)).ToArray();
        }

        /// <summary>A compo: one entry per tab (ItemTypes 0..4), each with its detail row.</summary>
        static Component Compo(string name, Transform parent)
        {
            var go = Make(name, parent, "UIWidget");
            var compo = Script(go, "CompoController");
            var entries = new List<Transform>();
            for (int i = 0; i < 5; i++)
            {
                var entry = Make(name + "-" + i, go.transform, "UIWidget", "CompoDetailInfo");
                Wire(entry.GetComponent("CompoDetailInfo"), "AdvancedStars", Widgets<UISprite>("Star", entry.transform, 5));
                // The value sizes to its text; the upgrade value ("+N") sits 8 px right of it, re-anchored by UIManualAnchor.
                var value = Widget<UILabel>("ValueLbl", entry.transform);
                value.overflowMethod = UILabel.Overflow.ResizeFreely;
                var upgrade = Widget<UILabel>("UpgradeValueLbl", entry.transform);
                upgrade.overflowMethod = UILabel.Overflow.ResizeFreely;
                upgrade.leftAnchor.target = value.transform;
                upgrade.leftAnchor.relative = 1f;
                upgrade.leftAnchor.absolute = 8;
                Script(upgrade.gameObject, "UIManualAnchor");
                Wire(entry.GetComponent("CompoDetailInfo"), "ValueLbl", value);
                Wire(entry.GetComponent("CompoDetailInfo"), "UpgradeValueLbl", upgrade);
                entries.Add(entry.transform);
            }
            Wire(compo, "Transform", entries);
            return compo;
        }

        static System.Array Compos(Transform parent, int n)
        {
            var type = Engine.FindType("CompoController");
            var arr = System.Array.CreateInstance(type, n);
            for (int i = 0; i < n; i++) arr.SetValue(Compo("Compo" + i, parent), i);
            return arr;
        }

        /// <summary>A row that shows a name or a count (SetSpecialDetail) has no upgrade value label (a
        /// reference that compares equal to null, as the serializer gives for None).</summary>
        static void NameRow(System.Array compos, int compo, ItemTypes tab)
        {
            var row = ((List<Transform>)((Component)compos.GetValue(compo)).GetType().GetField("Transform").GetValue(compos.GetValue(compo)))[(int)tab];
            var none = row.Find("UpgradeValueLbl").GetComponent<UILabel>();
            Object.DestroyImmediate(none.gameObject);
            Wire(row.GetComponent("CompoDetailInfo"), "UpgradeValueLbl", none);
        }

        /// <summary>A page's tabs: toggles of one radio group, each change sent to the page's OnToggle, wired as its UiToggles.</summary>
        static void Tabs(Component view, int group, params string[] names)
        {
            var toggles = names.Select(n => Widget<UIToggle>("Toggle" + n, view.transform)).ToArray();
            foreach (var toggle in toggles)
            {
                toggle.group = group;
                toggle.onChange.Add(new EventDelegate(() => view.SendMessage("OnToggle")));
            }
            Wire(view, "UiToggles", toggles);
        }

        static partial void Area3Page(string page, GameObject go)
        {
            var t = go.transform;
            ShopPage(page, go);
            switch (page)
            {
                case "WarehouseViewPage":
                    Tabs(go.GetComponent("WarehouseViewPage"), 1, "Primary", "Secondary", "Armor", "Ally", "Item");
                    break;
                case "PrepareViewPage":
                {
                    // The loadout: gun and armor previews, the player and first-ally showcase, the consumables.
                    var view = go.GetComponent("PrepareViewPage");
                    foreach (var slot in new[] { "Primary", "Secondary", "Armor" })
                        Wire(view, slot, Script(Make(slot, t), "PrepareWeaponItem"));
                    var ally = Script(Make("Ally", t), "AllyItem");
                    Wire(ally, "AllyInfoItem1", Script(Make("AllyInfoItem1", ally.transform), "AllyInfoItem"));
                    Wire(view, "Ally", ally);
                    var items = Script(Make("Item", t), "PrepareItem");
                    var infos = System.Array.CreateInstance(Engine.FindType("PrepareInfoItem"), 4);
                    for (int i = 0; i < infos.Length; i++) infos.SetValue(Script(Make("Item" + i, items.transform), "PrepareInfoItem"), i);
                    Wire(items, "Items", infos);
                    Wire(view, "Item", items);
                    break;
                }
                case "MainPage":
                {
                    // The streak calendar: a cell per reward ("1".."7", "7+"), its claim and VIP buttons. The
                    // scene's reward amounts are not known; these are plain stand-in values.
                    var calendar = Make("DailyRewards", t);
                    var days = Make("Days", calendar.transform);
                    var rewards = new List<DailyRewards.DailyReward>
                    {
                        new DailyRewards.DailyReward { Coin = 500 }, new DailyRewards.DailyReward { Coin = 800, Revive = 1 },
                        new DailyRewards.DailyReward { Coin = 1000, Decelerate = 1 }, new DailyRewards.DailyReward { Coin = 1200, Diamond = 10 },
                        new DailyRewards.DailyReward { Coin = 1500, Variable = 1 }, new DailyRewards.DailyReward { Coin = 2000, Revive = 2 },
                        new DailyRewards.DailyReward { Coin = 2500, Diamond = 20 }, new DailyRewards.DailyReward { Coin = 3000, Diamond = 30 },
                    };
                    for (int i = 1; i <= rewards.Count; i++)
                    {
                        var cell = Make(i < rewards.Count ? i.ToString() : (rewards.Count - 1) + "+", days.transform);
                        foreach (var label in new[] { "lbDay", "lbCoin", "lbDiamond", "lbItem" }) Widget<UILabel>(label, cell.transform);
                        foreach (var sprite in new[] { "spReward", "SpriteToday" }) Widget<UISprite>(sprite, cell.transform);
                        Widget<UISprite>("Sprite", Widget<UISprite>("SpriteReceived", cell.transform).transform);
                    }
                    var daily = Script(calendar, "DailyRewards");
                    Wire(daily, "days", days.transform);
                    Wire(daily, "rewards", rewards);
                    Wire(daily, "btnReceive", Make("btnReceive", calendar.transform));
                    Wire(daily, "btnVIP", Make("btnVIP", calendar.transform));
                    Wire(daily, "labRemainTime", Widget<UILabel>("labRemainTime", calendar.transform));
                    break;
                }
                case "SevenDayPopup":
                {
                    var view = go.GetComponent("SevenDayPopup");
                    var scroll = Make("Scroll", t, "UIPanel", "UIScrollView");
                    Wire(view, "scrollView", scroll.GetComponent<UIScrollView>());
                    Wire(view, "SignInGrid", Make("SignInGrid", scroll.transform, "UIGrid").GetComponent<UIGrid>());
                    break;
                }
                case "FragmentViewPage":
                {
                    // Each advance row shows one detail: its compo holds that row from the start.
                    var compos = Compos(t, 4);
                    foreach (Component compo in compos)
                        Wire(compo, "CompoDetail", ((List<Transform>)compo.GetType().GetField("Transform").GetValue(compo))[0].GetComponent("CompoDetailInfo"));
                    Wire(go.GetComponent("FragmentViewPage"), "DetailCompos", compos);
                    break;
                }
                case "MissionViewPage":
                    // The Daily and Main tabs (UiToggles[0] and [1], as BaseMission.MissionTypes numbers them).
                    Tabs(go.GetComponent("MissionViewPage"), 2, "Daily", "Main");
                    break;
            }
        }

        static partial void UIContent(GameObject root)
        {
            ShopContent(root);
            // The warehouse preview: its widgets, the model holder and the state machine over them.
            // NGUI's root over the pages, through which the model states broadcast OnManualTrigger.
            Script(root, "UIRoot");
            var ui = Make("UIModelState", root.transform, "UIPanel");
            var state = Script(ui, "UIModelState");
            var holder = Make("ModelController", root.transform, "ModelController");
            var model = holder.GetComponent("ModelController");
            Wire(state, "ModelController", model);
            var slider = Make("ModelsSlider", ui.transform, "UIWidget", "ModelsSlider");
            var panel = Make("Scroll", slider.transform, "UIPanel", "UIScrollView");
            var grid = Make("Grid", panel.transform, "UIGrid", "UICenterOnChild");
            var sprite = Make("Sprite", slider.transform, "UISprite", "SliderItem");
            Wire(slider.GetComponent("ModelsSlider"), "Sprite", sprite.GetComponent<UISprite>());
            Wire(slider.GetComponent("ModelsSlider"), "Grid", grid.GetComponent<UIGrid>());
            Wire(slider.GetComponent("ModelsSlider"), "Slider", panel.GetComponent<UIScrollView>());
            Wire(state, "ModelsSlider", slider.GetComponent("ModelsSlider"));
            // The swipe area over the model view: a release past 50 units left or right shows the next or previous model.
            Wire(Script(Make("ModelSwipe", ui.transform, "UIWidget"), "ModelUISwipe"), "Model", model);
            Wire(state, "PrimaryButtons", Widgets<UISprite>("PrimaryButton", ui.transform, 4).Select(b => b.transform).ToArray());
            Wire(state, "ArmorButtons", Widgets<UISprite>("ArmorButton", ui.transform, 4).Select(b => b.transform).ToArray());
            Wire(state, "AdvancedStars", Widgets<UISprite>("AdvancedStar", ui.transform, 5));
            var compos = Compos(ui.transform, 5);
            foreach (var tab in new[] { ItemTypes.Armor, ItemTypes.Ally, ItemTypes.Item }) NameRow(compos, 0, tab);
            NameRow(compos, 3, ItemTypes.Item);
            Wire(state, "Compos", compos);
            var progress = Widget<UIProgressBar>("FragmentsProgress", ui.transform);
            Make("Button", progress.transform, "UISprite");
            Wire(state, "FragmentsProgress", progress);
            var advanced = Widget<UILabel>("AdvancedBtnLbl", ui.transform);
            Script(advanced.gameObject, "UILocalize");
            Wire(state, "AdvancedBtnLbl", advanced);
            Wire(state, "UpgradeUiDoTween", Script(Make("Upgrade", ui.transform, "UIWidget"), "UIDOTweenPosition"));
            // The treasure box over the pages: its board, message and the chest model that drops in and opens.
            var box = Make("TreasureBox", root.transform, "UIPanel");
            var boxModel = Script(Make("Model", box.transform), "TreasureBoxModel");
            Wire(boxModel, "goModel", Make("goModel", boxModel.transform));
            Wire(boxModel, "itemPs", Make("itemPs", boxModel.transform).transform);
            foreach (var ps in new[] { "goldBg", "smokeBg" }) Wire(boxModel, ps, Widget<ParticleSystem>(ps, boxModel.transform));
            var treasure = Script(box, "belranex.UI.UITreasureBox");
            Wire(treasure, "model", boxModel);
            Wire(treasure, "Board", Make("Board", box.transform, "UIWidget"));
            Wire(treasure, "msg", Widget<UILabel>("msg", box.transform));
            // The pool the shown player model spawns its weapons from.
            Make("POOL_WILL_DESTROY", root.transform, "PathologicalGames.SpawnPool");
            var manager = Script(Make("ModelStateManager", root.transform), "ModelStateManager");
            Wire(manager, "UIModel", state);
            Wire(manager, "Model", model);
        }
    }
}
