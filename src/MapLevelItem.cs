/*
 * Shows one level node on the map. It fills the background, icon, type overlays (1 special, 2
 * dungeon), chapter-number index, localized name and type, and filled or empty star sprites. The
 * node is marked locked when the level is locked or its chapter's unlock level is above zero, and
 * it starts unselected. A click reports the node to the map page. SetSelected and CenterMapItem
 * let the owner highlight the node and center on it through the UICenterOn found in Awake.
 */
using DG.Tweening;
using GameDataEditor;
using UnityEngine;

public class MapLevelItem : MonoBehaviour 
{
    public UISprite Bg;
    public UISprite Icon;

    public GameObject TitleNormal;
    public GameObject TitleSpecial;
    public GameObject TitleDungeon;
    public GameObject CoverSpecial;
    public GameObject CoverDungeon;

    public UILabel LevelIndex;
    public UILabel LevelName;
    public UILabel LevelType;

    public UISprite Star1;
    public UISprite Star2;
    public UISprite Star3;

    public GameObject Locked;

    public GameObject Selected;

    public GDEMapLevelData Model;

    public UICenterOn CenterOn { get; private set; }

    private void Awake()
    {
        // The object needs a UICenterOn component, and Awake must have run before CenterMapItem is
        // called.
        CenterOn = GetComponent<UICenterOn>();
    }

    public void SetValue(GDEMapLevelData model,int index)
    {
        Model = model;

        Bg.spriteName = model.Background;
        Icon.spriteName = model.Icon;

        TitleSpecial.SetActive(model.Type == 1);
        TitleDungeon.SetActive(model.Type == 2);

        CoverSpecial.SetActive(model.Type == 1);
        CoverDungeon.SetActive(model.Type == 2);

        LevelIndex.text = model.Chapter +"-" + model.Number;
        // The localized map name must contain at least one comma, separating the name from the
        // type text.
        string[] levelNames = Localization.Get(model.MapName()).Split(',');
        LevelName.text = levelNames[0];
        LevelType.text = levelNames[1];
        
        // Every refresh clears the selection highlight.
        SetSelected(false);
        SetStars(model.Stars);
        var unlock = GameManager.GetUnlockLevelOfChapter(model.Chapter);
        Locked.SetActive(model.Locked || unlock>0);
    }

    public void OnLevelClick()
    {
        UIManager.Instance.MapViewPage.OnMapLevelItemClick(this,false);
    }

    public void CenterMapItem()
    {
        CenterOn.Execute();
    }

    public void SetSelected(bool flag)
    {
        Selected.SetActive(flag);
    }

    private void SetStars(int stars)
    {
        // Filled or empty sprites by position; for example 2 stars fill the first two and leave
        // the third empty.
        Star1.spriteName = stars > 0 ? "xingxing_1" : "xingxing";
        Star2.spriteName = stars > 1 ? "xingxing_1" : "xingxing";
        Star3.spriteName = stars > 2 ? "xingxing_1" : "xingxing";
    }

}
