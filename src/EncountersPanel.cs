/*
 * Lists the player's active encounters during an event and shows their solo and guild leaderboard
 * positions. On the first show it asks GameSparks for both ranks, and the callbacks store them on
 * PlayerInfoLocal before redrawing the labels. While an event is in progress, ShowPanel loads
 * encounters if none are cached and starts a repeating timer that requests new ones while the list
 * is not full. RefreshEncountersUI reconciles EncounterUIList with GameInfoManager's
 * EncountersInfo. It destroys rows for vanished encounters, relinks rows by Id and creates missing
 * rows. A searching placeholder is kept in the list while more encounters can still arrive.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using I2.Loc;

public class EncountersPanel : MenuPanel
{

    #region setup 
    public GameObject WaitForNextEvent_GO;
    public GameObject PromoBanner_GO;
    public GameObject EncountersDivider_GO;
    public GameObject SearchingPrefab;
    [HideInInspector]
    public GameObject Search_GO;
    public GameObject EncounterEntry_Prefab;
    public GameObject EncountersList_GO;


    public RectTransform ContentToRebuild;

    [HideInInspector]
    public List<EncounterBaseInfoUI> EncounterUIList = new List<EncounterBaseInfoUI>();
    [HideInInspector]
    public Text LeaderboardSoloPosition_Text;
    [HideInInspector]
    public Text LeaderboardGuildPosition_Text;
    // refreshin u lig 
    [HideInInspector]
    public Image SoloLeague_Image;

    /// <summary>
    /// Once set, this stops ShowPanel from re-requesting leaderboard positions and the league image
    /// on later shows.
    /// </summary>
    public bool Initialized = false;
    #endregion

    #region public outside referenring function


    /// <summary>
    /// A y below -0.1 means the list was pulled past its bottom edge, and the last entry, if
    /// any, plays its end-of-scroll animation.
    /// </summary>
    public void ScrollRectCallBack(Vector2 value)
    {
        if (value.y < -0.1f && EncounterUIList.Count > 0)
        {
            EncounterUIList[EncounterUIList.Count - 1].EndOfScrollAnim.DORestart();
        }
    }







    #endregion



    public override void OnFadeInStarted()
    {
        // CancelInvoke stops every pending Invoke on this component, including the repeating
        // GetNewEncounters timer started in ShowPanel.
        CancelInvoke();
        base.OnFadeInStarted();
    }


    public override void OnFadeOutFinished()
    {
        base.OnFadeOutFinished();


        Debug.Log("Rebuilduju layout");
        // This recomputes the layout of ContentToRebuild immediately instead of waiting for the
        // next canvas update.
        LayoutRebuilder.ForceRebuildLayoutImmediate(ContentToRebuild);
    }




    #region refreshing labels on buttons top of the screen 


    public void RefreshDisplayedRanksOnButtons()
    {

        // Each value stays "-" while its stored number is the -1 sentinel. For example, rank 12
        // with an unknown maximum shows "12/-".
        string indRank = "-";
        string indMax = "-";
        string guildRank = "-";
        string guildMax = "-";

        if (GameInfoManager.instance.PlayerInfo.PlayerInfoLocal.PlayerRankInLeaderboards != -1)
        {
            indRank = GameInfoManager.instance.PlayerInfo.PlayerInfoLocal.PlayerRankInLeaderboards.ToString();
        }

        if (GameInfoManager.instance.PlayerInfo.PlayerInfoLocal.PlayersMaxInLeaderboards != -1)
        {
            indMax = GameInfoManager.instance.PlayerInfo.PlayerInfoLocal.PlayersMaxInLeaderboards.ToString();
        }


        if (GameInfoManager.instance.PlayerInfo.PlayerInfoLocal.GuildRankInLeaderboard != -1)
        {
            guildRank = GameInfoManager.instance.PlayerInfo.PlayerInfoLocal.GuildRankInLeaderboard.ToString();
        }

        if (GameInfoManager.instance.PlayerInfo.PlayerInfoLocal.GuildsMaxInLeaderboard != -1)
        {
            guildMax = GameInfoManager.instance.PlayerInfo.PlayerInfoLocal.GuildsMaxInLeaderboard.ToString();
        }

        LeaderboardSoloPosition_Text.text = indRank + "/" + indMax;
        LeaderboardGuildPosition_Text.text = guildRank + "/" + guildMax;

    }


    #endregion


    #region showing parent after back from child 



    public override void ShowPanel(MenuPanel lastPanel)
    {

        // Outside an event in progress, the wait notice is shown and the promo banner and divider
        // are hidden; during an event it is the reverse.
        WaitForNextEvent_GO.SetActive(GameInfoManager.instance.EventInfo.EventState != EventInfo.EVENT_STATE.EVENT_IN_PROGRESS);
        PromoBanner_GO.SetActive(GameInfoManager.instance.EventInfo.EventState == EventInfo.EVENT_STATE.EVENT_IN_PROGRESS);
        EncountersDivider_GO.SetActive(GameInfoManager.instance.EventInfo.EventState == EventInfo.EVENT_STATE.EVENT_IN_PROGRESS);

        if (!Initialized)
        {
            SoloLeague_Image.sprite = AssetManager.instance.ImageManager.GetLeague(GameInfoManager.instance.PlayerInfo.League);

            GameSparksManager.instance.GetMyPositionInLeaderboards(OnGetMyPositionInLeaderboards);

            if (GameInfoManager.instance.PlayerInfo.IsInGuild)
            {
                GameSparksManager.instance.GetGuildPositionInLeaderboards(GameInfoManager.instance.PlayerInfo.GuildInfo.GuildID, OnGetGuildPositionInLeaderboards);
            }
            else
            {
                // prazdny guild 
                LeaderboardGuildPosition_Text.text = "-/-";
            }
        }

        if (GameInfoManager.instance.EventInfo.EventState == EventInfo.EVENT_STATE.EVENT_IN_PROGRESS)
        {
            // ManualLoading is set before base.ShowPanel runs. RefreshEncountersUI ends it by
            // calling LoadingDone.
            ManualLoading = true;

            if (GameInfoManager.instance.EncountersInfo == null)
            {
                // Encounters are fetched only when nothing is cached. OnGetMyEncounters stores the
                // result and redraws.
                GameSparksManager.instance.GetMyEncounters(OnGetMyEncounters);
            }

            CancelInvoke(); // pokud je refreshovano, objevil se novy sken, tak raid nespawnuju, aby pak nebyly 2 a vice rychle po sobe 

            // The method is invoked by name, so renaming GetNewEncounters breaks the timer
            // silently. The int Random.Range excludes its upper bound, so the first delay and the
            // repeat rate are each picked once per show from 13 to 19 seconds.
            InvokeRepeating("GetNewEncounters", Random.Range(13, 20), Random.Range(13, 20));
        }
        else
        {
            ManualLoading = false;
        }

        base.ShowPanel(lastPanel);


        if (!Initialized)
        {


            Initialized = true;
        }


        RefreshDisplayedRanksOnButtons();


        // RefreshEncountersUI iterates EncountersInfo, so it runs here only when a list is cached.
        // Otherwise OnGetMyEncounters triggers it later.
        if (GameInfoManager.instance.EncountersInfo != null)
        {
            RefreshEncountersUI();
        }

    }



    private void SpawSearchingGO()
    {

        if (Search_GO == null)
        {
            // Unity's null check is also true once the placeholder has been destroyed, so a new
            // one is created whenever the list is not full.
            Search_GO = Utils.CreateGameObject(SearchingPrefab, ContentToRebuild.transform, false, true);
        }

    }

    private void OnGetMyPositionInLeaderboards(int rank)
    {
        GameInfoManager.instance.PlayerInfo.PlayerInfoLocal.PlayerRankInLeaderboards = rank;


        // The maximum is the division size for the player's league. Any league beyond these four
        // gets 0, so the label shows, for example, "3/0" rather than "-".
        if (GameInfoManager.instance.PlayerInfo.League == LegendaryGlobals.LEAGUE.WOODEN)
        {
            GameInfoManager.instance.PlayerInfo.PlayerInfoLocal.PlayersMaxInLeaderboards = GameInfoManager.instance.ServerDefinitions.DivisionSize_WOODEN;
        }
        else if (GameInfoManager.instance.PlayerInfo.League == LegendaryGlobals.LEAGUE.BRONZE)
        {
            GameInfoManager.instance.PlayerInfo.PlayerInfoLocal.PlayersMaxInLeaderboards = GameInfoManager.instance.ServerDefinitions.DivisionSize_BRONZE;
        }
        else if (GameInfoManager.instance.PlayerInfo.League == LegendaryGlobals.LEAGUE.SILVER)
        {
            GameInfoManager.instance.PlayerInfo.PlayerInfoLocal.PlayersMaxInLeaderboards = GameInfoManager.instance.ServerDefinitions.DivisionSize_SILVER;
        }
        else if (GameInfoManager.instance.PlayerInfo.League == LegendaryGlobals.LEAGUE.GOLD)
        {
            GameInfoManager.instance.PlayerInfo.PlayerInfoLocal.PlayersMaxInLeaderboards = GameInfoManager.instance.ServerDefinitions.DivisionSize_GOLD;
        }
        else
        {
            // TU SE MUZE STAT, ZE JSI DOSTAL UZ NAJVYSSI LIGU
            GameInfoManager.instance.PlayerInfo.PlayerInfoLocal.PlayersMaxInLeaderboards = 0;
        }


        RefreshDisplayedRanksOnButtons();
    }

    private void OnGetGuildPositionInLeaderboards(int rank, int totalGuilds)
    {
        // Both values arrive together, so the guild label is redrawn only once.
        GameInfoManager.instance.PlayerInfo.PlayerInfoLocal.GuildsMaxInLeaderboard = totalGuilds;
        GameInfoManager.instance.PlayerInfo.PlayerInfoLocal.GuildRankInLeaderboard = rank;
         
        RefreshDisplayedRanksOnButtons();
    }


    public void RefreshEncountersUI()
    {

        Debug.Log("Refreshuju Encounters! :" + EncounterUIList.Count);

        // When the list is full the placeholder is removed first. At the end it is spawned again
        // only if the list is not full.
        if (GameInfoManager.instance.IsEncountersFull())
        {
            Destroy(Search_GO);
        }

        EncounterBaseInfoUI encounterUIRemoved = null;
        bool reLinkedEncounter = false;


        // odstran ty, co uz jsou prazdny

        for (int i = EncounterUIList.Count - 1; i >= 0; i--)
        {

            // The loop walks backwards, so removing the entry at i does not shift any entries not
            // yet visited.
            encounterUIRemoved = EncounterUIList[i];

            // A row whose Encounter has been cleared is removed and destroyed.
            if (encounterUIRemoved.Encounter == null)
            {
                Debug.Log("Ok, nasel sem ze encounter UI " + encounterUIRemoved.EnemyName_Text.text + " ma prazdny Encounter, asi byl odstranen ze seznamu");
                EncounterUIList.Remove(encounterUIRemoved);
                Destroy(encounterUIRemoved.gameObject);
            }
            else
            {
                Debug.Log(" Hash_Encounter UI :" + encounterUIRemoved.Encounter.Id + " : " + encounterUIRemoved.Encounter.GetHashCode());
                // ok je ten encounter UI na svem miste ? je tam stejny jako ten v info managerovi ? 
                reLinkedEncounter = false;
                // A row whose exact EncounterInfo object is no longer in the list is moved to any
                // object with the same Id. This keeps existing rows after OnGetMyEncounters
                // replaces the whole list with fresh objects.
                if (!GameInfoManager.instance.EncountersInfo.Contains(encounterUIRemoved.Encounter))
                {
                    Debug.Log("Nenalezli sme ten dany encouner....zkusim relink");
                    foreach (EncounterInfo e in GameInfoManager.instance.EncountersInfo)
                    {
                        if (e.Id == encounterUIRemoved.Encounter.Id)
                        {
                            Debug.Log("Nasel sem odpovidajici Encounter se stejnym ID....takze ho re-linkuju");
                            encounterUIRemoved.Encounter = e;
                            reLinkedEncounter = true;
                        }
                    }


                    // With no object carrying that Id left, the encounter is gone, so its row is
                    // dropped.
                    if (!reLinkedEncounter)
                    {
                        Debug.Log("relink sem nenasel, davam ho tedy uplne pryc.... " + encounterUIRemoved.EnemyName_Text.text);
                        // jinak ho zniz
                        // odstranan tenhle konkretni enemy entry
                        Debug.Log("odstranuju tedy UI Encounter, bylo jich  :  " + EncounterUIList.Count);
                        EncounterUIList.Remove(encounterUIRemoved);
                        Destroy(encounterUIRemoved.gameObject);
                        Debug.Log("a ted je jich   :  " + EncounterUIList.Count);
                    }
                }
                else
                {
                    Debug.Log("vporadku ecnouterInfos obsahuje tento UI encounter, mel by byt aktualizovan automaticky");
                    encounterUIRemoved.RefreshUI(); // tohle je kopetence encounter UI, tady uz nemuze nic udelat, nebo si mu manualne refreshni jeho UI 
                }

            }

        }
        // The second pass matches rows by reference. Rows relinked above already point at current
        // objects, so they are not created twice.
        bool isInList = false;

        // vytvor ty, co list nema 

        foreach (EncounterInfo e in GameInfoManager.instance.EncountersInfo)
        {
            isInList = false;
            foreach (EncounterBaseInfoUI entry in EncounterUIList)
            {
                if (entry.Encounter == e)
                {
                    isInList = true;
                }
            }

            if (!isInList)
            {
                // nemas ho v listu, tudiz ho tam inicialicuj 
                EncounterBaseInfoUI newEncounter = Utils.CreateGameObject<EncounterBaseInfoUI>(EncounterEntry_Prefab, EncountersList_GO.transform);
                newEncounter.Encounter = e;
                EncounterUIList.Add(newEncounter);
                Debug.Log("Jeste v listu neni, pridame :" + newEncounter.Encounter.EnemyID);
                Debug.Log(" Hash_Encounter UI :" + e.Id + " : " + e.GetHashCode());
            }
        }


        if (!GameInfoManager.instance.IsEncountersFull())
        {
            Debug.Log("Encountery nejsou FULL");
            SpawSearchingGO();
        }
        else
        {
            Debug.Log("Encountery JSOU FULL");
        }


        // This ends the manual loading state that ShowPanel starts during an event.
        LoadingDone();

    }


    public void OnGetMyEncounters(List<EncounterInfo> encounters)
    {


        Debug.Log("encounters returned: ");

        // The cached list is replaced wholesale. RefreshEncountersUI then relinks old rows by Id
        // or destroys them.
        GameInfoManager.instance.EncountersInfo = encounters;
        RefreshEncountersUI();

        // With no encounters at all, new ones are requested at once instead of waiting for the
        // timer's first tick.
        if (encounters.Count == 0)
        {
            Debug.Log("nemas zadny encountery, ihned zavolam nove at necekas");
            GetNewEncounters();
        }
    }


    void OnCreateEncounter(List<EncounterInfo> encounters)
    {
        // New encounters are appended to the cached list. An empty reply changes nothing and
        // triggers no redraw.
        if (encounters.Count > 0)
        {
            GameInfoManager.instance.EncountersInfo.AddRange(encounters);
            RefreshEncountersUI();
        }


        Debug.Log("CallingLoadingDoney");






    }


    #endregion

    #region button clicks 
    public void PlayerLeaderboards_Clicked()
    {

        // This panel is passed as the last panel so the leaderboard can return here.
        QuestsMenuManager.instance.LeaderboardsPlayerPanel.ShowPanel(this);

    }

    public void GuildLeaderboards_Clicked()
    {

        QuestsMenuManager.instance.LeaderboardsGuildsPanel.ShowPanel(this);

    }




    #endregion


    #region getting new encounters back again after end of timer 


    void GetNewEncounters()
    {

        Debug.Log("Timer is over ! REFRESHUJU Encounters!");
        // This is called by the repeating timer and from OnGetMyEncounters. It requests a new
        // encounter only while the list is not full; otherwise it removes the searching
        // placeholder.
        if (!GameInfoManager.instance.IsEncountersFull())
        {
            GameSparksManager.instance.CreateEncounter(OnCreateEncounter);
        }
        else
        {
            Destroy(Search_GO);
        }


    }

    #endregion

    public void EncountersHelp_Clicked()
    {
        AssetManager.instance.SpawnPromptWindow(null, Utils.GetLocalizedText("", "Encounters_Help"));
    }
}
