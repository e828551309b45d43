/*
 * Shows reward video 1, and if the plugin reports it cannot, pops a localized not-loaded message
 * with an empty result handler.
 */
using belranex.UI;
using UnityEngine;
using UnityEngine.UI;

public class VideoButton : MonoBehaviour
{

    public void OnShowVideo()
    {
        if (!PluginController.Instance.ShowRewardVideo(1)) {
          UIPopup.ShowMessage(Localization.Get("msg-Video-Not-Loaded"), (UIPopupResult popupResult) => {
            });
        }

    }

}
