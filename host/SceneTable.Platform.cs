// Area 5's part of the UI pages: the main page's video and more-games buttons; on the settings page
// the quality toggles, the volume slider and the Google Play leaderboard button; the PVP leaderboard's
// tier toggles, its scroll view with the three row templates and the "LeaderboardRankList" pool; the
// model frame of the player details.
using System.Linq;
using UnityEngine;

namespace Host
{
    public static partial class SceneTable
    {
        /// <summary>
        /// Only the four page names in the switch are handled; any other name matches no case and
        /// leaves go unchanged.
        /// </summary>
        static partial void Area5Page(string page, GameObject go)
        {
            switch (page)
            {
                case "MainPage":
                    Make("VideoButton", go.transform, "VideoButton");
                    Make("MoreGamesButton", go.transform, "MoreGamesButton");
                    break;
                case "SettingViewPage":
                    var view = go.GetComponent("SettingViewPage");
                    Wire(view, "googleplayBtn", Make("GooglePlayBtn", go.transform, "LeaderboardButton"));
                    // Concatenating an enum uses its name, so the children are QualityFast,
                    // QualityGood and QualityFantastic, and each QualityToggle is wired with its
                    // own DeviceQuality under "quality".
                    foreach (var q in new[] { DeviceQuality.Fast, DeviceQuality.Good, DeviceQuality.Fantastic })
                        Wire(Make("Quality" + q, go.transform, "UIToggle", "QualityToggle").GetComponent<QualityToggle>(), "quality", q);
                    var volume = Make("Volume", go.transform, "UISlider");
                    // Thumb is a child of Volume and Value a child of Thumb. The thumb must exist
                    // before the slider's thumb reference is set from it, and both happen before
                    // AudioSlider is added.
                    var thumb = Make("Thumb", volume.transform);
                    Make("Value", thumb.transform, "UILabel");
                    volume.GetComponent<UISlider>().thumb = thumb.transform;
                    Script(volume, "AudioSlider");
                    break;
                case "LeaderboardPopPage":
                    var board = go.GetComponent<LeaderboardPopPage>();
                    // The array order fixes uiToggles, so index 0 is Bronze and index 4 is
                    // Diamond; every toggle reports changes to the same board.OnToggle handler.
                    var toggles = new[] { "Bronze", "Silver", "Gold", "Platina", "Diamond" }
                        .Select(n => Make(n, go.transform, "UIToggle").GetComponent<UIToggle>()).ToArray();
                    foreach (var t in toggles) t.onChange.Add(new EventDelegate(board.OnToggle));
                    board.uiToggles = toggles;
                    // RankView must be assigned before RankGrid is made, because the grid is
                    // parented to its transform, and the row templates are in turn parented to the
                    // grid.
                    board.rankView = Make("RankView", go.transform, "UIScrollView").GetComponent<UIScrollView>();
                    board.rankGrid = Make("RankGrid", board.rankView.transform, "UIGrid").GetComponent<UIGrid>();
                    // The list keeps the order RowOdd, RowEven, RowMine, so rowTemplate[2] is
                    // RowMine. Each row gets Rank, Name and Score labels and a Portrait sprite,
                    // all wired into its LeaderboardRowController.
                    board.rowTemplate = new[] { "RowOdd", "RowEven", "RowMine" }.Select(n =>
                    {
                        var row = Make(n, board.rankGrid.transform);
                        var c = Script(row, "LeaderboardRowController");
                        foreach (var f in new[] { "Rank", "Name", "Score" }) Wire(c, f, Make(f, row.transform, "UILabel").GetComponent<UILabel>());
                        Wire(c, "Portrait", Make("Portrait", row.transform, "UISprite").GetComponent<UISprite>());
                        return row.transform;
                    }).ToList();
                    // The pool is made under the page's parent, not under the page itself, so it
                    // sits beside the leaderboard page.
                    Make("LeaderboardRankListPool", go.transform.parent, "PathologicalGames.SpawnPool");
                    break;
                case "LeaderboardDetailInfo":
                    // Model is a child of the detail page; what Script returns after adding
                    // PVPModelController to it is what gets wired into the page's Model field.
                    Wire(go.GetComponent("LeaderboardDetailInfo"), "Model", Script(Make("Model", go.transform), "PVPModelController"));
                    break;
            }
        }
    }
}
