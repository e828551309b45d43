// Area 1, the level's other fighters: the ally manager, which spawns the equipped allies at the
// ally points when the level starts, with the two ally icons of the gaming HUD.
using UnityEngine;

namespace Host
{
    public static partial class SceneTable
    {
        static partial void CombatEnemiesContent(GameObject levelRoot)
        {
            if (Existing(levelRoot, "AllyManager") != null) return;
            var gaming = Existing(levelRoot, "GamingUIManager");
            var hud = gaming != null ? gaming.transform : levelRoot.transform;
            var allies = Script(Make("AllyManager", levelRoot.transform), "AllyManager");
            foreach (var slot in new[] { "UI_Ally1", "UI_Ally2" })
            {
                var icon = Make(slot, hud);
                Make("Icon", icon.transform, "Image");
                Wire(allies, slot, icon);
            }
        }
    }
}
