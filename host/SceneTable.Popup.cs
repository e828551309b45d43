// The "Popup" scene: the popup, toast, gift bag, tip and mask scripts over every screen.
using UnityEngine;

namespace Host
{
    public static partial class SceneTable
    {
        static partial void PopupContent(GameObject root)
        {
            foreach (var name in new[] { "UIPopupManager", "UIMaskCover" })
                Make(name, root.transform, name);
            var tips = Make("CentralTips", root.transform);
            var central = Script(tips, "CentralTips");
            Wire(central, "WaveTipText", Make("WaveTipText", tips.transform, "Text", "CanvasGroup").GetComponent<UnityEngine.UI.Text>());
            var progress = Make("ProgressTip", tips.transform, "CanvasGroup");
            Wire(central, "ProgressTipText", Make("ProgressTipText", progress.transform, "Text").GetComponent<UnityEngine.UI.Text>());
            var manager = Script(Make("UITipsManager", root.transform), "UITipsManager");
            Wire(manager, "WaveTips", central);
            Wire(manager, "HitTips", central);

            // The popup: its parts are blank placeholders named after the fields, except the board (MA),
            // which fades and zooms in and out, the indicator (AI), which fades, and the level-up labels.
            var popup = Make("UIPopup", root.transform, "belranex.UI.UIPopup", "belranex.UI.UIPopupEntity");
            var p = Script(popup, "belranex.UI.UIPopup");
            Wire(p, "AI", Faded("AI", popup.transform));
            var ma = Faded("MA", popup.transform);
            Wire(p, "MA", ma);
            var zoom = Script(Make("Board", ma.transform), "UIDOTweenScale");
            Wire(zoom, "delay", 0.1f);
            Wire(zoom, "duration", 0.25f);
            var levelUp = Make("styleLevelUp", popup.transform);
            Make("power1", levelUp.transform, "UILabel");
            Make("power2", levelUp.transform, "UILabel");
            Wire(p, "styleLevelUp", levelUp);

            var drop = Make("UIDropDown", root.transform);
            var d = Script(drop, "belranex.UI.UIDropDown");
            var board = Faded("Board", drop.transform);
            Wire(d, "Board", board);
            Wire(d, "msg", Make("msg", board.transform, "UILabel").GetComponent<UILabel>());
            Wire(d, "sprite", Make("sprite", board.transform, "UISprite").GetComponent<UISprite>());

            var gift = Make("UIGiftbag", root.transform);
            var g = Script(gift, "belranex.UI.UIGiftbag");
            var bagBoard = Faded("Board", gift.transform);
            Wire(g, "Board", bagBoard);
            Wire(g, "Bags", new[] { Make("Bag1", bagBoard.transform), Make("Bag2", bagBoard.transform), Make("Bag3", bagBoard.transform) });
        }

        /// <summary>A panel that fades in and out with the UITweenSpecial of its owner.</summary>
        static GameObject Faded(string name, Transform parent)
        {
            var go = Make(name, parent, "UIPanel", "UIDOTweenAlpha");
            Wire(go.GetComponent<UIDOTweenAlpha>(), "duration", 0.2f);
            return go;
        }
    }
}
