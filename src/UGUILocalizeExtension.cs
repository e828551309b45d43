/*
 * Holds one sprite per language for an Image; UGUILocalize matches the localized string against
 * these sprites' names to choose which one to show.
 */
using UnityEngine;
using UnityEngine.UI;

public class UGUILocalizeExtension : MonoBehaviour
{
    public Sprite spriteEnglish;//英文状态的图片
    public Sprite spriteChinese;//中文状态的图片
    public Sprite spriteChineseTraditional;//繁体状态的图片

    public Sprite ImageEnglish
    {
        get
        {
            return spriteEnglish;
        }
    }
    
    public Sprite ImageChinese
    {
        get
        {
            return spriteChinese;
        }
    }

    public Sprite ImageChineseTraditional
    {
        get
        {
            return spriteChineseTraditional;
        }
    }
}
