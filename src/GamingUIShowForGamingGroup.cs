/*
 * Extends the inherited fade by showing the left and right buttons only when LevelManager says the
 * current level is not at that end, both at start and after each fade ends.
 */
using UnityEngine;

public class GamingUIShowForGamingGroup : GamingUIShow
{
    public GameObject LeftButton;
    public GameObject RightButton;

    private void Start()
    {
        LeftButton.SetActive(!LevelManager.Instance.IsLeftMost());
        RightButton.SetActive(!LevelManager.Instance.IsRightMost());
    }

    protected override void OnBeginChange(bool b)
    {

    }

    protected override void OnEndChange(bool b)
    {
        LeftButton.SetActive(!LevelManager.Instance.IsLeftMost());
        RightButton.SetActive(!LevelManager.Instance.IsRightMost());
    }
}
