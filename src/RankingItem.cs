/*
 * Fills the player's name, level and rank labels once at Start, and only when Ranking.Instance
 * exists; otherwise the labels keep their prefab text.
 */
using UnityEngine;

public class RankingItem : MonoBehaviour
{
    public GameObject profile;
    public UILabel LevelLabel;
    public UILabel nameLabel;
    public UILabel rankLabel;
    // Use this for initialization
    public void Start()
    {
        if (Ranking.Instance != null)
        {
            nameLabel.text = ServerData.generalInstance.name;
            LevelLabel.text = Localization.Format("lb-Lv", ServerData.generalInstance.level);
            rankLabel.text = Localization.Format("lb-Rank", Ranking.Instance.rank);
        }
    }

    // Update is called once per frame
    public void Update()
    {

    }
}
