// The "Popup" scene: the popup, tip and mask scripts over every screen.
using UnityEngine;

namespace Host
{
    public static partial class SceneTable
    {
        static partial void PopupContent(GameObject root)
        {
            foreach (var name in new[] { "UIPopupManager", "UITipsManager", "UIMaskCover" })
                Make(name, root.transform, name);
            var tips = Make("CentralTips", root.transform);
            var central = Script(tips, "CentralTips");
            Wire(central, "WaveTipText", Make("WaveTipText", tips.transform, "Text", "CanvasGroup").GetComponent<UnityEngine.UI.Text>());
            var progress = Make("ProgressTip", tips.transform, "CanvasGroup");
            Wire(central, "ProgressTipText", Make("ProgressTipText", progress.transform, "Text").GetComponent<UnityEngine.UI.Text>());
        }
    }
}
