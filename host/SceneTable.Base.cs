// Area 2, the base ("Jidi") raid and defence: the defence page's map holder, defender list and ally
// description, and the "jidimoshi1" raid scene: the base level manager with its player point and the
// defenders' and the rival's "JidiEnemy" points (its waves asset puts them there), the player, and the raid
// manager with its result screen.
using System.Linq;
using UnityEngine;

namespace Host
{
    public static partial class SceneTable
    {
        static void BaseScenes()
        {
            var ui = Engine.Scenes["UI"];
            Engine.Scenes["UI"] = () => { ui(); DefensePage(Engine.Roots.Last(g => g.name == "UIManager").transform.Find("JidiDefenseViewPage")); };
            Engine.Scenes["jidimoshi1"] = Raid;
            if (!Engine.BuildScenes.Contains("jidimoshi1")) Engine.BuildScenes.Add("jidimoshi1");
        }

        static void DefensePage(Transform page)
        {
            var view = page.GetComponent<JidiDefenseViewPage>();
            Wire(view, "CurrentJidiMap", Make("CurrentJidiMap", page));
            Script(Part(view, "DefenderList", "DefenderList", "UIGrid").gameObject, "UIScrollView");
            foreach (var f in new[] { "AllyNameLabel", "AllyTypeLabel", "AllyLevelLabel", "AllyAttackLabel" }) Label(view, f);
            for (int i = 1; i <= 5; i++) Wire(view, "Star" + i, Make("Star" + i, page));
        }

        static void Raid()
        {
            var root = Make("jidimoshi1", null, "JidiLevelManager", "WaveManager", "WaveEventManager", "TimeManager");
            var points = Make("ControlPoints", root.transform);
            var start = Point(points.transform, "Player.0.0", Vector3.zero, "PlayerControlPoint");
            Wire(start.GetComponent<PlayerControlPoint>(), "startPoint", true);
            Wire(start.GetComponent<PlayerControlPoint>(), "RotationXLimit", new Vector2(-60, 60));
            Point(points.transform, "Allies.0.0", new Vector3(2, 0, 0));
            for (int i = 1; i <= 2; i++) Point(points.transform, "JidiEnemy.1.A." + i + ".1", new Vector3(i * 3 - 4, 0, 20));
            // The rival player's own point ("player"), to the right of the defenders.
            Point(points.transform, "JidiEnemy.1.A.3.1.player", new Vector3(4, 0, 24));
            Point(points.transform, "Spawn.A", new Vector3(0, 0, 30));

            ModeResult(root, "JidiManager", "JidiResult", "JidiResultController");
            CombatContent(root);
            CombatEnemiesContent(root);
            Aim(root, "UGuiCrossHair", true);
            // The raid's HUD has no weapon switch: that button reads the map level being played.
            Object.DestroyImmediate(Existing(root, "ChangeWeaponBtn").gameObject);
        }
    }
}
