/*
 * Defines serializable chat entry data and a scroller cell base for an EnhancedScroller list, plus
 * the guild chat menu panel. The panel subscribes to GameInfoManager's new-message event in Start
 * and unsubscribes in OnDestroy. A new message is added to the scroller only while the guild panel
 * is the active main panel. The full history from GameInfoManager.GuildChatMessages is loaded into
 * ScrollerController each time the fade-out finishes, and the unread counter label is cleared. The
 * market and treasury buttons show the loading screen, request data through GameSparksManager, and
 * their callbacks set up and show the target panel, then hide the loading screen.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using UnityEngine.UI;
using System;


[System.Serializable]
public class ChatData
{
    public float cellSize;

    
}

[System.Serializable]
public class PlayerChatMessageData : ChatData
{
    public ChatMessageInfo Message;

    
}

[System.Serializable]
public class SystemChatMessageData : ChatData
{
    public ChatMessageInfo Message;

    

}


public class GuildChatEntryUI : EnhancedScrollerCellView
{
    public RectTransform textRectTransform;
    public RectOffset textBuffer;
    protected ChatData ScrollerData;


    /// <summary>
    /// The base version only stores the data; it does not use textRectTransform or textBuffer.
    /// </summary>
    public virtual void SetData(ChatData _data)
    {
        this.ScrollerData = _data;
    }

}

public class GuildChatPanel : MenuPanel
{
    public GameObject GuildChatEntry_Prefab;

    public GameObject ChatMessagesList_GO;

    public ScrollRect GuildMessagesList_Scroll;

    public Text GuildName_Text;

    public Text OnlineMembers_Text;
    public Image Country_Image;

    public InputField ChatMessageInput;
   
    public ScrollerController ScrollerController;

    string LastSendMessage;



    public void Update()
    {
    }

    public void Start()
    {
        // The handler stays attached while the panel is hidden, so every new message reaches
        // AddMessageToChatManualy, which filters by the active panel.
        GameInfoManager.instance.OnNewGuildMessageAdded += AddMessageToChatManualy;

    }

    public override void ShowPanel(MenuPanel lastPanel)
    {
        GuildName_Text.text = GameInfoManager.instance.PlayerInfo.GuildInfo.GuildID;
        Country_Image.sprite = AssetManager.instance.CountryManager.GetCountry(GameInfoManager.instance.PlayerInfo.GuildInfo.CountryId).Flag_Icon;
        // Shows online members over all members, for example 3 of 10 as "3/10".
        OnlineMembers_Text.text = GameInfoManager.instance.PlayerInfo.GuildInfo.NumberOfOnlineMembers().ToString() + "/" + GameInfoManager.instance.PlayerInfo.GuildInfo.Members.Count.ToString();

        // The header fields are filled before the base panel is shown.
        base.ShowPanel(lastPanel);


    }

    public override void OnFadeOutFinished()
    {
        // The scroller is given the whole message list again on every fade-out finish.
        ShowChatHistory();
        base.OnFadeOutFinished();
    }

    public void OnDestroy()
    {
        GameInfoManager.instance.OnNewGuildMessageAdded -= AddMessageToChatManualy;
    }

    public void ShowChatHistory()
    {
        Debug.Log("Znovu pridava vsechn entries do chatu....");
        ScrollerController.AddInitEntries(GameInfoManager.instance.GuildChatMessages);
        // The unread count is cleared because the history is now on screen.
        ImmortalUIManager.instance.GuildMessageCountLabel.Clear();
    }

    public void AddMessageToChatManualy(ChatMessageInfo _messageToAdd)
    {
        Debug.Log("Pridava novou message");
        // Messages that arrive while another main panel is active are not added to the scroller
        // here.
        if (ImmortalUIManager.instance.ActiveMainPanelType == ImmortalUIManager.TRANSITION_TYPE.OPEN_GUILD)
        {
            Debug.Log("Ok ses v chatu, pridavam manualne message do chatu");
            ScrollerController.AddEntry(_messageToAdd);
            ImmortalUIManager.instance.GuildMessageCountLabel.Clear();
        }
        else
        {
            Debug.Log("Aha nejsi v chatu, nic nedelam");
        }
    }

    public void OnMessageSubmited(string _message)
    {
        if ((_message != string.Empty) || (_message != string.Empty))
        {
            GameSparksManager.instance.SendGuildMessage(_message);
            // The input is cleared right after the send request, without waiting for a reply.
            ChatMessageInput.text = string.Empty;
        }


    }

    public void GuildInfoButtonClicked()
    {
        ImmortalUIManager.instance.GuildProfilePanel.SetupGuildProfile(GameInfoManager.instance.PlayerInfo.GuildInfo);
        ImmortalUIManager.instance.GuildProfilePanel.ShowPanel(this);
    }

    public void SendGiftButtonClicked()
    {
        MainMenuManager.instance.InventoryWindow.ShowPanel(this, true);
    }

    public void MarketClicked()
    {
        // The loading screen stays up until OnGetGuildMarket hides it.
        ImmortalUIManager.instance.LoadingScreen.Show();
        GameSparksManager.instance.GetGuildMarket(OnGetGuildMarket);
    }

    private void OnGetGuildMarket(GuildMarket guildMarket)
    {
        Debug.Log("market sem dostal");
        MainMenuManager.instance.GuildMarketPanel.Setup(guildMarket);
        MainMenuManager.instance.GuildMarketPanel.ShowPanel(this);
        ImmortalUIManager.instance.LoadingScreen.Hide();
    }

    public void GuildTreasuryClicked()
    {
        // Looks up the local player's guild rank by PlayerID.
        LegendaryGlobals.GUILD_PROMOTION myGuildPromotion = GameInfoManager.instance.PlayerInfo.GuildInfo.GetGuildMember(GameInfoManager.instance.PlayerInfo.PlayerID).Promotion;

        // Only Baron, Guildmaster and Judge may open the treasury; other ranks get a notification
        // and no request is sent.
        if (myGuildPromotion == LegendaryGlobals.GUILD_PROMOTION.BARON || myGuildPromotion == LegendaryGlobals.GUILD_PROMOTION.GUILDMASTER || myGuildPromotion == LegendaryGlobals.GUILD_PROMOTION.JUDGE)
        {
            ImmortalUIManager.instance.LoadingScreen.Show();
            GameSparksManager.instance.GetGuildTreasury(OnGetGuildTreasury);
        }
        else
        {
            ImmortalUIManager.instance.NotificationPanel.Show("Only Guildmaster, Judges or Barons have access to Guild Treasury!", 3);
        }
    }

    private void OnGetGuildTreasury(GuildTreasury guildTreasury)
    {
        MainMenuManager.instance.GuildTreasuryPanel.Setup(guildTreasury);
        MainMenuManager.instance.GuildTreasuryPanel.ShowPanel(this);
        ImmortalUIManager.instance.LoadingScreen.Hide();
    }
}
