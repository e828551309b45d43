/*
 * Keeps a combo count that lapses ten seconds after its last increase, records new highs in
 * DataCollector and passes them to mission checks. The Combo setter is the single entry point. Any
 * change redraws the counter and may play a clip, and only increases restart the countdown that
 * Update runs down before it sets Combo back to zero. Awake claims the static Instance, hides the
 * four graphics, caches their DOTweenAnimation components and zeroes the per-level best before any
 * combo is counted.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ComboManager : MonoBehaviour {
    /// <summary>
    /// Seconds a combo survives without an increase, counted down with TimeManager.DeltaTime rather
    /// than Unity's frame time.
    /// </summary>
    protected const float COMBO_DURATION = 10f;

    public Image ComboImage;
    public Text ComboText;
    public Text ComboTipText;
    public Image ComboTipImage;

    public List<AudioClip> AudioList = new List<AudioClip>();

    protected int m_Combo;
    /// <summary>
    /// Countdown that is positive only while a combo is live; Update resets Combo when it reaches
    /// zero or below.
    /// </summary>
    protected float m_Combo_Reset_Duration;

    private DOTweenAnimation _imageTweener;
    private DOTweenAnimation _textTweener;
    private DOTweenAnimation _textTipTweener;
    private DOTweenAnimation _imageTipTweener;

    public static ComboManager Instance { get; set; }

    public int Combo {
        get {
            return m_Combo;
        }
        set {
            if (m_Combo != value) {
                // Only increases refresh the timer, so a decrease such as Update's reset to zero
                // leaves it at or below zero and the countdown stays stopped.
                if (m_Combo < value) {
                    m_Combo_Reset_Duration = COMBO_DURATION;
                }
                m_Combo = value;
                // Both records are checked separately; if HighestCombo is 12 and the combo reaches
                // 13, it is replaced and the mission is checked with 13.
                if (m_Combo > DataCollector.Query(DataType.HighestCombo).Value) {
                    DataCollector.Collect(DataType.HighestCombo, m_Combo, DataOperate.Replace);
                    MissionTipManager.Instance.CheckLevelMission(MissionType.HighestCombo, m_Combo);
                }
                if (m_Combo > DataCollector.Query(DataType.LevelBestCombo).Value) {
                    DataCollector.Collect(DataType.LevelBestCombo, m_Combo, DataOperate.Replace);
                    MissionTipManager.Instance.CheckLevelMission(MissionType.LevelBestCombo, m_Combo);
                }
                // These also run on the reset to zero, where OnComboValueChange does nothing and
                // PlayComboAudio's lower bound skips playback.
                OnComboValueChange();
                PlayComboAudio(m_Combo);
            }
        }
    }

    protected void Awake() {
        if (Instance == null) {
            Instance = this;
        } else {
            Destroy(gameObject);
        }
        ComboImage.canvasRenderer.SetAlpha(0);
        ComboText.canvasRenderer.SetAlpha(0);
        ComboTipText.canvasRenderer.SetAlpha(0);
        ComboTipImage.canvasRenderer.SetAlpha(0);
        _imageTweener = ComboImage.GetComponent<DOTweenAnimation>();
        _textTweener = ComboText.GetComponent<DOTweenAnimation>();
        _textTipTweener = ComboTipText.GetComponent<DOTweenAnimation>();
        _imageTipTweener = ComboTipImage.GetComponent<DOTweenAnimation>();
        // Zeroing the per-level record here means LevelBestCombo comparisons in the Combo setter
        // start from zero for this scene.
        DataCollector.Collect(DataType.LevelBestCombo, 0, DataOperate.Replace);
    }

    protected void Update() {
        // The guard confines the countdown to a live combo, so the reset to zero fires once per
        // lapse.
        if (m_Combo_Reset_Duration > 0f) {
            m_Combo_Reset_Duration -= TimeManager.DeltaTime();
            if (m_Combo_Reset_Duration <= 0f) {
                Combo = 0;
            }
        }
    }

    private void OnComboValueChange() {
        if (m_Combo > 0) {
            // Tips appear only when the count lands exactly on one of these values.
            if (m_Combo == 5 || m_Combo == 10 || m_Combo == 20 || m_Combo == 30 || m_Combo == 50 || m_Combo == 70 || m_Combo == 100) {
                ShowComboTip(m_Combo);
            }
            ComboImage.canvasRenderer.SetAlpha(1f);
            ComboText.canvasRenderer.SetAlpha(1f);
            // Rewinding with DORestart before DOPlayById replays the animations from the start on
            // every increment.
            _imageTweener.DORestart();
            _textTweener.DORestart();
            _imageTweener.DOPlayById("ComboImage");
            _textTweener.DOPlayById("ComboText");
            ComboText.text = m_Combo.ToString();
            // Killing any running scale tween and resetting scale to 1 keeps rapid increments from
            // compounding; each pulse grows 1 to 1.5 over 0.3 seconds, and SetUpdate(true) runs it
            // on unscaled time.
            ComboText.transform.DOKill();
            ComboText.transform.localScale = Vector3.one;
            ComboText.transform.DOScale(1.5f, 0.3f).SetUpdate(true).SetAutoKill().SetEase(Ease.Linear).SetLoops(1).Play();
        }
    }

    private void PlayComboAudio(int combo) {
        // The clip index is combo / 10 - 1, so combos 10 to 19 all use clip 0 and 25 uses clip 1;
        // with three clips, 40 gives 4, which exceeds the count, and nothing plays.
        if (AudioList.Count > 0 && combo >= 10 && combo / 10 <= AudioList.Count) {
            AudioController.Instance.PlayAudioEffect(AudioList[combo / 10 - 1]);
        }
    }

    public void ShowComboTip(int combo) {
        // Only milestone 5 shows the image and sets no text; the other milestones hide the image
        // and change the tip text.
        ComboTipImage.canvasRenderer.SetAlpha(combo == 5 ? 1 : 0);
        _textTipTweener.DORestart();
        _textTipTweener.DOPlayById("ComboTip");
        _imageTipTweener.DORestart();
        _imageTipTweener.DOPlayById("ComboTip");
        switch (combo) {
            case 5:
                ComboTipImage.sprite = UGUIVariableSprites.Get(Localization.Get("sp-Killing-Spree"));
                // Resizes the image to the pixel size of the newly fetched sprite.
                ComboTipImage.SetNativeSize();
                break;
            case 10:
                ComboTipText.text = Localization.Get("msg-Mega-Kill");
                break;
            case 20:
                ComboTipText.text = Localization.Get("msg-Unstoppable");
                break;
            case 30:
                ComboTipText.text = Localization.Get("msg-Wicked-Sick");
                break;
            case 50:
                ComboTipText.text = Localization.Get("msg-Monster-Kill");
                break;
            case 70:
                ComboTipText.text = Localization.Get("msg-Godlike");
                break;
            case 100:
                ComboTipText.text = Localization.Get("msg-Holy-Shit");
                break;
        }
    }
}
