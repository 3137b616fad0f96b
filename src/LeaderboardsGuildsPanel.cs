/*
 * Runs the guild event leaderboards panel, switching one shared list container between a guild
 * ranking and a solo player ranking. The first time after the panel opens, each toggle handler
 * loads its board from GameSparksManager; later it reuses the stored list. The load callbacks
 * store the result and rebuild the container. ShowPanel resets both loaded flags and, while an
 * event is running or over, opens on the guild board.
 */
using System.Collections.Generic;
using GameSparks.Api.Messages;
using I2.Loc;
using LegendaryGlobals;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardsGuildsPanel : MenuPanel
{
    public Text League_Text;

    public GameObject LeaderboardsRewardTitleEntry_Prefab;
    public GameObject LeaderboardsGuildsEntry_Prefab;
    public GameObject LeaderboardsPlayersSoloEntry_Prefab;

    public GameObject LeaderboardsList_GO;

    public Toggle MyGuild_Toggle;
    public Toggle TopGuilds_Toggle;

    /// <summary>
    /// IsUpdated_MyGuild guards the solo player board and IsUpdated_TopGuilds guards the guild
    /// board. Each is set before its request is sent, so later clicks reuse the stored list instead
    /// of sending another request.
    /// </summary>
    public bool IsUpdated_MyGuild = false;
    public bool IsUpdated_TopGuilds = false;

    public List<LeaderboardsGuildInfo> Leaderboard_Guild = new List<LeaderboardsGuildInfo>();
    public List<LeaderboardsPlayerInfo> Leaderboard_Solo = new List<LeaderboardsPlayerInfo>();

    public void RefreshLeaderboardsListGuilds()
    {
        // Both refresh methods empty the same container first, so whichever board was refreshed
        // last replaces the other.
        Utils.DestroyAllChildren(LeaderboardsList_GO.transform);

        foreach (var info in Leaderboard_Guild)
        {
            var eventRewardDef = GameInfoManager.instance.LeaderboardEventRewardsDefinitions.GetRewardsForTypeAndRank(LEADERBOARD_TYPE.GUILD, info.Rank);
            // A bracket title row goes in front of the guild whose rank equals the bracket's
            // RankMin. For a 6-10 bracket the title appears above rank 6 only. If no guild holds
            // rank 6, that bracket gets no title.
            if (eventRewardDef.RankMin == info.Rank)
            {
                var title = Utils.CreateGameObject<LeaderboardPlayerRewardEntryUI>(LeaderboardsRewardTitleEntry_Prefab, LeaderboardsList_GO.transform);
                title.Setup(eventRewardDef);
            }

            var entryUI = Utils.CreateGameObject<LeaderboardsGuildEntryUI>(LeaderboardsGuildsEntry_Prefab, LeaderboardsList_GO.transform);
            // The trophy sprite is set before Info, which fills in the rest of the row. Both
            // boards use the guild-points portrait.
            entryUI.SetTrophyImage(AssetManager.instance.GameItemsManager.GetGameItem(ITEM_ID.GUILD_POINTS).Portrait);
            entryUI.Info = info;
        }
    }

    public void RefreshLeaderboardsListSolo()
    {
        Utils.DestroyAllChildren(LeaderboardsList_GO.transform);

        foreach (var info in Leaderboard_Solo)
        {
            var entryUI = Utils.CreateGameObject<LeaderboardsPlayersEntryUI>(LeaderboardsPlayersSoloEntry_Prefab, LeaderboardsList_GO.transform);
            entryUI.SetTrophyImage(AssetManager.instance.GameItemsManager.GetGameItem(ITEM_ID.GUILD_POINTS).Portrait);
            entryUI.Info = info;
        }
    }

    public override void ShowPanel(MenuPanel lastPanel)
    {
        // Players outside a guild cannot pick the my-guild toggle.
        MyGuild_Toggle.interactable = GameInfoManager.instance.PlayerInfo.IsInGuild;

        IsUpdated_TopGuilds = false;
        IsUpdated_MyGuild = false;

        if (GameInfoManager.instance.EventInfo.EventState == EventInfo.EVENT_STATE.EVENT_IN_PROGRESS || GameInfoManager.instance.EventInfo.EventState == EventInfo.EVENT_STATE.EVENT_IS_OVER)
        {
            // Loads the guild board directly. Outside these event states the container keeps
            // whatever it held before.
            GuildLeaderboards_Clicked(true);
        }

        base.ShowPanel(lastPanel);

    }

    void OnLoadGuildsLeaderboard(bool success, List<LeaderboardsGuildInfo> _guildsLeaderboard)
    {
        // On failure, the stored list and the container are left unchanged.
        if (success)
        {
            Leaderboard_Guild = _guildsLeaderboard;
            RefreshLeaderboardsListGuilds();
        }

    }

    void OnLoadPlayersLeaderboard(bool success, List<LeaderboardsPlayerInfo> _playersLeaderboard)
    {
        if (success)
        {
            Leaderboard_Solo = _playersLeaderboard;
            RefreshLeaderboardsListSolo();
        }

    }

    public  void GuildSoloLeaderboards_Clicked(bool _toggle)
    {
        if (_toggle)
        {
            // The header joins the top-guilds label, the PromoName term looked up by the event
            // number, and the top-players label.
            League_Text.text = Utils.GetLocalizedText(string.Empty, "Quest_Button_TopGuilds") + " - " + Utils.GetLocalizedText("PromoName", GameInfoManager.instance.EventInfo.EventNumber.ToString()) + " - " + Utils.GetLocalizedText(string.Empty, "Quest_Button_TopPlayers");
            if (!IsUpdated_MyGuild)
            {
                IsUpdated_MyGuild = true;
                GameSparksManager.instance.LoadGuildSoloEventLeaderboards(GameInfoManager.instance.EventInfo.GuildSoloLeaderboardShortCode, OnLoadPlayersLeaderboard);
            }
            else
            {
                OnLoadPlayersLeaderboard(true, Leaderboard_Solo);
            }
        }
    }

    public  void GuildLeaderboards_Clicked(bool _toggle)
    {
        if (_toggle)
        {
            League_Text.text = Utils.GetLocalizedText(string.Empty, "Quest_Button_TopGuilds") + " - " + Utils.GetLocalizedText("PromoName", GameInfoManager.instance.EventInfo.EventNumber.ToString());
            if (!IsUpdated_TopGuilds)
            {
                IsUpdated_TopGuilds = true;
                GameSparksManager.instance.LoadGuildEventLeaderboards(GameInfoManager.instance.EventInfo.GuildLeaderboardShortCode, OnLoadGuildsLeaderboard);
            }
            else
            {
                OnLoadGuildsLeaderboard(true, Leaderboard_Guild);
            }
        }
    }



}
