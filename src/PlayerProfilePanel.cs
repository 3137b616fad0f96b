/*
 * Shows a player's profile (identity, rank progress, decks and guild standing) and runs the guild
 * actions the viewer can take on that player. SetAndShowPanel picks the PlayerInfo and fetches
 * missing extended or guild data from the server first; ShowPanel then calls RefreshUI, which
 * reads everything from that object. Promote, demote, kick, grant-leadership and invite each open
 * a prompt or loading screen, call GameSparksManager with a callback, and the callback reacts to
 * the server's answer. Clicking a guild member fills one reused PlayerInfo and reopens this panel
 * through ImmortalUIManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using GameSparks.Api.Responses;
using GameSparks.Core;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// UI view for player profile
/// </summary>
public class PlayerProfilePanel : MenuPanel {

    public Text PlayeName_Text;
    public Text PlayerBio_Text;
    public Text PlayerCountry_Text;
    public Image PlayerCountry_Image;

    public GameObject GuildManagement_GO;

    public GameObject GuildInfo_GO;
    public Text GuildName_Text;
    public Text GuildCountry_Text;
    public Image GuildCountry_Image;

    public Image PlayerPortrait_Image;
    public Image PlayerHeroClassBorder_Image;

    public Text HeroClass_Text;
    public Text GuildMembersCount_Text;
    public Text GuildPromotion_Text;
    public Text LastLoginDate_Text;
    public Text GuildInvites_Text;
    public Button Promotion_Button;
    public Button Demotion_Button;

    public Text PlayerRank_Text;
    public EnergyBar PlayerExp_EnergyBar;

    public Text MissionsWon_Text;
    public GameObject EditProfileButton_GO;

    public GameObject InviteToGuild_GO;
    public Text GuildInviteType_Text;

    /// <summary>
    /// The player being shown; for the viewer's own profile this is the shared GameInfoManager
    /// object itself, so edits made here reach it.
    /// </summary>
    PlayerInfo PlayerInfo;

    /// <summary>
    /// Cleared on every SetAndShowPanel; HidePanel saves the extended data only while it is set.
    /// </summary>
    ObscuredBool IsDirty = false;

    ObscuredInt LowestMemberPromotion;

    /// <summary>
    /// The shown player's promotion, cached by RefreshUI and used by the promote and demote
    /// handlers to compute the one-step change.
    /// </summary>
    LegendaryGlobals.GUILD_PROMOTION GuildPromotion;

    public DecksListUI DecksListUI;

    public Action OnPlayerProfileModified;
    /// <summary>
    /// The panel to return to, kept here because the server fetch may complete after
    /// SetAndShowPanel has returned.
    /// </summary>
    MenuPanel lastPaneltmp;

    /// <summary>
    /// One instance reused for every guild-member click, so each click overwrites the previous
    /// member's fields.
    /// </summary>
    PlayerInfo PlayerToDisplayInfo = new PlayerInfo();

    /// <summary>
    /// Initialize
    /// </summary>
    public void Start() {
        // The lowest promotion a member holds, SLAVE (NONE and MEMBER are no member's promotion).
        // Demotion is allowed only below this value.
        LowestMemberPromotion = (int)LegendaryGlobals.GUILD_PROMOTION.SLAVE;
    }

    public override void HidePanel() {
        base.HidePanel();
        // if dirty - save player info (extended data)
        if(IsDirty) {
            GameSparksManager.instance.SavePlayerProfile(this.PlayerInfo.PlayerDataExtended);
        }
    }

    /// <summary>
    /// Sets the and show panel.
    /// </summary>
    /// <param name="_playerInfo">Player.</param>
    public void SetAndShowPanel(PlayerInfo _playerInfo, MenuPanel _lastPanel) {
        
        Debug.Log("SetAndShowPanel");
        IsDirty = false;
        // Must be stored before the fetch below, because the fetch callback reads it to show the
        // panel.
        lastPaneltmp = _lastPanel;
        // Opening a profile starts at the first deck, while later RefreshUI calls keep the page
        // the user is on.
        DecksListUI.DeckSwipePanel.ActiveIndex = 0;

        PlayerInfo = _playerInfo;

        // Viewing oneself swaps in the global object, so name and profile edits change the data
        // the rest of the game reads.
        if(_playerInfo.PlayerID == GameInfoManager.instance.PlayerInfo.PlayerID) {
            PlayerInfo = GameInfoManager.instance.PlayerInfo;
        }
     
        // If either part is missing, the panel stays hidden until the server fetch completes and
        // the callback shows it. A player without a guild has no guild part to miss.
        if(PlayerInfo.PlayerDataExtended == null || (PlayerInfo.GuildInfo == null && PlayerInfo.PlayerDataExtended.GuildId != string.Empty)) {
            Debug.Log("PlayerInfo.PlayerDataExtended je NULL jdu ho ziskat");
            // OnGetAllInfoFromGS only shows the panel; it relies on this call having filled
            // PlayerInfo by then.
            PlayerInfo.GetAllInfoFromGS(OnGetAllInfoFromGS);     
        }
        else {
            ShowPanel(lastPaneltmp);
        }
    }

    void OnGetAllInfoFromGS() {
        ShowPanel(lastPaneltmp);
    }

    void OnGuildMemberEntryClicked(GuildmemberEntryUI entry) {
        // The guild and basic fields come from the clicked entry; the extended data is fetched
        // next and the panel opens only when it arrives.
        PlayerToDisplayInfo.GuildInfo = entry.GuildmemberInfo.Guild;

        PlayerToDisplayInfo.PlayerName = entry.GuildmemberInfo.PlayerName;
        PlayerToDisplayInfo.PlayerID = entry.GuildmemberInfo.PlayerID;
        PlayerToDisplayInfo.IsOnline = entry.GuildmemberInfo.IsOnline;
        PlayerToDisplayInfo.LastLoginDate = entry.GuildmemberInfo.LastLoginDate;

        GameSparksManager.instance.GetPlayerDataExtened(entry.GuildmemberInfo.PlayerID, OnExtendedInfoRetrieved);

    }

    void OnExtendedInfoRetrieved(PlayerDataExtended _extenedeData) {
        PlayerToDisplayInfo.PlayerDataExtended = _extenedeData;
        ImmortalUIManager.instance.PlayerProfilePanel.SetAndShowPanel(PlayerToDisplayInfo,this);
    }

    /// <summary>
    /// Holds the requested name until the server answers, since OnNameChanged receives only a
    /// success flag.
    /// </summary>
    string newNameTmp;
    public void ChangeName(string _name) {
        newNameTmp = _name;
        GameSparksManager.instance.ChangeName(_name, OnNameChanged);
    }

    void OnNameChanged(bool result) {
        // Once the server took the name, it shows here and on the top bar.
        if(result) {
            GameInfoManager.instance.PlayerInfo.PlayerName = newNameTmp;
            PlayeName_Text.text = newNameTmp;
        }
    }

    public override void ShowPanel(MenuPanel lastPanel) {
        Debug.Log("ShowPanel");
        if(PlayerInfo != null) {
            RefreshUI();
            base.ShowPanel(lastPanel);
        }
        else {
            Debug.LogError("NO PLAYER SET TO SHOW! Call SetPlayer method before showing the window!");
        }
        
    }

    /// <summary>
    /// Every view is rebuilt from PlayerInfo alone, so it can run again after any local change to
    /// that object.
    /// </summary>
    void RefreshUI() {
        Debug.Log("totl health je : " + PlayerInfo.PlayerDataExtended.Cards.GetTotalHealth());

        DecksListUI.LoadDecks(PlayerInfo.PlayerDataExtended, false, DecksListUI.DeckSwipePanel.ActiveIndex);

        // Hidden by default and shown again only in the no-guild branch below.
        InviteToGuild_GO.SetActive(false);

        if(PlayerInfo.GuildInfo != null) {
            GuildPromotion = PlayerInfo.GuildInfo.GetGuildMember(PlayerInfo.PlayerID).Promotion;
            GuildInfo_GO.SetActive(true);
            // Management controls appear only when the viewer is the guildmaster of the shown
            // guild and is looking at someone else.
            GuildManagement_GO.SetActive(PlayerInfo.GuildInfo.Guildmaster.PlayerID == GameInfoManager.instance.PlayerInfo.PlayerID && PlayerInfo.PlayerID != GameInfoManager.instance.PlayerInfo.PlayerID);

            GuildName_Text.text = PlayerInfo.GuildInfo.GuildID;
            // For example, 12 members with a server maximum of 30 reads "12/30".
            GuildMembersCount_Text.text = PlayerInfo.GuildInfo.Members.Count + "/" + GameInfoManager.instance.ServerDefinitions.MaxGuildMembers;
            GuildCountry_Text.text = AssetManager.instance.CountryManager.GetCountry(PlayerInfo.GuildInfo.CountryId).Country_Name;
            Debug.Log("PlayerInfo.GuildInfo.CountryId:  " + PlayerInfo.GuildInfo.CountryId);
            GuildCountry_Image.sprite = AssetManager.instance.CountryManager.GetCountry(PlayerInfo.GuildInfo.CountryId).Flag_Icon;
            GuildPromotion_Text.text = Utils.GetLocalizedText("GuildPromotion", GuildPromotion.ToString());
            GuildInviteType_Text.text = Utils.GetLocalizedText("RecruitmentType", PlayerInfo.GuildInfo.Recruitment_Type.ToString());
            Debug.Log("LowestMemberPromotion:" + LowestMemberPromotion.ToString());
            // Promotion lowers the value by one (see PromoteButton_Clicked), so allowing it only
            // above JUDGE keeps a promoted member from going past JUDGE.
            Promotion_Button.interactable = (GuildPromotion > LegendaryGlobals.GUILD_PROMOTION.JUDGE);
            // A member at 0 or at the highest value cannot be demoted. For example, with
            // LowestMemberPromotion SLAVE (4), only values 1 to 3 can be demoted.
            Demotion_Button.interactable = (GuildPromotion > LegendaryGlobals.GUILD_PROMOTION.GUILDMASTER && (int)GuildPromotion < (int)LowestMemberPromotion);
        }
        else {
            GuildInfo_GO.SetActive(false);
            GuildManagement_GO.SetActive(false);
            // The && stops before the viewer's guild is read unless the viewer is a guildmaster.
            if(GameInfoManager.instance.PlayerInfo.IsGuildmaster && !GameInfoManager.instance.PlayerInfo.GuildInfo.IsGuildFull() ) {
                InviteToGuild_GO.SetActive(true);
            }
        }

        // The edit button appears only on the viewer's own profile.
        EditProfileButton_GO.SetActive(PlayerInfo.PlayerID == GameInfoManager.instance.PlayerInfo.PlayerID);
        PlayeName_Text.text = PlayerInfo.PlayerName;
        PlayerPortrait_Image.sprite = AssetManager.instance.GameItemsManager.GetGameItem(PlayerInfo.PlayerDataExtended.PlayerPortraitId).GetPortrait();
        LastLoginDate_Text.text = Utils.GetTimePassedSinceTimestamp(PlayerInfo.LastLoginDate);
        PlayerBio_Text.text = PlayerInfo.PlayerDataExtended.Bio;
        if(PlayerInfo.PlayerDataExtended.Bio == string.Empty) {
            PlayerBio_Text.text = "Player has no bio";
        }
        GuildInvites_Text.text = PlayerInfo.PlayerDataExtended.GuildInviteType.ToString();
        PlayerCountry_Image.sprite = AssetManager.instance.CountryManager.GetCountry(PlayerInfo.PlayerDataExtended.CustomCountry).Flag_Icon;
        PlayerCountry_Text.text = AssetManager.instance.CountryManager.GetCountry(PlayerInfo.PlayerDataExtended.CustomCountry).Country_Name;

        // The border and the class label share the same class colour.
        PlayerHeroClassBorder_Image.color = Utils.GetColorByHeroClass(PlayerInfo.PlayerDataExtended.HeroClass,true);
        HeroClass_Text.text = Utils.GetLocalizedText("HeroClass", PlayerInfo.PlayerDataExtended.HeroClass.ToString());
        HeroClass_Text.color = Utils.GetColorByHeroClass(PlayerInfo.PlayerDataExtended.HeroClass,true);

        MissionsWon_Text.text = PlayerInfo.PlayerDataExtended.CampaignMissionsWon.ToString();

        // The bar covers only the XP inside the current rank. With the last rank at 1000 XP, the
        // next at 1500 and 1200 XP held, max is 500 and current is 200.
        PlayerExp_EnergyBar.SetValueMax(PlayerInfo.PlayerDataExtended.GetExpNeededForNextRank() - PlayerInfo.PlayerDataExtended.GetExpNeededForLastRank());
        PlayerExp_EnergyBar.SetValueMin(0);
        PlayerExp_EnergyBar.SetValueCurrent(PlayerInfo.PlayerDataExtended.XP - PlayerInfo.PlayerDataExtended.GetExpNeededForLastRank());
        PlayerRank_Text.text = "RANK " + PlayerInfo.PlayerDataExtended.PlayerRank;
    }

    public void ViewGuildButton_Clicked() {
        // The guild profile is filled before it is shown, and this panel is passed as the one to
        // return to.
        ImmortalUIManager.instance.GuildProfilePanel.SetupGuildProfile(PlayerInfo.GuildInfo);
        ImmortalUIManager.instance.GuildProfilePanel.ShowPanel(this);
    }

    public void GrandLeadershipButton_Clicked() {
        AssetManager.instance.SpawnPromptWindow(OnLeaveGrantLeadershipPrompChoosen, Utils.GetLocalizedText("Prompt", "GrantLeadership"));
    }

    void OnLeaveGrantLeadershipPrompChoosen(bool result) {
        if(result) {
            ImmortalUIManager.instance.LoadingScreen.Show();
            // Sends the guild and the shown player; GrandLeadershipDone receives the result.
            GameSparksManager.instance.GrantLeadership(PlayerInfo.GuildInfo.GuildID, PlayerInfo.PlayerID, GrandLeadershipDone);
        }

    }

    void OnInviteToGuild(bool _result, string  _message) {
        if(_result) {
            // The invitation carries the viewer's own guild ID and the text entered in the prompt,
            // addressed to the shown player.
            GameSparksManager.instance.SendInboxMessage(PlayerInbox.MESSAGE_TYPE.GUILD_INVITATION, _message, GameInfoManager.instance.PlayerInfo.GuildInfo.GuildID, PlayerInfo.PlayerID, OnSendInboxMessage);
        }
    }

    void OnSendInboxMessage(bool result) {
        if(result) {
            ImmortalUIManager.instance.NotificationPanel.Show(PlayerInfo.PlayerName + " invited to your guild!", 3);
            // After a successful send the button is hidden, so the same view cannot send the
            // invitation again.
            InviteToGuild_GO.SetActive(false);
        }
    }

    public void InviteToGuild_Clicked() {
        // The last argument is the default invitation text placed in the input field.
        AssetManager.instance.SpawnPromptInputFieldWindow(OnInviteToGuild, "Invite " + PlayerInfo.PlayerName, "Invite", "Join our guild and help us to dominate leaderboards!");
    }

    /// <summary>
    /// Kicks the button clicked.
    /// </summary>
    public void KickButton_Clicked() {
        AssetManager.instance.SpawnPromptWindow(OnKickPlayerPrompChoosen, Utils.GetLocalizedText("Prompt", "KickPlayer", PlayerInfo.PlayerName));
    }

    /// <summary>
    /// Called when result of the prompt window for "KICK PLAYER" is received
    /// </summary>
    /// <param name="result">If set to <c>true</c> result.</param>
    void OnKickPlayerPrompChoosen(bool result) {
        if(result) {
            ImmortalUIManager.instance.LoadingScreen.Show();
            GameSparksManager.instance.KickPlayerFromGuild(PlayerInfo.GuildInfo.GuildID, PlayerInfo.PlayerID, KickPlayerDone);
        }

    }
    /// <summary>
    /// Promotes the button clicked.
    /// </summary>
    public void PromoteButton_Clicked() {
        ImmortalUIManager.instance.LoadingScreen.Show();
        // Passes the current and the new promotion; true marks a promotion, and the new value is
        // one step lower, for example 3 becomes 2.
        GameSparksManager.instance.PromotePlayer(PlayerInfo.GuildInfo.GuildID, PlayerInfo.PlayerID, GuildPromotion, (GuildPromotion - 1), true, PromotionDone);
    }

    /// <summary>
    /// Demotes the button clicked.
    /// </summary>
    public void DemoteButton_Clicked() {
        ImmortalUIManager.instance.LoadingScreen.Show();
        // Same call as promotion with false, and the value moves one step up, for example 2
        // becomes 3.
        GameSparksManager.instance.PromotePlayer(PlayerInfo.GuildInfo.GuildID, PlayerInfo.PlayerID, GuildPromotion, (GuildPromotion + 1), false, DemotionDone);
    }

    /// <summary>
    /// Grands the leadership done.
    /// </summary>
    /// <param name="success">If set to <c>true</c> success.</param>
    void GrandLeadershipDone(bool success) {
        if(success) {
            ImmortalUIManager.instance.LoadingScreen.Show();
            MainMenuManager.instance.StoreWindow.ShowPanel(this);
            GameSparksManager.instance.GetUserAccountData();
        }

        // Runs whatever the outcome, closing the loading screen that the prompt handler opened.
        ImmortalUIManager.instance.LoadingScreen.Hide();
    }

    /// <summary>
    /// Kicks the player done.
    /// </summary>
    /// <param name="success">If set to <c>true</c> success.</param>
    void KickPlayerDone(bool success) {
        if(success) {
            // A kicked player is no longer in the guild, so the view goes back to the guild screen
            // instead of redrawing this profile.
            ImmortalUIManager.instance.GuildButton_Clicked();

        }

        ImmortalUIManager.instance.LoadingScreen.Hide();

    }

    /// <summary>
    /// Promotions the done.
    /// </summary>
    /// <param name="success">If set to <c>true</c> success.</param>
    void PromotionDone(bool success) {
        if(success) {
            // GuildPromotion still holds the old value here, so the new one is old minus one; both
            // the shown guild and the viewer's own guild data get it before RefreshUI re-reads it
            // and resets the buttons.
            PlayerInfo.GuildInfo.GetGuildMember(PlayerInfo.PlayerID).Promotion = (GuildPromotion - 1);
            GameInfoManager.instance.PlayerInfo.GuildInfo.GetGuildMember(PlayerInfo.PlayerID).Promotion = PlayerInfo.GuildInfo.GetGuildMember(PlayerInfo.PlayerID).Promotion;
            RefreshUI();
        }

        ImmortalUIManager.instance.LoadingScreen.Hide();
    }

    /// <summary>
    /// Demotions the done.
    /// </summary>
    /// <param name="success">If set to <c>true</c> success.</param>
    void DemotionDone(bool success) {
        if(success) {
            // Mirror of PromotionDone: the stored value becomes old plus one in both guild copies,
            // then RefreshUI recomputes the button states.
            PlayerInfo.GuildInfo.GetGuildMember(PlayerInfo.PlayerID).Promotion = (GuildPromotion + 1);
            GameInfoManager.instance.PlayerInfo.GuildInfo.GetGuildMember(PlayerInfo.PlayerID).Promotion = PlayerInfo.GuildInfo.GetGuildMember(PlayerInfo.PlayerID).Promotion;
            RefreshUI();
        }

        ImmortalUIManager.instance.LoadingScreen.Hide();
    }

    public EditPlayerProfileWindow EditPlayerProfileWindow_Temp;
    public void EditPlayerProfileClicked() {
        // The edit window works on the shown player's extended data and reports back through
        // OnPlayerEdited.
        EditPlayerProfileWindow_Temp = AssetManager.instance.SpawnEditPlayerWindow(Canvas_GO.transform, PlayerInfo.PlayerDataExtended, OnPlayerEdited);
    }

    void OnPlayerEdited(bool anyChangesMade) {
        if(anyChangesMade) {
            RefreshUI();
            Debug.Log(GameInfoManager.instance.PlayerInfo.PlayerName);

            if(GameInfoManager.instance.PlayerInfo.GuildInfo != null) {
                // The viewer's own entry in the guild member list gets the new portrait and class,
                // so guild views built from that list match the profile.
                GameInfoManager.instance.PlayerInfo.GuildInfo.GetGuildMember(PlayerInfo.PlayerID).PlayerPortraitId = PlayerInfo.PlayerDataExtended.PlayerPortraitId;
                GameInfoManager.instance.PlayerInfo.GuildInfo.GetGuildMember(PlayerInfo.PlayerID).HeroClass = PlayerInfo.PlayerDataExtended.HeroClass;

            }

            // Listeners are told only when the edit window reported changes.
            if(OnPlayerProfileModified != null) {
                OnPlayerProfileModified();
            }
        }
    }
}
