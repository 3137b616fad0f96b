/*
 * Draws one system chat message: SetData shows body and age on a yellow background, then forces a
 * canvas update and stores the measured text height plus padding as the cell size the scroller
 * reads.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SystemChatMessageUI : GuildChatEntryUI
{
    public Text Body_Text;
    public Text Timestamp_Text;

    public Image Back_Image;
    private SystemChatMessageData Data;

    public override void SetData(ChatData _data)
    {
        base.SetData(_data);

        Data = _data as SystemChatMessageData;

        Body_Text.text = Data.Message.Body;
        Timestamp_Text.text = Data.Message.TimeSinceWritten();

        Back_Image.color = Color.yellow;
        Canvas.ForceUpdateCanvases();
        _data.cellSize = textRectTransform.rect.height + textBuffer.top + textBuffer.bottom;
    }
}
