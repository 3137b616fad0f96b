using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unread badge on the inbox button. Items and messages pushed by the server raise it; InboxPanel
/// sets it from the loaded inbox, and each claimed or removed entry lowers it.
/// </summary>
public class InboxMessageCountLabel : MonoBehaviour
{
    public Text Count_Text;

    int messageCount = 0;

    public int MessageCount
    {
        get
        {
            return messageCount;
        }
        set
        {
            messageCount = Mathf.Max(0, value);
            Count_Text.text = messageCount > 0 ? messageCount.ToString() : string.Empty;
        }
    }

    void Start()
    {
        GameSparksManager.instance.OnInboxItemRecieved += OnInboxItemRecieved;
        GameSparksManager.instance.OnDailyStagedRewardRecieved += OnInboxItemRecieved;
    }

    void OnDestroy()
    {
        if (GameSparksManager.instance != null)
        {
            GameSparksManager.instance.OnInboxItemRecieved -= OnInboxItemRecieved;
            GameSparksManager.instance.OnDailyStagedRewardRecieved -= OnInboxItemRecieved;
        }
    }

    void OnInboxItemRecieved()
    {
        MessageCount++;
    }
}
