/*
 * Shows one cup row. It draws an icon and up to four lit level marks for a level from 0 to 4, and
 * shows the current and next damage bonus, both derived from GameManager.CupPreDemage. Localized
 * progress and help text are chosen by the suffix of the title. The help panel is visible only
 * between OnInfoBegin and OnInfoEnd.
 */
using UnityEngine;

public class CupViewItem : MonoBehaviour {
    public UISprite Icon;
    public UILabel Title;
    public UILabel Demage;
    public UILabel NextDemage;
    public UILabel Progress;
    public GameObject L1;
    public GameObject L2;
    public GameObject L3;
    public GameObject L4;
    public GameObject BG;

    public GameObject HelpInfo;
    public UILabel InfoLabel;
    public void SetValue(int level, string title, int index)
    {
        HelpInfo.SetActive(false);
        // The title must contain an underscore. The part before it is shown, and the part after it
        // picks the localization keys; for example "Hunter_kill" shows "Hunter" and uses keys
        // ending in "-kill".
        string[] titles = title.Split('_');
        Icon.spriteName = "jiangbei1_" + level;
        Title.text = titles[0];
        // With CupPreDemage 5 and level 2 this reads "+10%", and the next-level text uses 15.
        Demage.text = "+" + level * GameManager.CupPreDemage+"%";
        NextDemage.text = string.Format(Localization.Get("lb-cup-next"),(level+1) * GameManager.CupPreDemage);
        Progress.text = string.Format(Localization.Get("cup-item-process-"+titles[1]), level, 4f * GameManager.CupPreDemage);
        InfoLabel.text =  string.Format( Localization.Get("cup-item-desc-"+titles[1]));
        L1.SetActive(level > 0);
        L2.SetActive(level > 1);
        L3.SetActive(level > 2);
        L4.SetActive(level > 3);
        // Level 4 is the top level, so no next-level text is shown.
        NextDemage.gameObject.SetActive(level < 4);
        // Only even rows show the background, which gives alternating stripes.
        BG.SetActive(index % 2 == 0);
    }

    public void OnInfoBegin()
    {
        HelpInfo.SetActive(true);
    }

    public void OnInfoEnd()
    {
        HelpInfo.SetActive(false);
    }

}
