/*
 * Shows a scrolling list of event rewards in one of four modes: guild, global, one league, or the
 * rank-1 reward of every league. The Setup methods only pick the mode. The list and title are
 * built in OnFadeOutStarted, so a mode must be chosen before the panel is shown. After the
 * fade-out finishes, the list layout is rebuilt once more.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;

public class LeaderboardsRewardPanel : MenuPanel
{
    public Text Title_Text;

    public GameObject LeaderboardsRewardList_Prefab;
    public GameObject LeaderboardsRewardTitle_Prefab;
    public GameObject LeaguesDescriptionPrefab;

    public RectTransform RewardsList_GO;

    public LegendaryGlobals.LEAGUE League;

    /// <summary>
    /// Each setup method sets exactly one of these. Before any of them runs all are false, and the
    /// panel then only clears the list and keeps its old title.
    /// </summary>
    bool ShowTopRewards;
    bool ShowLeagueRewards;
    bool ShowGuildRewards;
    bool ShowGlobalReward;

    public LeaderboardsRewardsScrollerController Scroller;

    public void Setup(LegendaryGlobals.LEAGUE _league)
    {
        ShowTopRewards = false;
        ShowGuildRewards = false;
        ShowLeagueRewards = true;
        ShowGlobalReward = false;

        // League is read only in league mode; the other setup methods leave it unchanged.
        League = _league;
    }

    public void SetupTopRewardsAllLeagues()
    {
        ShowTopRewards = true;
        ShowGuildRewards = false;
        ShowLeagueRewards = false;
        ShowGlobalReward = false;
    }

    public void SetupTopRewardsGuild ()
    {
        ShowTopRewards = false;
        ShowGuildRewards = true;
        ShowLeagueRewards = false;
        ShowGlobalReward = false;
    }

    public void SetupGlobalRewards()
    {
        ShowTopRewards = false;
        ShowGuildRewards = false;
        ShowLeagueRewards = false;
        ShowGlobalReward = true;
    }

    public override void OnFadeOutFinished()
    {
        base.OnFadeOutFinished();

        // ForceRebuildLayoutImmediate recalculates the list's layout at once rather than waiting
        // for Unity's next layout pass, so the sizes of the rebuilt entries are current.
        LayoutRebuilder.ForceRebuildLayoutImmediate(RewardsList_GO);
    }

    public override void OnFadeOutStarted(MenuPanel panelWeFadeFrom)
    {
        base.OnFadeOutStarted(panelWeFadeFrom);

        // Old entries are destroyed before any branch runs, so entries from one mode are not left
        // in the list of another.
        Utils.DestroyAllChildren(RewardsList_GO.transform);

        if (ShowGuildRewards)
        {
            Title_Text.text = Utils.GetLocalizedText("Term", "Guild") + " " + Utils.GetLocalizedText("PromoName", GameInfoManager.instance.EventInfo.EventNumber.ToString()) + " " + Utils.GetLocalizedText("Term", "Rewards");

            Scroller.RefreshRewardsInScroller(GameInfoManager.instance.LeaderboardEventRewardsDefinitions.GetAllRewardsForType(LegendaryGlobals.LEADERBOARD_TYPE.GUILD));
        }
        else if (ShowGlobalReward)
        {
            Title_Text.text = Utils.GetLocalizedText("Term", "Global") + " " + Utils.GetLocalizedText("Term", "Rewards");

            Scroller.RefreshRewardsInScroller(GameInfoManager.instance.LeaderboardEventRewardsDefinitions.GetAllRewardsForType(LegendaryGlobals.LEADERBOARD_TYPE.GLOBAL));
        }
        else if (ShowLeagueRewards)
        {
            // The title uses the player's event league while the list uses the League field set by
            // Setup, so they can differ when a row from another league opened the panel.
            Title_Text.text = Utils.GetLocalizedText("League", GameInfoManager.instance.EventInfo.League.ToString()).ToUpper() + " " + Utils.GetLocalizedText("PromoName", GameInfoManager.instance.EventInfo.EventNumber.ToString()) + " " + Utils.GetLocalizedText("Term", "Rewards");

            Scroller.RefreshRewardsInScroller(GameInfoManager.instance.LeaderboardEventRewardsDefinitions.GetAllRewardsForLeague(League));
        }
        else if(ShowTopRewards)
        {
            Debug.Log("Ukazuju top rewards");
            Title_Text.text = Utils.GetLocalizedText("Term", "Rewards");

            // Top mode clears the scroller and appends entries one by one, gold first and wooden
            // last, each the reward for rank 1 in that league.
            Scroller.Reset();

            Scroller.AddRewardToScroller(GameInfoManager.instance.LeaderboardEventRewardsDefinitions.GetRewardsForLeagueAndRank(LegendaryGlobals.LEAGUE.GOLD, 1));
            Scroller.AddRewardToScroller(GameInfoManager.instance.LeaderboardEventRewardsDefinitions.GetRewardsForLeagueAndRank(LegendaryGlobals.LEAGUE.SILVER, 1));
            Scroller.AddRewardToScroller(GameInfoManager.instance.LeaderboardEventRewardsDefinitions.GetRewardsForLeagueAndRank(LegendaryGlobals.LEAGUE.BRONZE, 1));
            Scroller.AddRewardToScroller(GameInfoManager.instance.LeaderboardEventRewardsDefinitions.GetRewardsForLeagueAndRank(LegendaryGlobals.LEAGUE.WOODEN, 1));
        }
    }
}
