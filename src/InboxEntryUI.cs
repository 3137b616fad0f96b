using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One inbox row for a gift item. Opening it shows the item description, where it is claimed; the
/// row removes itself once its item has left the inbox.
/// </summary>
public class InboxEntryUI : MonoBehaviour
{
    public Text Title_Text;
    public Text When_Text;
    public Text Who_Text;
    public GameObject ItemPlace_GO;
    public GameObject GenericReward_Prefab;

    private PlayerInbox.InboxItem inboxItem;
    private PlayerInbox Inbox;

    public PlayerInbox.InboxItem InboxItem
    {
        get
        {
            return inboxItem;
        }

        set
        {
            inboxItem = value;

            Title_Text.text = inboxItem.Title;
            When_Text.text = Utils.GetTimePassedSinceTimestamp(inboxItem.When);
            Who_Text.text = inboxItem.Who;

            Utils.DestroyAllChildren(ItemPlace_GO.transform);
            Utils.CreateGameObject<GenericRewardUI>(GenericReward_Prefab, ItemPlace_GO.transform).Item = inboxItem.GameItem;

            if (Inbox != null)
                Inbox.OnItemRemoved -= OnItemRemoved;
            Inbox = GameInfoManager.instance.PlayerInbox;
            Inbox.OnItemRemoved += OnItemRemoved;
        }
    }

    public void OpenButtonClicked()
    {
        GetComponentInParent<InboxPanel>().ShowItemDescription(InboxItem);
    }

    private void OnItemRemoved()
    {
        if (!Inbox.InboxItems.Contains(inboxItem))
            Destroy(gameObject);
    }

    public void OnDestroy()
    {
        if (Inbox != null)
            Inbox.OnItemRemoved -= OnItemRemoved;
    }
}
