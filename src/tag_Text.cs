/*
 * Extends bl_Text with a level label, enemy type icons and one slider that shows either health or
 * armor. ChangeHp and ChangeArmor each switch the slider's fill rect and background to their own
 * pair before setting the value, so the last one called decides what the bar shows.
 */
using DG.Tweening;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class tag_Text : bl_Text
{
    public Text LevelText;
    public Slider Slider;

    public bool IsInit = false;

    public float Duration;

    public List<GameObject> Icons = new List<GameObject>();

    public GameObject Bg;
    public GameObject BgHp;
    public RectTransform FillHp;
    public RectTransform FillArmor;

   [HideInInspector]
    public Color NameColor;

   [HideInInspector]
    public Color LevelColor;

   [HideInInspector]
    public string levelText;

    public void ShowEnemyType(int type)
    {
        int count = Icons.Count;
        if (count <= 0)
        {
            return;
        }
        foreach (GameObject obj in Icons)
        {
            obj.SetActive(false);
        }

        // Types from 2 to count-1 show Icons[type-1], and anything else, including 1, falls to the
        // last icon. With four icons, type 2 shows Icons[1] and type 1 shows Icons[3].
        if (type - 1 > 0 && type < count)
        {
            Icons[type - 1].SetActive(true);
        }
        else
        {
            Icons[count - 1].SetActive(true);
        }
    }

    public void ChangeHp(float value)
    {
        BgHp.SetActive(false);
        Bg.SetActive(true);

        FillArmor.gameObject.SetActive(false);
        FillHp.gameObject.SetActive(true);

        if (Slider != null)
        {
            Slider.fillRect = FillHp;
            // Killing running tweens first keeps an earlier value animation from overriding this
            // one, and a Duration of zero or less sets the value at once.
            Slider.DOKill();
            if (Duration > 0)
            {
                Slider.DOValue(value, Duration);
            }
            else
            {
                Slider.value = value;
            }
        }
    }

    public void ChangeArmor(float value)
    {
        Bg.SetActive(false);
        BgHp.SetActive(true);

        FillHp.gameObject.SetActive(false);
        FillArmor.gameObject.SetActive(true);

        if (Slider != null)
        {
            Slider.fillRect = FillArmor;
            Slider.DOKill();
            if (Duration > 0)
            {
                Slider.DOValue(value, Duration);
            }
            else
            {
                Slider.value = value;
            }
        }
    }
  
}
