using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unread badge on the guild button: counts chat messages that arrive while the guild screen is not
/// the open main panel. The guild chat clears it when it shows the messages.
/// </summary>
public class GuildMessageCountLabel : MonoBehaviour
{
    public Text Count_Text;

    int MessageCount = 0;

    void Start()
    {
        GameInfoManager.instance.OnNewGuildMessageAdded += OnNewGuildMessageAdded;
    }

    void OnDestroy()
    {
        if (GameInfoManager.instance != null)
        {
            GameInfoManager.instance.OnNewGuildMessageAdded -= OnNewGuildMessageAdded;
        }
    }

    void OnNewGuildMessageAdded(ChatMessageInfo message)
    {
        if (ImmortalUIManager.instance.ActiveMainPanelType != ImmortalUIManager.TRANSITION_TYPE.OPEN_GUILD)
        {
            MessageCount++;
            Count_Text.text = MessageCount.ToString();
        }
    }

    public void Clear()
    {
        MessageCount = 0;
        Count_Text.text = string.Empty;
    }
}
