/*
 * Shows the current event's player leaderboard in a scroller, either the player's division or all
 * players, loading each list at most once per opening through GameSparksManager. ShowPanel clears
 * both lists, and the async callbacks fill them; after that the tab handlers reuse them without
 * another request. The division fetch also ends the panel's manual loading state and records the
 * division's entry count in the local player info.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LeaderboardsPlayersPanel : MenuPanel
{
    public Text EventNameTitle_Text;
    public Text League_Text;

    public GameObject LeaderboardsPlayersEntry_Prefab;
    public GameObject LeaderboardsPlayerRewardEntry_Prefab;

    public GameObject LeaderboardsList_GO;

    /// <summary>
    /// Null means not yet loaded. A failed request keeps it null, so the next click on that tab
    /// requests again.
    /// </summary>
    public List<LeaderboardsPlayerInfo> LeaderboardDivision;
    public List<LeaderboardsPlayerInfo> LeaderboardGlobalPlayers;

    public LeaderboardsPlayersScrollerController Scroller;

    public override void ShowPanel(MenuPanel lastPanel)
    {
        // The loading state is ended by LoadingDone in OnDivisionPlayersLeaderboard, which runs
        // whether or not the request succeeds. With no request the panel shows at once.
        ManualLoading = true;

        LeaderboardGlobalPlayers = null;
        LeaderboardDivision = null;

        // Lists are fetched only while the event is in progress or over.
        if (GameInfoManager.instance.EventInfo.EventState == EventInfo.EVENT_STATE.EVENT_IN_PROGRESS || GameInfoManager.instance.EventInfo.EventState == EventInfo.EVENT_STATE.EVENT_IS_OVER)
        {
            ShowDivisionPlayersClicked();
        }
        else
        {
            ManualLoading = false;
        }

        base.ShowPanel(lastPanel);
    }

    public void ShowDivisionPlayersClicked()
    {
        EventNameTitle_Text.text = Utils.GetLocalizedText("PromoName", GameInfoManager.instance.EventInfo.EventNumber.ToString());
        League_Text.text = Utils.GetLocalizedText("League", GameInfoManager.instance.EventInfo.League.ToString()).ToUpper() + " " + Utils.ToRoman(GameInfoManager.instance.EventInfo.Division);

        if(LeaderboardDivision == null)
        {
            GameSparksManager.instance.LoadPlayersEventLeaderboards((string)GameInfoManager.instance.EventInfo.PlayerDivisionLeaderboardShortCode, OnDivisionPlayersLeaderboard);
        }
        else
        {
            // The division list goes to the scroller with true and the all-players list with
            // false, both on first load and from the cache.
            Scroller.RefreshEntriesInScroller(LeaderboardDivision, true);

            // PlayersMaxInLeaderboards follows the number of entries in the division list and is
            // set on both the cached and the fetched path.
            GameInfoManager.instance.PlayerInfo.PlayerInfoLocal.PlayersMaxInLeaderboards = LeaderboardDivision.Count;
        }
    }

    public void ShowAllPlayersClicked()
    {
        EventNameTitle_Text.text = Utils.GetLocalizedText("", "Quest_Button_TopPlayers") + " - " + Utils.GetLocalizedText("PromoName", GameInfoManager.instance.EventInfo.EventNumber.ToString());
        League_Text.text = Utils.GetLocalizedText("League", GameInfoManager.instance.EventInfo.League.ToString()).ToUpper() + " " +  Utils.ToRoman(GameInfoManager.instance.EventInfo.Division);

        if(LeaderboardGlobalPlayers == null)
        {
            GameSparksManager.instance.LoadPlayersEventLeaderboards((string)GameInfoManager.instance.EventInfo.AllPlayerLeaderboardShortCode, OnGlobalPlayersLeaderboard);
        }
        else
        {
            Scroller.RefreshEntriesInScroller(LeaderboardGlobalPlayers, false);
        }
    }

    void OnDivisionPlayersLeaderboard(bool success, List<LeaderboardsPlayerInfo> _playersLeaderboard)
    {
        if(success)
        {
            LeaderboardDivision = _playersLeaderboard;

            Scroller.RefreshEntriesInScroller(LeaderboardDivision, true);

            GameInfoManager.instance.PlayerInfo.PlayerInfoLocal.PlayersMaxInLeaderboards = LeaderboardDivision.Count;
        }
        LoadingDone();
    }

    void OnGlobalPlayersLeaderboard(bool success, List<LeaderboardsPlayerInfo> _playersLeaderboard)
    {
        // Unlike the division callback, this one does not call LoadingDone, and on failure it
        // leaves the scroller as it was.
        if (success)
        {
            LeaderboardGlobalPlayers = _playersLeaderboard;

            Scroller.RefreshEntriesInScroller(LeaderboardGlobalPlayers, false);
        }
    }

    public void ShowLeaguesClicked()
    {
        // The rewards panel fills its list when shown, so the mode is set first.
        QuestsMenuManager.instance.LeaderboardsRewardPanel.SetupTopRewardsAllLeagues();
        QuestsMenuManager.instance.LeaderboardsRewardPanel.ShowPanel();
    }

    public void HelpButton_Clicked()
    {
        AssetManager.instance.SpawnPromptWindow(null, Utils.GetLocalizedText("Term", "LeaguesDescription"));
    }
}
