// Area 4's part of the UI pages: the localised logo on the main page; on the settings page a uGUI
// title localised by key and the mark of the chosen language (one object per language); and, after
// the last page, the UI prefab pools of the prefabs in Resources/UIPool that no other pool manager
// of the scene holds (the pools' registry is shared by every manager).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
    public static partial class SceneTable
    {
        static partial void Area4Page(string page, GameObject go)
        {
            if (page == "MainPage")
            {
                var logo = Script(Make("Logo", go.transform), "LogoController");
                Wire(logo, "LogoChs", Make("LogoChs", logo.transform, "UITexture").GetComponent<UITexture>());
                Wire(logo, "LogoEn", Make("LogoEn", logo.transform, "UITexture").GetComponent<UITexture>());
            }
            else if (page == "SettingViewPage")
            {
                Wire(Script(Make("Title", go.transform, "Text"), "UGUILocalize"), "key", "lb-setting-title");
                var mark = Make("LanguageMark", go.transform);
                var configs = new[] { "English", "Chinese", "Chinese_Traditional" }
                    .Select(l => new GOLocalize.Config { Language = l, GO = Make(l, mark.transform) }).ToArray();
                Wire(Script(mark, "GOLocalize"), "configs", configs);
            }
            else if (page == Pages.Last().Split('.').Last())
            {
                var held = go.transform.parent.GetComponentsInChildren<UIPrefabPoolManager>(true)
                    .SelectMany(m => m.PrefabPoolCollection ?? new List<UIPrefabPool>()).Select(p => p.Prefab.name).ToList();
                var pools = Resources.LoadAll<GameObject>("UIPool").Where(g => !held.Contains(g.name))
                    .Select(g => new UIPrefabPool { Prefab = g.GetComponent<UIPoolObject>() }).ToList();
                Wire(Script(Make("UIPools", go.transform.parent), "UIPrefabPoolManager"), "PrefabPoolCollection", pools);
            }
        }
    }
}
