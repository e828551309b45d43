/*
 * Button handler that forwards a click to the plugin controller's more-games display.
 */
using UnityEngine;

public class MoreGamesButton : MonoBehaviour {

    public void OnShowMoreGames()
    {        
        PluginController.Instance.ShowMoreGames();
    }
}
