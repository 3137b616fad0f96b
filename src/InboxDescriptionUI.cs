using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Detail popup for one inbox gift. Claiming asks the server to consume it, grants what the server
/// returns and removes the gift from the inbox.
/// </summary>
public class InboxDescriptionUI : MonoBehaviour
{
    public Text Title_Text;
    public Text Description_Text;
    public Text Who_Text;
    public GameObject ItemPlace_GO;
    public GameObject GenericReward_Prefab;

    private PlayerInbox.InboxItem item;

    public PlayerInbox.InboxItem Item
    {
        get
        {
            return item;
        }

        set
        {
            item = value;

            Title_Text.text = item.Title;
            Description_Text.text = item.Description;
            Who_Text.text = item.Who;

            Utils.DestroyAllChildren(ItemPlace_GO.transform);
            Utils.CreateGameObject<GenericRewardUI>(GenericReward_Prefab, ItemPlace_GO.transform).Item = item.GameItem;
        }
    }

    public void ClaimButton_Clicked()
    {
        GameSparksManager.instance.ConsumeInboxItem(item.ItemUID, OnInboxItemConsumed);
    }

    /// <summary>
    /// The reply is empty when the claim failed; the gift then stays in the inbox.
    /// </summary>
    private void OnInboxItemConsumed(GameItems rewards)
    {
        if (rewards.Items.Count == 0)
            return;

        rewards.GiveContent(true, false, true);

        PlayerInbox inbox = GameInfoManager.instance.PlayerInbox;
        inbox.RemoveItem(item.ItemUID);
        if (inbox.OnItemRemoved != null)
            inbox.OnItemRemoved();

        Destroy(gameObject);
    }

    public void BackButtonClicked()
    {
        Destroy(gameObject);
    }
}
