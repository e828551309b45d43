// Area 3's shop part of the "UI" scene: the VIP info page and the sale popups (a promo gun on its
// own and the sale package), each with the model holder and labels their Draw fills.
using UnityEngine;

namespace Host
{
    public static partial class SceneTable
    {
        static void ShopPage(string page, GameObject go)
        {
            if (page != "IAPDetailPage") return;
            var view = go.GetComponent("IAPDetailPage");
            var panel = Make("Package", go.transform, "UIWidget");
            Wire(view, "PackageUIDOTween", Script(panel, "UIDOTweenPosition"));
            Wire(view, "detailLabel", Widget<UILabel>("detailLabel", panel.transform));
            foreach (var f in new[] { "LeftArrow", "RightArrow" }) Wire(view, f, Make(f, go.transform));
            foreach (var f in new[] { "PreVIPSprite", "NextVIPSprite", "SelectVIPSprite" }) Wire(view, f, Widget<UISprite>(f, panel.transform));
        }

        static void ShopContent(GameObject root)
        {
            var weapon = Script(Make("UISaleWeapon", root.transform, "UIPanel"), "UISaleWeapon");
            Wire(weapon, "goModel", Make("goModel", weapon.transform));
            var package = Script(Make("UISalePackage", root.transform, "UIPanel"), "UISalePackage");
            Wire(package, "goModel", Make("goModel", package.transform));
            var variable = Widget<UILabel>("lbVariableName", package.transform);
            Wire(package, "lcVariable", Script(variable.gameObject, "UILocalize"));
        }
    }
}
