/*
 * Starts a level when its UI element is clicked. It looks up the level's settings, saves the level
 * id to PlayerPrefs under "Level" and loads that level's scene.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LevelButton : MonoBehaviour, IPointerClickHandler
{
    public string levelId = null;

    private void Start()
    {
        // With no id set in the inspector, the GameObject's name is used as the level id.
        if (string.IsNullOrEmpty(levelId))
        {
            levelId = gameObject.name;
        }
    }

    private void Update()
    {
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        LevelSettings level = LevelSettingsManager.Construct().Get(levelId);
        PlayerPrefs.SetString("Level", level.ID.Value);
        Application.LoadLevel(level.LevelScene);
    }
}
