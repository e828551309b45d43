/*
 * Shows the equipped weapon or armor for one slot on the pre-battle screen. SetValue clears the
 * model holder and fills the name, value label and five star sprites through SetWeapon or
 * SetArmor, then sets the red-dot count for the type. A click forwards the stored type to the
 * prepare page.
 */
using UnityEngine;

/// <summary>
/// 出征前准备界面下面的装备模型
/// </summary>
public class PrepareWeaponItem : MonoBehaviour
{
    public UILabel NameLabel;
    public UILabel HuoliLabel;
    public UISprite Star1;
    public UISprite Star2;
    public UISprite Star3;
    public UISprite Star4;
    public UISprite Star5;

    public Transform Target;

    public GameObject Locked;

    // 可领取物品上面的红点
    public GameObject Reddot;
    public UILabel ReddotLabel;

    public UISprite Sprite;

    /// <summary>
    /// Stored by SetValue; SetWeapon uses it as the index into the equipped guns, and OnItemClick
    /// forwards it.
    /// </summary>
    private ItemTypes _type;

    public void SetValue(ItemTypes type)
    {
        Locked.SetActive(value: false);
        _type = type;
        // Removes any model from a previous call so only one preview stays under Target. Types
        // other than the two weapons and armor leave the labels unchanged.
        foreach (Transform t in Target)
        {
            Object.DestroyImmediate(t.gameObject);
        }
        switch (type)
        {
            case ItemTypes.PrimaryWeapon:
            case ItemTypes.SecondaryWeapon:
                SetWeapon(type);
                break;
            case ItemTypes.Armor:
                SetArmor();
                break;
            default:
                break;
        }

        // The red dot shows only for a nonzero count, and its label shows the count.
        var reddotcount = ReddotManager.Instance.CheckAllDotByType(_type);
        Reddot.SetActive(reddotcount != 0);
        ReddotLabel.text = reddotcount.ToString();

    }

    private void SetWeapon(ItemTypes type)
    {
        string weaponname = string.Empty;
        var trashhold = "0";
        int star = 0;
        // If the equipped-gun array is too short or the slot is null, the name stays empty, the
        // value stays "0" and all stars stay unfilled.
        if (ItemsDataBase.Instance.GetEquipedGuns().Length > (int)_type)
        {
            var model = ItemsDataBase.Instance.GetEquipedGuns()[(int)_type];
            if (model != null)
            {
                var prefabpath = model.Setting.PrefabPath;

                var prefab = Resources.Load<GameObject>(prefabpath);
                var newObject = prefab ? GameObjectUtils.Instantiate(prefab) : null;
                if (newObject)
                {
                    newObject.transform.SetParent(Target);
                    var trans = newObject.transform;
                    trans.SetParent(Target);
                    trans.localScale = Vector3.one * model.Scale;
                    trans.localPosition = Vector3.zero;

                    // The prefab needs at least one child, which is centered and turned -90
                    // degrees about Y. The whole object is then moved to UIMapState.UIModelLayer.
                    var child = trans.GetChild(0);
                    child.localPosition = Vector3.zero;
                    child.localRotation = Quaternion.Euler(Vector3.down * 90f);

                    Layer.Set(newObject, UIMapState.UIModelLayer, true);
                }
                weaponname = model.LocalizedName;
                trashhold = ItemsDataBase.Instance.GetEquipedGuns()[(int)_type].DPS.ToString("N0");
                star = ItemsDataBase.Instance.GetEquipedGuns()[(int)_type].CurrentAdvancedLevel;
            }
        }
        NameLabel.text = weaponname;
        HuoliLabel.text = trashhold;
        // The advanced level fills stars from the left: level 3 gives Star1 to Star3 the filled
        // sprite and leaves Star4 and Star5 plain.
        Star1.spriteName = star > 0 ? "xingxing_1" : "xingxing";
        Star2.spriteName = star > 1 ? "xingxing_1" : "xingxing";
        Star3.spriteName = star > 2 ? "xingxing_1" : "xingxing";
        Star4.spriteName = star > 3 ? "xingxing_1" : "xingxing";
        Star5.spriteName = star > 4 ? "xingxing_1" : "xingxing";

        // A PortableArms value of 2 never locks. Any other value locks each slot whose type number
        // differs from it; for example, 0 locks type 1.
        var isLimitedType = GameManager.CurrentPlayingLevel.PortableArms;
        Locked.SetActive(isLimitedType != 2 &&
            isLimitedType != (int)type
            );
    }

    private void SetArmor()
    {
        var armor = ItemsDataBase.Instance.GetEquipedArmor();
        string name = armor.LocalizedName;
        // HP grows linearly with the armor HP level: base 100, growth 20 and level 3 give 160,
        // shown with thousands grouping.
        var hpTotal = ItemsDataBase.Instance.GetEquipedArmor().ArmorHP
                      + ItemsDataBase.Instance.GetEquipedArmor().ArmorHPGrowth
                        * ItemsDataBase.Instance.GetEquipedArmor().CurrentArmorHPLevel;
        var htrung = hpTotal.ToString("N0");
        var star = ItemsDataBase.Instance.GetEquipedArmor().CurrentAdvancedLevel;
        NameLabel.text = name;
        HuoliLabel.text = htrung;
        Star1.spriteName = star > 0 ? "xingxing_1" : "xingxing";
        Star2.spriteName = star > 1 ? "xingxing_1" : "xingxing";
        Star3.spriteName = star > 2 ? "xingxing_1" : "xingxing";
        Star4.spriteName = star > 3 ? "xingxing_1" : "xingxing";
        Star5.spriteName = star > 4 ? "xingxing_1" : "xingxing";
        // Armor sets the icon sprite from its PName and adds no 3D model, unlike SetWeapon.
        Sprite.spriteName = armor.PName;
    }

    public void OnItemClick()
    {
        UIManager.Instance.PrepareViewPage.OnWeaponClick(_type);
    }

}
