// Area 1: the combat contents every level scene holds: the player (its model comes from the equipped
// armour's prefab) with the FPS camera rig and the first-person arms, the projectile and effect
// managers, the HUD managers, combo and takedown, the item buttons and the result cameras.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
    public static partial class SceneTable
    {
        /// <summary>A script of the level's own objects, if the level part already holds one.</summary>
        static Component Existing(GameObject root, string type)
        {
            var t = Engine.FindType(type);
            return t == null ? null : root.GetComponentsInChildren(t, true).FirstOrDefault();
        }

        static Component ExistingOrMake(GameObject root, Transform parent, string name, string type)
        {
            return Existing(root, type) ?? Script(Make(name, parent), type);
        }

        /// <summary>The player's gauges on a HUD: HP and armour bars, ammo, the reload bar and the active weapon's icon.</summary>
        static void PlayerGauges(Transform hud)
        {
            foreach (var bar in new[] { UIMsg.GamingPlayerHP, UIMsg.GamingPlayerArmor })
            {
                var gauge = Script(Make(bar.ToString(), hud), "UIMsgUGUISlider");
                Wire(gauge, "msg", bar);
                Wire(gauge, "slider", Make("Bar", gauge.transform, "Slider").GetComponent<UnityEngine.UI.Slider>());
                Wire(gauge, "text", Make("Value", gauge.transform, "Text").GetComponent<UnityEngine.UI.Text>());
            }
            var ammo = Script(Make("Ammo", hud, "Text"), "UIMsgUGUIText");
            Wire(ammo, "msg", UIMsg.GamingWeaponAmmo);
            Wire(ammo, "text", ammo.GetComponent<UnityEngine.UI.Text>());
            var reload = Script(Make("Reload", hud), "UIMsgWeaponReload");
            Wire(reload, "msg", UIMsg.GamingWeaponReload);
            Wire(reload, "slider", Make("Bar", reload.transform, "Slider").GetComponent<UnityEngine.UI.Slider>());
            Wire(reload, "remain", Make("Remain", reload.transform, "Text").GetComponent<UnityEngine.UI.Text>());
            var icon = Script(Make("WeaponIcon", hud), "UIMsgWeaponIcon");
            Wire(icon, "msg", UIMsg.GamingCurrentWeaponIndex);
            Wire(icon, "icons", Enumerable.Range(0, 4).Select(i => Make("Icon" + i, icon.transform, "Image").GetComponent<UnityEngine.UI.Image>()).ToArray());
        }

        /// <summary>The player controller's camera rig, with the FPS camera at eye height.</summary>
        static void Rig(Transform playerCtrl)
        {
            var pivot = Make("Pivot", Make("CameraRig", playerCtrl, "CameraController").transform);
            pivot.transform.localPosition = new Vector3(0, 1.6f, 0);
            Make("FPSCamera", pivot.transform, "Camera", "FPSCamera").tag = "MainCamera";
        }

        /// <summary>The first-person arms: they ride with the camera, at the eyes.</summary>
        static void Arms(GameObject levelRoot)
        {
            var arms = Make("PlayerArms", Existing(levelRoot, "FPSCamera").transform, "Animator");
            var gunManager = Script(arms, "PlayerGunManager");
            Wire(gunManager, "GunObject", Make("GunObject", arms.transform).transform);
        }

        static partial void CombatContent(GameObject levelRoot)
        {
            var combat = Make("Combat", levelRoot.transform);

            // The player: PlayerController.Awake finds the camera rig among its children and spawns
            // the armour's model, which carries the agent and its weapons controller.
            var playerCtrl = Make("PlayerController", combat.transform);
            if (Existing(levelRoot, "CameraController") == null) Rig(playerCtrl.transform);
            // The camera shake keeps itself across levels, so it stands at the scene's top.
            Make("CameraMotion", null, "CameraMotion");
            Arms(levelRoot);
            Script(playerCtrl, "PlayerController");

            // Shots, impacts and the pool they and the weapon models spawn from.
            if (Existing(levelRoot, "SpawnPool") == null) Make("POOL_WILL_DESTROY", combat.transform, "SpawnPool");
            foreach (var name in new[] { "ProjectileManager", "ProjectileEffectManager", "GamingSoundController",
                "AutoTrackingEnemy", "ItemTipManager", "MissionTipManager", "FPSCameraLockTarget" })
                if (Existing(levelRoot, name) == null) Make(name, combat.transform, name);

            var hud = Make("CombatHUD", combat.transform, "Canvas");
            var hudManager = Script(Make("HUDManager", hud.transform), "HUDManager");
            foreach (var text in new[] { "DamageText:HUDText", "DialogText:DialogText" })
            {
                var t = Script(Make(text.Split(':')[0], hudManager.transform), text.Split(':')[1]);
                Wire(hudManager, text.Split(':')[0], t);
                Wire(t, "TextPrefab", Resources.Load<Transform>("HUD/HUDTextItem"));
                Wire(t, "CanvasParent", hud.transform);
            }

            PlayerGauges(hud.transform);

            // Area 3 (items-3): the battle allies, spawned from the equipped allies, with their HUD icons.
            var allies = Script(Make("AllyManager", combat.transform), "AllyManager");
            foreach (var slot in new[] { "UI_Ally1", "UI_Ally2" })
                Wire(allies, slot, Make("Icon", Make(slot, hud.transform).transform, "Image").transform.parent.gameObject);

            // Combo counter: its texts and images each pop through their own tween.
            var combo = Script(Make("ComboManager", hud.transform), "ComboManager");
            foreach (var part in new[] { "ComboImage:Image", "ComboText:Text", "ComboTipText:Text", "ComboTipImage:Image" })
            {
                var p = part.Split(':');
                var go = Make(p[0], combo.transform, p[1], "DOTweenAnimation");
                Wire(combo, p[0], go.GetComponent(Engine.FindType(p[1])));
            }

            // Takedown: the slider the player drags, the controls it hides and the swipe pad it locks.
            var pad = ExistingOrMake(levelRoot, hud.transform, "TouchSwipePad", "UGuiTouchSwipePad");
            if (pad != null && pad.GetComponent<CanvasGroup>() == null) pad.gameObject.AddComponent<CanvasGroup>();
            var close = Script(Make("CloseCombatController", hud.transform), "CloseCombatController");
            Wire(close, "touchSwipePad", pad);
            Wire(close, "closeCombat", Make("CloseCombatSlider", close.transform, "Slider").GetComponent<UnityEngine.UI.Slider>());
            Wire(close, "controls", new[] { Make("Controls", hud.transform, "CanvasGroup").GetComponent<CanvasGroup>() });

            // Item buttons: slots 0 and 1 are the equipped guns, then the Gatling, then the RPG.
            var items = Make("ItemButtons", hud.transform);
            var blocks = new List<CanvasGroup>();
            var gatling = Make("ItemGatling", items.transform, "CanvasGroup");
            var rpg = Make("ItemRPG", items.transform, "CanvasGroup");
            foreach (var b in new[] { gatling, rpg }) blocks.Add(b.GetComponent<CanvasGroup>());
            var g = Script(gatling, "ItemButtonGatling");
            Wire(g, "ItemEName", "Gatling"); Wire(g, "Cooldown", 10f); Wire(g, "weaponIndex", 2);
            Wire(g, "BlockButtons", new List<CanvasGroup> { blocks[1] });
            var r = Script(rpg, "ItemButtonRPG");
            Wire(r, "ItemEName", "RPG"); Wire(r, "Cooldown", 5f); Wire(r, "weaponIndex", 3);
            Wire(r, "BlockButtons", new List<CanvasGroup> { blocks[0] });
            foreach (var b in new[] { g, r })
            {
                if (b == null) continue;
                Wire(b, "stockLabel", Make("Stock", b.transform, "Text").GetComponent<UnityEngine.UI.Text>());
                Wire(b, "spCooldown", Make("Cooldown", b.transform, "Image").GetComponent<UnityEngine.UI.Image>());
            }
            Make("SlowButton", hud.transform, "GameSlowButton");
            Make("ChangeWeaponButton", hud.transform, "ChangeWeaponBtn");
            Make("CrouchButton", hud.transform, "CrouchButton");

            // Result and boss cameras: the level part's cameras when it holds them.
            var special = Script(Make("SpecialAniManager", combat.transform), "SpecialAniManager");
            foreach (var cam in new[] { "LooseCamera", "VictoryCamera", "BossCamera" })
                Wire(special, cam, ExistingOrMake(levelRoot, special.transform, cam, cam));
            // The loss camera's fly-up clip: its event offers the revive (LooseCamera.ShowUI) when it ends.
            var loose = Existing(levelRoot, "LooseCamera").gameObject.AddComponent<Animator>();
            loose.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animators/LooseCamera");
            // They hide only the gaming controls' group, not the HUD that holds the result screens.
            var gaming = (GamingUIManager)Existing(levelRoot, "GamingUIManager");
            Wire(special, "Gaming", gaming != null ? gaming.Gaming.gameObject : hud);
        }
    }
}
