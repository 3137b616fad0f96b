/*
 * Shows one inbox message as a list row and turns it into a prompt window when opened. The
 * prompt's buttons drive server calls through GameSparksManager. Setting MessageItem fills the
 * title, elapsed-time and sender texts, and OpenButtonClicked picks the prompt text and its
 * handler from the message type. Each handler path that ends a message calls
 * RemovePlayerInboxMessage. Its callback, OnMessageRemoved, drops the item from the local
 * PlayerInbox and destroys this row only when the server reports success. The message item must be
 * assigned before the row is clicked, because every handler reads it.
 */
using UnityEngine;
using UnityEngine.UI;

public class InboxMessageEntryUI : MonoBehaviour
{
    //Classes
    public Text Title_Text;
    public Text When_Text;
    public Text Who_Text;
    /// <summary>
    /// Message item we represent
    /// </summary>
    private PlayerInbox.MessageItem messageItem;

    //Methods
    /// <summary>
    /// Message item we represent
    /// </summary>
    public PlayerInbox.MessageItem MessageItem
    {
        get
        {
            return messageItem;
        }

        // Besides storing the item, the setter re-renders all three texts, so assigning again
        // refreshes the row. The title is a localized term in the "InboxMessageType" category,
        // keyed by the enum value's name.
        set
        {
            messageItem = value;

            //Name
            Title_Text.text = Utils.GetLocalizedText("InboxMessageType", MessageItem.MessageType.ToString());

            //When
            When_Text.text = Utils.GetTimePassedSinceTimestamp(MessageItem.When);

            //Who
            Who_Text.text = MessageItem.Who;
        }
    }

    public void OpenButtonClicked()
    {
        // Message types without a case here open nothing. Promotion, demotion and
        // accepted-application messages pass only a first button label to OnPromotionMessage, so
        // any click dismisses them. Invitations and join requests get three buttons: info, accept
        // and reject.
        switch (MessageItem.MessageType)
        {
            case PlayerInbox.MESSAGE_TYPE.GUILD_PROMOTION:
                {
                    // Both the old and new rank are looked up in the "GuildPromotion" localization
                    // category and wrapped in rich-text color tags.
                    AssetManager.instance.SpawnPromptAdvancedWindow(OnPromotionMessage,
                        "Your loyalty and great performance earned you a promotion! You were promoted from <color=\"orange\">" + Utils.GetLocalizedText("GuildPromotion",MessageItem.PromotionFrom) + "</color> to <color=\"orange\">" + Utils.GetLocalizedText("GuildPromotion", MessageItem.PromotionTo) + "</color> !",
                        "Great!", null, null);
                    break;
                }
            case PlayerInbox.MESSAGE_TYPE.GUILD_DEMOTION:
                {
                    AssetManager.instance.SpawnPromptAdvancedWindow(OnPromotionMessage,
                    "You were demoted from <color=\"orange\">" + Utils.GetLocalizedText("GuildPromotion", MessageItem.PromotionFrom) + "</color> to <color=\"orange\">" + Utils.GetLocalizedText("GuildPromotion", MessageItem.PromotionTo) + "</color> !",
                    "Will try harder!", null, null);
                    break;
                }

            case PlayerInbox.MESSAGE_TYPE.GUILD_INVITATION:
                {
                    // The sender name, guild id and message body are inserted into the rich-text
                    // markup as they stand.
                    AssetManager.instance.SpawnPromptAdvancedWindow(OnGuildInvitation,
                        MessageItem.Who + " invites you to join <color=\"orange\">" + MessageItem.GuildId + "</color> guild!" +
                        "\n\n\"<color=\"gray\">" + MessageItem.Message + "\"</color>", "Guild Info", "Accept", "Reject");

                    break;
                }
            case PlayerInbox.MESSAGE_TYPE.GUILD_APPLY_TO_JOIN:
                {
                    AssetManager.instance.SpawnPromptAdvancedWindow(OnGuildApplyToJoin,
                       " <color=\"orange\">" + MessageItem.Who + "</color> want to join your guild! Do you want this player to join your guild?" +
                       "\n\n\"<color=\"gray\">" + MessageItem.Message + "\"</color>", "Player Info", "Accept", "Reject");

                    break;
                }

            case PlayerInbox.MESSAGE_TYPE.GUILD_APPLY_TO_JOIN_ACCEPTED:
                {
                    AssetManager.instance.SpawnPromptAdvancedWindow(OnPromotionMessage,
                       " <color=\"orange\">" + MessageItem.Who + "</color> accepted your appliance! You are now a member of <color=\"orange\"> "+ MessageItem.GuildId + "</color> guild",
                       "Wow!", null, null);

                    break;
                }
        }
    }

