/*
 * Entry screen for guilds. ShowPanel compares the player's rank with MinimumRankForGuildJoin,
 * either showing a locked window with the ranks still needed or opening the join window, resetting
 * the create form and requesting guilds. ShowGuilds clears the list and asks GameSparksManager for
 * random guilds, optionally by country code; OnGetRandomGuilds adds an entry per guild, a
 * not-found row when empty, and a refresh button last. A search or a clicked entry fetches a full
 * guild that OnGetGuild passes to the guild profile panel. Creating needs
 * MinimumRankForGuildCreate and a name, and success reloads all server data and moves to the
 * store.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using System;

public class JoinGuildPanel : MenuPanel
{
    /// <summary>
    /// Replaced as a whole by each random guild result.
    /// </summary>
    public List<BasicGuildInfo> OfferedGuilds = new List<BasicGuildInfo>();
    public GameObject JoinGuildWindow;
    public GameObject CreateGuildWindow;
    public GameObject DisabledWindow_GO;

    public Text YourRankBeforeGuildOpen_Text;
    public GameObject ContentToRefresh;
    public GameObject JoinGuild_Entry_Prefab;
    public GameObject RefreshGuild_Button_Prefab;
    public GameObject OfferedGuildsToJoinList_GO;

    public InputField Search_Input;


    public CountryEntryUI CountryEntry;

    public InputField GuildName_Input;
    public InputField GuildDescription_Input;
    public Text RecruitmentType_Text;
    public Text Nationality_Text;
    private LegendaryGlobals.RECRUITMENT_TYPE choosenRecruitmentType;
    /// <summary>
    /// Integer index kept in step with ChoosenRecruitmentType for cycling; CreateButton_Clicked
    /// sends the type built from this index.
    /// </summary>
    private ObscuredInt ChoosenRecruitmentEnumIndex = 0;
    public GameObject NoGuildFound_Prefab;

    public Text RankNeeded_Text;


    public LegendaryGlobals.RECRUITMENT_TYPE ChoosenRecruitmentType
    {
        get { return choosenRecruitmentType; }
        set
        {
            choosenRecruitmentType = value;
            RecruitmentType_Text.text = Utils.GetLocalizedText("RecruitmentType", ChoosenRecruitmentType.ToString());
        }

    }

    /// <summary>
    /// True shows the join window; false asks for the create window, which only opens at
    /// MinimumRankForGuildCreate or above, otherwise a notice shows and the windows stay as they
    /// are.
    /// </summary>
    public void ShowJoinGuildWindow(bool showJoinGuildWindow)
    {
        //showing the create guild window - check if player can
        if (!showJoinGuildWindow)
        {
            if (GameInfoManager.instance.PlayerInfo.PlayerDataExtended.PlayerRank < GameInfoManager.instance.ServerDefinitions.MinimumRankForGuildCreate)
            {
                ImmortalUIManager.instance.NotificationPanel.Show("You need to be at least Rank " + GameInfoManager.instance.ServerDefinitions.MinimumRankForGuildCreate.ToString() + " to create new guild!", 3);
            }
            else
            {
                JoinGuildWindow.SetActive(showJoinGuildWindow);
                CreateGuildWindow.SetActive(!showJoinGuildWindow);
            }

        }
        else
        {
            JoinGuildWindow.SetActive(showJoinGuildWindow);
            CreateGuildWindow.SetActive(!showJoinGuildWindow);
        }


    }

    public override void OnFadeOutStarted(MenuPanel panelWeFadeFrom)
    {
        base.OnFadeOutStarted(panelWeFadeFrom);
        LayoutRebuilder.ForceRebuildLayoutImmediate(ContentToRefresh.GetComponent<RectTransform>());
    }

    public override void ShowPanel(MenuPanel lastPanel)
    {



        if (GameInfoManager.instance.PlayerInfo.PlayerDataExtended.PlayerRank >= GameInfoManager.instance.ServerDefinitions.MinimumRankForGuildJoin)
        {
            DisabledWindow_GO.SetActive(false);
            JoinGuildWindow.SetActive(true);
            CreateGuildWindow.SetActive(false);
            // Each time the panel is shown, the recruitment type resets to OPEN and the country
            // to the player's own.
            ChoosenRecruitmentType = LegendaryGlobals.RECRUITMENT_TYPE.OPEN;
            ChoosenRecruitmentEnumIndex = (int)LegendaryGlobals.RECRUITMENT_TYPE.OPEN;
            CountryEntry.Country = AssetManager.instance.CountryManager.GetCountry(GameInfoManager.instance.PlayerInfo.PlayerDataExtended.CustomCountry);
            ShowGuilds();
        }
        else
        {
            // E.g. minimum rank 10 and player rank 7 gives "You need just 3 more".
            int DifferenceBetweenOurGuildRankAndMinimumAllowedRankForGuilds = (int)GameInfoManager.instance.ServerDefinitions.MinimumRankForGuildJoin - GameInfoManager.instance.PlayerInfo.PlayerDataExtended.PlayerRank;
            YourRankBeforeGuildOpen_Text.text = "Your rank is <color=\"yellow\">" + GameInfoManager.instance.PlayerInfo.PlayerDataExtended.PlayerRank.ToString() + "</color>. You need just <color=\"yellow\">" + DifferenceBetweenOurGuildRankAndMinimumAllowedRankForGuilds.ToString() + "</color> more!";
            RankNeeded_Text.text = "RANK " + GameInfoManager.instance.ServerDefinitions.MinimumRankForGuildJoin.ToString();
            DisabledWindow_GO.SetActive(true);
            JoinGuildWindow.SetActive(false);
            CreateGuildWindow.SetActive(false);
        }
        // The base panel is shown in both branches, and the layout is rebuilt after the window
        // switch.
        base.ShowPanel(lastPanel);
        LayoutRebuilder.ForceRebuildLayoutImmediate(ContentToRefresh.GetComponent<RectTransform>());
    }

    public override void HidePanel()
    {
        base.HidePanel();
    }

    #region Buttons

    public void RefreshButton_Clicked()
    {
        ShowGuilds();
    }

    public void SearchButton_Clicked()
    {
        // The raw search text is used as a guild ID, and the result goes to OnGetGuild like a
        // clicked entry.
        GameSparksManager.instance.GetGuild(Search_Input.text, OnGetGuild);
    }
    #endregion Buttons

    /// <summary>
    /// Clears all rows, including the previous refresh button, before asking for new ones; the
    /// refresh button calls this with the default argument, so a country filter is not kept on
    /// refresh.
    /// </summary>
    public void ShowGuilds(string countryFilter = "")
    {
        Utils.DestroyAllChildren(OfferedGuildsToJoinList_GO.transform);
        GameSparksManager.instance.GetRandomGuilds(OnGetRandomGuilds, countryFilter);
    }

    private void OnGetRandomGuilds(List<BasicGuildInfo> _guildsList)
    {
        OfferedGuilds = _guildsList;
        foreach (BasicGuildInfo guild in OfferedGuilds)
        {
            //spawn prefabs in there
            JoinGuildEntryUI entry = Utils.CreateGameObject<JoinGuildEntryUI>(JoinGuild_Entry_Prefab, OfferedGuildsToJoinList_GO.transform);
            entry.BasicGuildInfo = guild;
        }
        // A placeholder row when the server returns no guilds.
        if (OfferedGuilds.Count == 0)
        {
            Utils.CreateGameObject<JoinGuildEntryUI>(NoGuildFound_Prefab, OfferedGuildsToJoinList_GO.transform);
        }
        // A new refresh button is appended after the entries on every result, since the old one
        // was destroyed with the list.
        Button refreshButton = Utils.CreateGameObject<Button>(RefreshGuild_Button_Prefab, OfferedGuildsToJoinList_GO.transform);
        refreshButton.onClick.AddListener(RefreshButton_Clicked);
        LayoutRebuilder.ForceRebuildLayoutImmediate(ContentToRefresh.GetComponent<RectTransform>());
    }


    public void OnGetGuild(GuildInfo _guildInfo)
    {
        ImmortalUIManager.instance.GuildProfilePanel.SetupGuildProfile(_guildInfo);
        ImmortalUIManager.instance.GuildProfilePanel.ShowPanel(this);
    }

    /// <summary>
    /// Cycles through the recruitment types with wrap-around; with three types, next from 2 goes to
    /// 0 and previous from 0 goes to 2.
    /// </summary>
    public void NextRecruitmentType_Clicked(bool next)
    {
        //casting to int because obscured enum can cause Arraysize + Arrayout of bounds error
        int count = Enum.GetNames(typeof(LegendaryGlobals.RECRUITMENT_TYPE)).Length;
        if (next)
        {
            if (ChoosenRecruitmentEnumIndex < count - 1)
            {
                ChoosenRecruitmentEnumIndex++;
            }
            else
            {
                ChoosenRecruitmentEnumIndex = 0;
            }
        }
        else
        {
            if (ChoosenRecruitmentEnumIndex > 0)
            {
                ChoosenRecruitmentEnumIndex--;
            }
            else
            {
                ChoosenRecruitmentEnumIndex = count - 1;
            }
        }

        // Casting the index back to the enum relies on its values running from 0 to count-1.
        ChoosenRecruitmentType = (LegendaryGlobals.RECRUITMENT_TYPE)(int)ChoosenRecruitmentEnumIndex;
    }

    public void Location_Clicked()
    {
        // The chooser window returns the pick through OnCountryChoosen.
        CountryChooser countryChooser = Utils.CreateGameObject<CountryChooser>(AssetManager.instance.CountryChooserWindowPrefab, Canvas_GO.transform);
        countryChooser.Show(OnCountryChoosen);

    }

    private void OnCountryChoosen(CountryScriptable _country)
    {
        // A null choice leaves the current country unchanged.
        if (_country != null)
        {
            CountryEntry.Country = _country;
        }
    }

    public void CreateButton_Clicked()
    {
        if (GuildName_Input.text != string.Empty)
        {
            // An empty description is replaced with a default text, written back into the field.
            if (GuildDescription_Input.text == string.Empty) GuildDescription_Input.text = "No guild description";
            ImmortalUIManager.instance.LoadingScreen.Show();
            // The recruitment type is sent as its enum name, built from the cycling index.
            GameSparksManager.instance.CreateGuild(GuildName_Input.text, GuildDescription_Input.text, CountryEntry.Country.Country_Code, ((LegendaryGlobals.RECRUITMENT_TYPE)(int)ChoosenRecruitmentEnumIndex).ToString(), OnCreateGuild);
        }
        else
        {
            ImmortalUIManager.instance.NotificationPanel.Show("Enter Guild Name!", 3);
        }

    }

    private void OnCreateGuild(bool result)
    {
        // The loading screen is hidden for both outcomes; on failure the create form stays open.
        ImmortalUIManager.instance.LoadingScreen.Hide();

        Debug.Log("GuildMembership changed");
        if (result)
        {
            GameSparksManager.instance.ReloadAllDataFromGamesparks();
            ImmortalUIManager.instance.StoreButton_Clicked();
        }
        else
        {
            Debug.LogError("GUILD MEMBERSHIP CHANGE FAILED!!!!");
        }
    }


    public override void OnFadeOutFinished()
    {
        base.OnFadeOutFinished();

    }

    public void GuildFilterButtonClicked()
    {
        // The chosen country's code refetches the guild list; a null choice leaves the list as it
        // is.
        AssetManager.instance.SpawnCountryChooserWindow(ImmortalUIManager.instance.FrontContentParent.transform, OnCountryFilterChoosen);
    }

    private void OnCountryFilterChoosen(CountryScriptable country)
    {
        if (country != null)
        {
            ShowGuilds(country.Country_Code);
        }
    }
}
