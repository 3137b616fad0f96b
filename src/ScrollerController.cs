/*
 * Feeds guild chat messages to an EnhancedScroller as its delegate: each message becomes player or
 * system chat data, and the scroller asks for the count, size and view of each index. Sizes start
 * at zero and are measured when a view runs SetData, so ResizeScroller reloads twice and every
 * change then jumps to the last message. Start creates the list, so it has to run before Clear or
 * any Add call.
 */
using System.Collections.Generic;
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using EnhancedUI;

public class ScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
    private SmallList<ChatData> _data;

    #region Inspector
    public EnhancedScroller myScroller;
    public EnhancedScrollerCellView PlayerMessageEntryPrefab;
    public EnhancedScrollerCellView SystemMessageEntryPrefab;
    #endregion Inspector

    public void Clear()
    {
        Debug.Log("Clearuju Scroller");
        _data.Clear();
        myScroller.ClearAll();
        myScroller.ScrollPosition = 0;
        ResizeScroller();
        myScroller.JumpToDataIndex(_data.Count - 1);
    }

    public void AddInitEntries(List<ChatMessageInfo> _messages)
    {
        // Replaces the whole history with the given messages.
        _data.Clear();
        myScroller.ClearAll();
        myScroller.ScrollPosition = 0;
        foreach (ChatMessageInfo message in _messages)
        {
            if (message.IsSpecialMessage)
            {
                SystemChatMessageData data = new SystemChatMessageData { Message = message };
                _data.Add(data);
            }
            else
            {
                PlayerChatMessageData data = new PlayerChatMessageData { Message = message };
                _data.Add(data);
            }
        }
        ResizeScroller();
        myScroller.JumpToDataIndex(_data.Count - 1);
    }

    public void AddEntry(ChatMessageInfo _message)
    {
        myScroller.ClearAll();
        myScroller.ScrollPosition = 0;
        // Every stored size is reset to zero so all cells are measured again on the next reload.
        for (int i = 0; i < _data.Count; i++)
        {
            _data[i].cellSize = 0;
        }
        if (_message.IsSpecialMessage)
        {
            SystemChatMessageData data = new SystemChatMessageData { cellSize = 0, Message = _message };
            _data.Add(data);
        }
        else
        {
            PlayerChatMessageData data = new PlayerChatMessageData { cellSize = 0, Message = _message };
            _data.Add(data);
        }
        ResizeScroller();
        myScroller.JumpToDataIndex(_data.Count - 1);
    }

    void Start()
    {
        _data = new SmallList<ChatData>();
        myScroller.Delegate = this;
    }

    public void OnDestroy()
    {
        myScroller.Delegate = null;
    }

    private void ResizeScroller()
    {
        //Called to fix bug with unity content size filter
        //https://docs.unity3d.com/Manual/UISize.html
        //note: IMPORTANT: This is also somewhat dependant on the 
        //parent canvas. It MUST be in auto resize to work properly
        RectTransform rect = myScroller.GetComponent<RectTransform>();
        Vector2 RemSizeDelta = rect.sizeDelta;

        // With the height at float.MaxValue the first reload can create and measure views for the
        // cells, and the second reload at the real height uses those measured sizes.
        rect.sizeDelta = new Vector2(RemSizeDelta.x, float.MaxValue);
        myScroller.ReloadData();

        rect.sizeDelta = RemSizeDelta;
        myScroller.ReloadData();

    }

    #region enhanced scroll delegate
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return _data.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        // Zero until a cell view has measured this entry in SetData.
        float RemCellSize = _data[dataIndex].cellSize;
        return RemCellSize;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        GuildChatEntryUI cellView = null;


        // The view prefab is chosen by the data's type, player or system.
        if (_data[dataIndex] is PlayerChatMessageData)
        {
            cellView = scroller.GetCellView(PlayerMessageEntryPrefab) as PlayerChatMessageUI;
        }
        else if (_data[dataIndex] is SystemChatMessageData)
        {
            cellView = scroller.GetCellView(SystemMessageEntryPrefab) as SystemChatMessageUI;
        }

        cellView.SetData(_data[dataIndex]);


        return cellView;
    }
    #endregion
}