    /// <summary>
    /// Answers another player's request to join our guild. The first button only opens the
    /// applicant's profile and keeps the message. The second accepts the request behind the loading
    /// screen. The third deletes the message without answering.
    /// </summary>
    void OnGuildApplyToJoin(PromptWindowAdvanced.OPTION_CHOOSEN option)
    {
        switch (option)
        {
            case PromptWindowAdvanced.OPTION_CHOOSEN.FIRST_BUTTON:
                {
                    GameSparksManager.instance.GetPlayerInfo(MessageItem.WhoId, OnGetPlayer);
                    break;
                }
            case PromptWindowAdvanced.OPTION_CHOOSEN.SECOND_BUTTON:
                {
                    ImmortalUIManager.instance.LoadingScreen.Show();
                    GameSparksManager.instance.AcceptApplyToJoin(MessageItem.ItemUID, OnAcceptApplyToJoin);
                    break;
                }
            case PromptWindowAdvanced.OPTION_CHOOSEN.THIRD_BUTTON:
                {
                    GameSparksManager.instance.RemovePlayerInboxMessage(MessageItem.ItemUID, OnMessageRemoved);
                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// Answers an invitation to another guild with the same three-button pattern. Info fetches the
    /// guild by GuildId, accept joins it, and reject only removes the message.
    /// </summary>
    void OnGuildInvitation(PromptWindowAdvanced.OPTION_CHOOSEN option)
    {
        switch(option)
        {
            case PromptWindowAdvanced.OPTION_CHOOSEN.FIRST_BUTTON:
                {
                    GameSparksManager.instance.GetGuild(MessageItem.GuildId, OnGetGuild);
                    break;
                }
            case PromptWindowAdvanced.OPTION_CHOOSEN.SECOND_BUTTON:
                {
                    ImmortalUIManager.instance.LoadingScreen.Show();
                    GameSparksManager.instance.JoinGuild(MessageItem.GuildId, OnGuildJoined);
                    break;
                }
            case PromptWindowAdvanced.OPTION_CHOOSEN.THIRD_BUTTON:
                {
                    GameSparksManager.instance.RemovePlayerInboxMessage(MessageItem.ItemUID, OnMessageRemoved);
                    break;
                }
            default:
                break;
        }
    }


    /// <summary>
    /// Runs when the server answers the accept call. The loading screen is hidden and the message
    /// removed whether or not accepting worked. Only on success is a GUILD_APPLY_TO_JOIN_ACCEPTED
    /// message sent back to the applicant (WhoId), carrying our own guild id.
    /// </summary>
    void OnAcceptApplyToJoin(bool result)
    {
        ImmortalUIManager.instance.LoadingScreen.Hide();
        GameSparksManager.instance.RemovePlayerInboxMessage(MessageItem.ItemUID, OnMessageRemoved);

        if (result)
        {
            //Send message back that we accepted
            GameSparksManager.instance.SendInboxMessage(PlayerInbox.MESSAGE_TYPE.GUILD_APPLY_TO_JOIN_ACCEPTED, "Welcome to our guild!", GameInfoManager.instance.PlayerInfo.GuildInfo.GuildID, MessageItem.WhoId);
        }
    }

    /// <summary>
    /// Runs when the join attempt returns. It hides the loading screen and removes the invitation
    /// whatever the outcome. On success it drops the guild promo deal, reopens the store so its
    /// guild offers are rebuilt, and reloads all player data from the server.
    /// </summary>
    void OnGuildJoined(bool result)
    {

        ImmortalUIManager.instance.LoadingScreen.Hide();
        GameSparksManager.instance.RemovePlayerInboxMessage(MessageItem.ItemUID, OnMessageRemoved);

        if (result)
        {
            //Remove GuildPromo from any store
            AssetManager.instance.PromoDealsManager.RemoveCustomPromoDeal(LegendaryGlobals.PROMO_DEAL.PROMO_DEAL_GUILD);

            //Reload Store Guild Offers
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
    }

    /// <summary>
    /// Shared callback for every removal request. If the server reports failure, the message stays
    /// both in PlayerInbox and on screen and can be opened again.
    /// </summary>
    void OnMessageRemoved(bool result)
    {
        if (result)
        {
            GameInfoManager.instance.PlayerInbox.RemoveMessage(MessageItem.ItemUID);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Opens the applicant's profile with LastPanel as the panel to go back to.
    /// </summary>
    void OnGetPlayer(PlayerInfo playerInfo)
    {
        ImmortalUIManager.instance.PlayerProfilePanel.SetAndShowPanel(playerInfo,ImmortalUIManager.instance.LastPanel);
    }

    /// <summary>
    /// The guild profile is filled first and then shown, returning to LastPanel.
    /// </summary>
    void OnGetGuild(GuildInfo guildInfo)
    {
        ImmortalUIManager.instance.GuildProfilePanel.SetupGuildProfile(guildInfo);
        ImmortalUIManager.instance.GuildProfilePanel.ShowPanel(ImmortalUIManager.instance.LastPanel);
    }

    /// <summary>
    /// The chosen option is ignored, so any button dismisses the message and deletes it.
    /// </summary>
    void OnPromotionMessage(PromptWindowAdvanced.OPTION_CHOOSEN result)
    {
        //Remove message on any click
        GameSparksManager.instance.RemovePlayerInboxMessage(messageItem.ItemUID, OnMessageRemoved);
    }
}
