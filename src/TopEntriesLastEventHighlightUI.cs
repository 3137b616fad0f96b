/*
 * Shows the top three players and guilds of the last event under a localized results title. The
 * lists are cached on GameInfoManager. Start asks the server only when either cached list is
 * empty; the callback stores both lists and then runs Setup. Otherwise Setup runs straight from
 * the cache. Slots with no entry show "Unknown".
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class TopEntriesLastEventHighlightUI : MonoBehaviour {

    public Text TopPlayer_1;
    public Text TopPlayer_2;
    public Text TopPlayer_3;
    public Text TopGuild_1;
    public Text TopGuild_2;
    public Text TopGuild_3;
    public Text Title_text;

    void Start () {
        // If either list is empty, both are fetched again, so an event with an empty leaderboard
        // asks the server each time this starts.
        if(GameInfoManager.instance.TopGuildsLastEventHighlight.Count == 0 || GameInfoManager.instance.TopPlayersLastEventHighlight.Count == 0)
        {
            GameSparksManager.instance.GetLastTopLeaderboardEntriesLastEvent(OnGetLastTopLeaderboardEntriesLastEvent);
            Debug.Log("AAAA");
        }
        else
        {
            Setup();
            Debug.Log("BBB");
        }
    }

    /// <summary>
    /// Replaces both cached lists with the server result so later instances can skip the request.
    /// </summary>
    private void OnGetLastTopLeaderboardEntriesLastEvent(List<string> topPlayers, List<string> topGuilds)
    {
        GameInfoManager.instance.TopGuildsLastEventHighlight = topGuilds;
        GameInfoManager.instance.TopPlayersLastEventHighlight = topPlayers;

        Setup();
    }

    public void Setup()
    {
        // With no event info the title text is left unchanged.
        if (GameInfoManager.instance.EventInfo != null)
        {
            // While an event is running, the results belong to the previous event number;
            // otherwise the current EventNumber is the finished event. The title is the localized
            // "PromoName" for that number plus the localized "Results".
            if (GameInfoManager.instance.EventInfo.EventState == EventInfo.EVENT_STATE.EVENT_IN_PROGRESS)
            {
                Title_text.text = Utils.GetLocalizedText("PromoName", GameInfoManager.instance.EventInfo.EventNumber_LastEvent.ToString()) + " " + Utils.GetLocalizedText("Term", "Results");
            }
            else
            {
                Title_text.text = Utils.GetLocalizedText("PromoName", GameInfoManager.instance.EventInfo.EventNumber.ToString()) + " " + Utils.GetLocalizedText("Term", "Results");
            }
        }

        List<string> topPlayers = GameInfoManager.instance.TopPlayersLastEventHighlight;
        List<string> topGuilds = GameInfoManager.instance.TopGuildsLastEventHighlight;

        // Each slot is filled by index when the list is long enough. Example: a list of two
        // players fills slots 1 and 2 and puts "Unknown" in slot 3.
        if(topPlayers.Count > 0)
        {
            TopPlayer_1.text = topPlayers[0];
        }
        else TopPlayer_1.text = "Unknown";

        if (topPlayers.Count > 1)
        {
            TopPlayer_2.text = topPlayers[1];
        }
        else TopPlayer_2.text = "Unknown";

        if (topPlayers.Count > 2)
        {
            TopPlayer_3.text = topPlayers[2];
        }
        else TopPlayer_3.text = "Unknown";



        // Guild slots follow the same rule as the player slots.
        if (topGuilds.Count > 0)
        {
            TopGuild_1.text = topGuilds[0];
        }
        else TopGuild_1.text = "Unknown";

        if (topGuilds.Count > 1)
        {
            TopGuild_2.text = topGuilds[1];
        }
        else TopGuild_2.text = "Unknown";

        if (topGuilds.Count > 2)
        {
            TopGuild_3.text = topGuilds[2];
        }
        else TopGuild_3.text = "Unknown";
    }
}
