/*
 * Shows one guild's profile. SetupGuildProfile stores the GuildInfo, fills the name, description,
 * flag, recruitment text and member count, and rebuilds the member list grouped under promotion
 * headers. ShowPanel has to come after it, because it shows the panel only once a guild has been
 * set, and it chooses the action buttons from the player's membership and rank in that guild.
 * Join, leave and drop requests show the loading screen and go through GameSparksManager, and
 * GuildMembershipChanged closes them by clearing the guild promo deal, moving to the store panel
 * and, on success, reloading all server data. A successful edit redraws the profile from the
 * player's own guild info, and applying to join sends an inbox message to the guild.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;


public class GuildProfilePanel : MenuPanel
{
    public GameObject PromotionTitle_Prefab;
    public GameObject GuildmemberEntry_Prefab;

    public Text Guild_Name;
    public Text Guild_Description_Text;
    public Text Guild_InviteType_Text;
    public Image Guild_Country_Image;
    public Text GuildmembersCount_Text;

    public GameObject Guildmembers_List_GO;

    public Button Join_Button;
    public Button ApplyToJoin_Button;
    public Button Share_Button;
    public Button Leave_Button;
    public Button DropGuild_Button;

    public RectTransform Content_Rect;

    public GameObject EditGuildButton_GO;

    /// <summary>
    /// Set in SetupGuildProfile and compared in ShowPanel with the player's own guild ID to tell
    /// whether the viewed guild is the player's; also the ID sent with join and leave requests.
    /// </summary>
    private ObscuredString GuildID;

    public GameObject EditGuildWindowPrefab;

    private GuildInfo GuildInfoToDisplay;

    public override void OnFadeOutFinished()
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(Content_Rect);
        base.OnFadeOutFinished();
    }

    #region Buttons

    public void DropGuildButton_Clicked()
    {
        // The prompt calls OnDropGuildPrompChoosen with the player's yes or no.
        AssetManager.instance.SpawnPromptWindow(OnDropGuildPrompChoosen, Utils.GetLocalizedText("Prompt", "DropGuild"));
    }

    public void JoinGuildButton_Clicked()
    {
        ImmortalUIManager.instance.LoadingScreen.Show();
        // The result arrives in OnJoinGuild, which only passes on a successful join and hides the
        // loading screen after a failed one.
        GameSparksManager.instance.JoinGuild(GuildID, OnJoinGuild);
    }

    public void LeaveGuildButton_Clicked()
    {
        AssetManager.instance.SpawnPromptWindow(OnLeaveGuildPrompChoosen, Utils.GetLocalizedText("Prompt", "LeaveGuild"));
    }

    private void OnLeaveGuildPrompChoosen(bool result)
    {
        if (result)
        {
            ImmortalUIManager.instance.LoadingScreen.Show();
            GameSparksManager.instance.LeaveGuild(GuildID, GuildMembershipChanged);
        }
    }

    private void OnDropGuildPrompChoosen(bool result)
    {
        if (result)
        {
            ImmortalUIManager.instance.LoadingScreen.Show();
            GameSparksManager.instance.DropGuild(GuildMembershipChanged);
        }
    }

    #endregion Buttons

    public override void ShowPanel(MenuPanel lastPanel)
    {
        // With no guild set up the panel is not shown at all and the buttons keep whatever state
        // they had.
        if (GuildInfoToDisplay != null)
        {
            if (GameInfoManager.instance.PlayerInfo.IsInGuild)
            {
                if (GuildID == (ObscuredString)GameInfoManager.instance.PlayerInfo.GuildInfo.GuildID)
                {
                    // Viewing one's own guild: the guildmaster gets Edit and Drop but not Leave,
                    // any other member gets Leave only, and Share is shown to both.
                    EditGuildButton_GO.SetActive(GameInfoManager.instance.PlayerInfo.IsGuildmaster);
                    Join_Button.gameObject.SetActive(false);
                    ApplyToJoin_Button.gameObject.SetActive(false);
                    Share_Button.gameObject.SetActive(true);
                    Leave_Button.gameObject.SetActive(!GameInfoManager.instance.PlayerInfo.IsGuildmaster);
                    DropGuild_Button.gameObject.SetActive(GameInfoManager.instance.PlayerInfo.IsGuildmaster);
                }
                else
                {
                    // In a guild but looking at a different one, only Share stays visible.
                    EditGuildButton_GO.SetActive(false);
                    Join_Button.gameObject.SetActive(false);
                    ApplyToJoin_Button.gameObject.SetActive(false);
                    Share_Button.gameObject.SetActive(true);
                    Leave_Button.gameObject.SetActive(false);
                    DropGuild_Button.gameObject.SetActive(false);
                }
            }
            else
            {
                EditGuildButton_GO.SetActive(false);
                // Not in any guild: Join appears only for OPEN recruitment and Apply only for
                // APPLY_TO_JOIN, so any other type shows neither.
                Join_Button.gameObject.SetActive(GuildInfoToDisplay.Recruitment_Type == LegendaryGlobals.RECRUITMENT_TYPE.OPEN);
                ApplyToJoin_Button.gameObject.SetActive(GuildInfoToDisplay.Recruitment_Type == LegendaryGlobals.RECRUITMENT_TYPE.APPLY_TO_JOIN);
                Share_Button.gameObject.SetActive(false);
                Leave_Button.gameObject.SetActive(false);
                DropGuild_Button.gameObject.SetActive(false);
            }

            // Overrides every branch above for Join only, so a full guild still shows Apply; e.g.
            // with MaxGuildMembers 20 and 20 members, Join is hidden.
            if (GuildInfoToDisplay.Members.Count >= (int)GameInfoManager.instance.ServerDefinitions.MaxGuildMembers)
            {
                Join_Button.gameObject.SetActive(false);
            }

            base.ShowPanel(lastPanel);
        }
    }

    public override void HidePanel()
    {
        base.HidePanel();
    }

    private void OnJoinGuild(bool result)
    {
        if (result)
        {
            // Passes true on, so a successful join ends in a full data reload.
            GuildMembershipChanged(result);
        }
        else
        {
            ImmortalUIManager.instance.LoadingScreen.Hide();
        }
    }

    private void GuildMembershipChanged(bool result)
    {
        // Leave and drop reach here on failure too, so the promo removal, loading-screen hide and
        // move to the store happen either way; only the reload depends on the result.
        AssetManager.instance.PromoDealsManager.RemoveCustomPromoDeal(LegendaryGlobals.PROMO_DEAL.PROMO_DEAL_GUILD);

        ImmortalUIManager.instance.LoadingScreen.Hide();
        ImmortalUIManager.instance.StoreButton_Clicked();

        Debug.Log("GuildMembership changed");
        if (result)
        {
            GameSparksManager.instance.ReloadAllDataFromGamesparks();
        }
        else
        {
            Debug.LogError("GUILD MEMBERSHIP CHANGE FAILED!!!!");
        }
    }

    public void EditGuildButton_Clicked()
    {
        EditGuildProfileWindow window = Utils.CreateGameObject<EditGuildProfileWindow>(EditGuildWindowPrefab, ImmortalUIManager.instance.FrontContentParent.transform, false, false);
        // The window edits the displayed GuildInfo and reports back through OnGuildEdited.
        window.Show(GuildInfoToDisplay, OnGuildEdited);
    }

    private void OnGuildEdited(bool result)
    {
        if (result)
        {
            // Redraws from the player's own guild info rather than GuildInfoToDisplay; the edit
            // button is only shown when the viewed guild is the player's own.
            SetupGuildProfile(GameInfoManager.instance.PlayerInfo.GuildInfo);
            ImmortalUIManager.instance.NotificationPanel.Show("Guild info updated!", 3);
        }
    }

    public void ShareButton_Clicked()
    {
        NativeShare share = new NativeShare();
        share.SetTitle("Join my Guild in Guild Loot!");
        // The shared text carries the displayed guild's ID and the player's name.
        share.SetText("This game is awesome! Come join our guild " + GuildInfoToDisplay.GuildID + "! My username is " + GameInfoManager.instance.PlayerInfo.PlayerName + ". https://play.google.com/store/apps/details?id=com.brivavia.legendary");
        share.SetSubject("Join my guild in Guild Loot!");
        share.Share();
    }

    public void ApplyToJoinButton_Clicked()
    {
        // The prompt starts with a default message; OnApplyToJoin receives the player's choice and
        // the final text.
        AssetManager.instance.SpawnPromptInputFieldWindow(OnApplyToJoin, "Apply to " + GuildInfoToDisplay.GuildID, "Apply", "I want to join your guild and help bring it to glory!");
    }

    private void OnApplyToJoin(bool result, string _message)
    {
        if (result)
        {
            // The message is addressed to the guild's ID and carries the sender's player ID.
            GameSparksManager.instance.SendInboxMessage(PlayerInbox.MESSAGE_TYPE.GUILD_APPLY_TO_JOIN, _message, GuildInfoToDisplay.GuildID, GameInfoManager.instance.PlayerInfo.PlayerID, OnSendInboxMessage);
        }
    }

    private void OnSendInboxMessage(bool result)
    {
        if (result)
        {
            ImmortalUIManager.instance.NotificationPanel.Show("Application to " + GuildInfoToDisplay.GuildID + " sent!", 3);
            // Hides Apply after a sent application until the next ShowPanel resets the buttons.
            ApplyToJoin_Button.gameObject.SetActive(false);
        }
    }

    public void SetupGuildProfile(GuildInfo _guildInfo)
    {
        // Stored even when null, which makes a later ShowPanel do nothing.
        GuildInfoToDisplay = _guildInfo;
        if (_guildInfo != null)
        {
            // Clears the old headers and entries so a redraw doesn't append to the previous list.
            Utils.DestroyAllChildren(Guildmembers_List_GO.transform);
            GuildID = _guildInfo.GuildID;
            Guild_Name.text = GuildID;
            Guild_Description_Text.text = _guildInfo.Description;
            Guild_Country_Image.sprite = AssetManager.instance.CountryManager.GetCountry(_guildInfo.CountryId).Flag_Icon;
            Guild_InviteType_Text.text = Utils.GetLocalizedText("RecruitmentType", _guildInfo.Recruitment_Type.ToString());
            // Shows members out of the server maximum, e.g. "12/20".
            GuildmembersCount_Text.text = _guildInfo.Members.Count + "/" + GameInfoManager.instance.ServerDefinitions.MaxGuildMembers.ToString();

            bool promotionIsEmpty = true;
            // For every promotion value in enum order, adds a header followed by the members
            // holding that promotion; the member list is walked once per value.
            foreach (LegendaryGlobals.GUILD_PROMOTION promotion in Utils.GetEnumValues<LegendaryGlobals.GUILD_PROMOTION>())
            {
                // Reset for each promotion, so an earlier group's members don't keep an empty
                // header alive.
                promotionIsEmpty = true;
                PromotionTitle promotionTitle = Utils.CreateGameObject<PromotionTitle>(PromotionTitle_Prefab, Guildmembers_List_GO.transform, false, false);
                promotionTitle.TitleName = Utils.GetLocalizedText("GuildPromotion", promotion.ToString());
                foreach (GuildmemberInfo member in _guildInfo.Members)
                {
                    if (member.Promotion == promotion)
                    {
                        GuildmemberEntryUI entry = Utils.CreateGameObject<GuildmemberEntryUI>(GuildmemberEntry_Prefab, Guildmembers_List_GO.transform, false, false);
                        entry.GuildmemberInfo = member;
                        promotionIsEmpty = false;
                        // Clicking an entry opens that member's player profile.
                        entry.OnButtonClicked += OnGuildMemberEntryClicked;
                    }
                }
                if (promotionIsEmpty)
                {
                    // The header is created before the members are checked, so an empty group's
                    // header is removed afterwards.
                    Destroy(promotionTitle.gameObject);
                }
            }
        }
    }

    private void OnGuildMemberEntryClicked(GuildmemberEntryUI entry)
    {
        // Builds a minimal PlayerInfo from the member's ID, name, online state and last login,
        // with the UI manager's LastPanel as the panel to return to.
        PlayerInfo playerInfoToShow = new PlayerInfo(entry.GuildmemberInfo.PlayerID, entry.GuildmemberInfo.PlayerName, entry.GuildmemberInfo.IsOnline, entry.GuildmemberInfo.LastLoginDate);
        ImmortalUIManager.instance.PlayerProfilePanel.SetAndShowPanel(playerInfoToShow, ImmortalUIManager.instance.LastPanel);
    }
}
