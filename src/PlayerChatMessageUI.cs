/*
 * Draws one player chat message in the chat scroller. SetData fills body, age and name, takes
 * portrait and class-colored border from the sender's guild member record or NONE defaults when it
 * is missing, then measures the laid-out text and writes the cell height back into the data that
 * ScrollerController reads.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerChatMessageUI : GuildChatEntryUI
{
    public Text PlayerName_Text;
    public TextMeshProUGUI Body_Text;
    public Text Timestamp_Text;

    public Image PlayerPortrait;
    public Image PlayerPortraitClassBorder;

    public Image Back_Image;
    private PlayerChatMessageData Data;

    public override void SetData(ChatData _data)
    {
        base.SetData(_data);

        Data = _data as PlayerChatMessageData;

        Body_Text.text = Data.Message.Body;
        Timestamp_Text.text = Data.Message.TimeSinceWritten();

        PlayerName_Text.text = Data.Message.PlayerName;
        if (Data.Message.GuildMember != null)
        {
            PlayerPortraitClassBorder.color = Utils.GetColorByHeroClass(Data.Message.GuildMember.HeroClass);
            PlayerPortrait.sprite = AssetManager.instance.GameItemsManager.GetGameItem(Data.Message.GuildMember.PlayerPortraitId).GetPortrait();
        }
        else
        {
            PlayerPortrait.sprite = AssetManager.instance.GameItemsManager.GetGameItem(LegendaryGlobals.ITEM_ID.NONE).GetPortrait();
            PlayerPortraitClassBorder.color = Utils.GetColorByHeroClass(LegendaryGlobals.HERO_CLASS.NONE);
        }

        // Forces a layout pass so the text rect height reflects the new body before it is
        // measured.
        Canvas.ForceUpdateCanvases();
        // E.g. a text 80 high with buffers of 10 at top and bottom gives a cell size of 100.
        _data.cellSize = textRectTransform.rect.height + textBuffer.top + textBuffer.bottom;
    }

    //button click
    public void ButtonClicked()
    {
        // Messages without a guild member record open no profile; the profile returns to the guild
        // window.
        if (Data.Message.GuildMember != null)
        {
            PlayerInfo playerInfoToShow = new PlayerInfo(Data.Message.GuildMember.PlayerID, Data.Message.GuildMember.PlayerName, Data.Message.GuildMember.IsOnline, Data.Message.GuildMember.LastLoginDate);
            ImmortalUIManager.instance.PlayerProfilePanel.SetAndShowPanel(playerInfoToShow, MainMenuManager.instance.GuildWindow);
        }
    }
}
