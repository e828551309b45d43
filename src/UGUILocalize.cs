/*
 * Localizes a Text or Image, also in the editor: Start, and each later enable, look up a key and
 * pass the result to the value setter. The setter writes it as text or picks the matching sprite
 * from a sibling UGUILocalizeExtension.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
[RequireComponent(typeof(MaskableGraphic))]
public class UGUILocalize : MonoBehaviour
{
    public string key;

    bool mStarted = false;

    public string value
    {
        set
        {
            // Null or empty results leave the graphic unchanged.
            if (!string.IsNullOrEmpty(value))
            {
                MaskableGraphic graphic = GetComponent<MaskableGraphic>();
                Text txt = graphic as Text;
                Image img = graphic as Image;

                if (txt != null)
                {
                    txt.text = value;
                }
                else if (img != null)
                {
                    UGUILocalizeExtension extension = GetComponent<UGUILocalizeExtension>();
                    if (extension != null)
                    {
                        // The localized string is compared with each sprite's asset name in turn;
                        // with no match the sprite stays as it is, but SetNativeSize still resizes
                        // to it.
                        if (extension.ImageEnglish.name.Equals(value))
                        {
                            img.sprite = extension.ImageEnglish;
                        }
                        else if (extension.ImageChinese.name.Equals(value))
                        {
                            img.sprite = extension.ImageChinese;
                        }
                        else if (extension.ImageChineseTraditional.name.Equals(value))
                        {
                            img.sprite = extension.ImageChineseTraditional;
                        }
                        
                        img.SetNativeSize();
                    }
                }
            }
        }
    }

    void OnEnable()
    {
        // Unity calls OnEnable before Start, so this flag skips the first enable and Start does
        // the first pass; later enables re-localize.
        if (mStarted)
        {
            OnLocalize();
        }
    }

    void Start()
    {
        mStarted = true;
        OnLocalize();
    }

    void OnLocalize()
    {
        // With no key set, the Text's current text becomes the key and is kept, so later passes
        // look up the original string rather than its translation.
        if (string.IsNullOrEmpty(key))
        {
            Text txt = GetComponent<Text>();
            if (txt != null)
            {
                key = txt.text;
            }
        }

        if (!string.IsNullOrEmpty(key))
        {
            value = Localization.Get(key);
        }
    }

}
