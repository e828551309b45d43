// Area 2, the modes beside the map levels: the "PVP" scene (control points of both sides, the PvP
// player, the AI opponent, the match and its result screen) and the sweep and base pages' content.
using System.Linq;
using PathologicalGames;
using UnityEngine;

namespace Host
{
    public static partial class SceneTable
    {
        static void LevelModeScenes()
        {
            Engine.Scenes["PVP"] = Pvp;
            if (!Engine.BuildScenes.Contains("PVP")) Engine.BuildScenes.Add("PVP");
            BaseScenes();
        }

        static void LevelModePage(string page, GameObject go, Component view)
        {
            switch (page)
            {
                case "SweepViewPage":
                    Script(Part(view, "RewardsList", "RewardsList", "UIGrid").gameObject, "UIScrollView");
                    break;
                case "JidiViewPage":
                    foreach (var f in new[] { "YuanBg", "JinBg", "NumberBg" }) Label(view, f, "UISprite");
                    foreach (var f in new[] { "DefendPowerLabel", "DefendersLabel", "TotalCrystalLabel", "CrystalPerHourLabel", "CrystalSlotPercentLabel" }) Label(view, f);
                    break;
                case "JidiUpgradeViewPage":
                    Label(view, "Map", "UISprite");
                    Label(view, "MapNumber", "UISprite");
                    var marks = Part(view, "JidiUpgradeMapPageItem", "MapPages", "JidiUpgradeMapPageItem");
                    Wire(marks, "Pages", Enumerable.Range(1, 6).Select(i => Make("Page" + i, marks.transform)).ToList());
                    var list = Part(view, "JidiUpgradeListManager", "Figures", "JidiUpgradeListManager");
                    Label(list, "CrystalSpeedLabel");
                    Label(list, "CrystalSlotLabel");
                    var buttons = Part(view, "JidiUpgradeButtons", "Buttons", "JidiUpgradeButtons");
                    Wire(buttons, "BuyButton", Make("BuyButton", buttons.transform));
                    Label(buttons, "PriceLabel");
                    Wire(buttons, "ChangeToCurrentButton", Make("ChangeToCurrentButton", buttons.transform));
                    break;
            }
        }

        /// <summary>A label (NGUI) or text (UGUI) child wired to the view's field.</summary>
        static Component Label(Component view, string field, string type = "UILabel")
        {
            return Part(view, field, field, type);
        }

        /// <summary>The PVP scene: the level manager and the point manager both read the sides' points, the player
        /// walks along the level manager's rows; the opponent stands at PlayerB.0; enemy allies come at A1, A2.</summary>
        static void Pvp()
        {
            var root = Make("PVP", null, "LevelManager", "PVPPointManager", "WaveManager", "TimeManager");
            var points = Make("ControlPoints", root.transform);
            // "PlayerA.row.col" serves both readers: the level manager's rows and the point manager's start point "row".
            for (int row = 0; row < 2; row++)
                foreach (var side in new[] { "A", "B" })
                {
                    var z = side == "A" ? row * 8 : 30 - row * 8;
                    var p = Point(points.transform, "Player" + side + "." + row + "." + (side == "A" ? 0 : 1), new Vector3(0, 0, z), "PlayerControlPoint");
                    if (side == "B") p.transform.rotation = Quaternion.Euler(0, 180, 0);
                    Wire(p.GetComponent<PlayerControlPoint>(), "startPoint", side == "A" && row == 0);
                    Wire(p.GetComponent<PlayerControlPoint>(), "RotationXLimit", new Vector2(-60, 60));
                    Point(points.transform, "Allies" + side + "." + row + "." + (side == "A" ? 0 : 1), new Vector3(2, 0, z));
                }
            for (int i = 1; i <= 2; i++) Point(points.transform, "Enemy.A" + i, new Vector3(i * 2, 0, 32));
            var pool = (SpawnPool)Script(Make("POOL_WILL_DESTROY", root.transform), "SpawnPool");
            pool.CreatePrefabPool(new PrefabPool(Resources.Load<GameObject>("PVP/Enemy201").transform) { preloadAmount = 0 });
            foreach (var name in new[] { "ProjectileManager", "ProjectileEffectManager", "GamingSoundController", "AutoTrackingEnemy", "ItemTipManager", "PVPNPCManager" })
                Make(name, root.transform, name);

            ModeResult(root, "PVPManager", "PVPResult", "PVPResultController");

            Make("CameraMotion", null, "CameraMotion");
            var playerCtrl = Make("PVPPlayerController", root.transform);
            Rig(playerCtrl.transform);
            Script(playerCtrl, "PVPPlayerController");
            Arms(root);
            // The player's HUD, as a level's combat part holds it: the gauges, the swipe pad and the PVP crosshair, which
            // neither zooms nor scales on fire (both read the map level's weapons).
            var hud = Make("CombatHUD", root.transform, "Canvas");
            PlayerGauges(hud.transform);
            Make("TouchSwipePad", hud.transform, "UGuiTouchSwipePad");
            Wire(Aim(root, "PVPUGuiCrossHair", false), "ScaleOnFire", false);

            var other = Object.Instantiate(Resources.Load<GameObject>("PVP/OtherPlayer"));
            other.name = "OtherPlayer";
            other.transform.SetParent(root.transform, false);
            other.transform.position = new Vector3(0, 0, 30);
            other.transform.rotation = Quaternion.Euler(0, 180, 0);
        }

        /// <summary>A mode's GamingManager with its mode manager, the gaming HUD and the result screen the mode manager reports to.</summary>
        static void ModeResult(GameObject root, string manager, string name, string controller)
        {
            var gaming = Gaming(root, manager);
            var result = Script(Make(name, gaming.UIManager.Result.transform), controller);
            var panel = Make("Panel", result.transform, "CanvasGroup");
            Make("MenuButton", panel.transform, "MenuButton");
            Wire(result, "Victory", Make("Victory", panel.transform));
            Wire(result, "Defeat", Make("Defeat", panel.transform));
            foreach (var text in new[] { "Result", "Score" }) Wire(result, text, Make(text, panel.transform, "Text").GetComponent<UnityEngine.UI.Text>());
            Wire(gaming.GetComponent(manager), "ResultController", result);
        }
    }
}
