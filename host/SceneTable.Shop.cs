// Area 3's shop part of the "UI" scene: the VIP info page and the sale popups (a promo gun on its
// own, the normal and special sales, the sale package and its items), each with the model holder and
// the labels their Draw fills.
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

        /// <summary>
        /// The sale popups, each opened by a button whose event parameter is a promotion gun's PName (SaleManager):
        /// e.g. `tap UIManager/UINormalSale UINormalSale.Draw zhuqiang_gold`.
        /// </summary>
        static void ShopContent(GameObject root)
        {
            foreach (var type in new[] { "UISaleWeapon", "UINormalSale", "UISalePackage", "UISaleItems", "UISpecialSale" })
            {
                var sale = Script(Make(type, root.transform, "UIPanel"), type);
                Wire(sale, "goModel", Make("goModel", sale.transform));
                if (type == "UISalePackage" || type == "UISaleItems")
                    Wire(sale, "lcVariable", Script(Widget<UILabel>("lbVariableName", sale.transform).gameObject, "UILocalize"));
                if (type == "UISpecialSale")
                    foreach (var f in new[] { "gunDPS", "gunMaxAmmo", "gunReloadDuration", "gunRange" })
                    {
                        var slider = Make(f, sale.transform, "UISlider").GetComponent<UISlider>();
                        slider.backgroundWidget = Widget<UIWidget>("Background", slider.transform);
                        Wire(sale, f, Script(slider.gameObject, "FPSGunSlider"));
                    }
            }
        }
    }
}
