/*
 * Shows one level entry on the fragment page. It fills the background, icon, chapter-number index,
 * localized name and type, stars, and the title and cover overlays for type 1 (special) or type 2
 * (dungeon). OnGoClick sets the game mode and the level to load, closes the fragment popup and
 * moves from the warehouse page to the map page.
 */
using UnityEngine;
using GameDataEditor;

public class FragmentMapItem : MonoBehaviour 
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

    public GDEMapLevelData Model;

    public UIButton GoButton;

    public void SetValue(GDEMapLevelData model)
    {
        Model = model;

        Bg.spriteName = model.Background;
        Icon.spriteName = model.Icon;

        TitleSpecial.SetActive(model.Type == 1);
        TitleDungeon.SetActive(model.Type == 2);

        CoverSpecial.SetActive(model.Type == 1);
        CoverDungeon.SetActive(model.Type == 2);

        LevelIndex.text = model.Chapter + "-" + model.Number;
        // The localized map name must contain at least one comma, separating the name from the
        // type text.
        string[] levelNames = Localization.Get(model.MapName()).Split(',');
        if (model.Type == 2)
        {
            // Dungeon levels append the localized dungeon-mode tag in parentheses, for example
            // "Cave(Dungeon)".
            LevelName.text = levelNames[0]+"("+Localization.Get("lb-DungeonMode")+")";
            LevelType.text = levelNames[1];
        }
        else
        {
            LevelName.text = levelNames[0];
            LevelType.text = levelNames[1];
        }
        // A positive unlock value marks the entry locked and hides Go. A negative value shows
        // neither the lock nor Go; only 0 with an unlocked level shows Go.
        var unlock = GameManager.GetUnlockLevelOfChapter(model.Chapter);
        Locked.SetActive(model.Locked||unlock>0);
        GoButton.gameObject.SetActive(!model.Locked && unlock == 0);
        SetStars(model.Stars);
	}

    public void OnGoClick()
    {
        // Type 2 selects dungeon mode; any other type, or a missing model, selects normal mode.
        if (Model != null && Model.Type == 2)
        {
            GameManager.LevelMode = GameManager.GameMode.Dungeon;
        }
        else
        {
            GameManager.LevelMode = GameManager.GameMode.Normal;
        }
        if (GlobalSettingManager.Instance != null)
        {
            // The scene name encodes chapter, number and type; for example chapter 3, level 5,
            // type 2 gives "Level.3.5.2". The current level is recorded only when the settings
            // manager exists.
            GlobalSettingManager.Instance.storeLoadSceneName = "Level." + Model.Chapter + "." + Model.Number + "." + Model.Type;
            GameManager.CurrentPlayingLevel = Model;
        }
        UIManager.Instance.ClosePopPage(FragmentViewPage.Instance);
        UIManager.Instance.TranslatePage(WarehouseViewPage.Instance, UIManager.Instance.MapViewPage);
    }

   
    private void SetStars(int stars)
    {
        // Each star is shown only if the count exceeds its position, so 2 stars show Star1 and
        // Star2.
        Star1.gameObject.SetActive(stars > 0);
        Star2.gameObject.SetActive(stars > 1);
        Star3.gameObject.SetActive(stars > 2);
    }
}
