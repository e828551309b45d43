// Area 1, the level's other fighters: the melee control point a melee soldier runs to, two metres
// in front of the start cover ("Player.0.0" -> "Melee.0.0"); the barricade registry, which a zombie
// level's barricades (Fortification/*) join by row; the safe house survivors end their walk at, at
// the enemy control point named like it; a point for ranged zombies, within their spit's reach of
// the start cover; the point reinforcements take, beside it.
using UnityEngine;

namespace Host
{
    public static partial class SceneTable
    {
        static partial void CombatEnemiesContent(GameObject levelRoot)
        {
            var points = levelRoot.transform.Find("ControlPoints");
            if (points != null && points.Find("Player.0.0") != null && points.Find("Melee.0.0") == null)
                Point(points, "Melee.0.0", points.Find("Player.0.0").position + Vector3.forward * 2f);
            if (points != null && points.Find("Enemy.Ranged_1") == null) Point(points, "Enemy.Ranged_1", new Vector3(0, 0, 18));
            if (points != null && points.Find("Enemy.Reinforce_1") == null) Point(points, "Enemy.Reinforce_1", new Vector3(-3, 0, 2));
            if (points != null && Existing(levelRoot, "SafeHouse") == null)
                Make("SafeHouse", Point(points, "Enemy.SafeHouse", new Vector3(8, 0, 12)).transform, "SafeHouse");
            if (Existing(levelRoot, "FortificationManager") == null) Make("Fortifications", levelRoot.transform, "FortificationManager");
            Wire(Existing(levelRoot, "AllyManager"), "ReinforcementPoints", new System.Collections.Generic.List<string> { "Reinforce_1" });
        }
    }
}
