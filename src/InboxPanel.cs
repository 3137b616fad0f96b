/*
 * Main inbox screen, which builds its list of rows under InboxList_GO. It first fetches the inbox
 * from the server when the local copy is marked dirty. The list is rebuilt from scratch each time
 * in a fixed order: rate-me entry, available daily staged rewards, messages, inbox items, and last
 * the inventory button. ShowItemDescription opens a detail card for an inbox item.
 */
using UnityEngine;

public class InboxPanel : MenuPanel
{
    //Classes
    public GameObject InboxList_GO;
    public GameObject InboxMessageEntryIU_Prefab;
    public GameObject InboxEntryIU_Prefab;
    public GameObject InboxRateMeEntryIU_Prefab;
    public GameObject InboxDescription_Prefab;
    public GameObject InboxDescriptionPlace_GO;
    public GameObject InventoryButtonPrefab;
    public GameObject DialyStagedReward_Prefab;

    //Methods
    /// <summary>
    /// Displays us
    /// </summary>
    /// <param name="lastPanel"></param>
    public override void ShowPanel(MenuPanel lastPanel)
    {
        // With clean data the rows are spawned at once. Otherwise the loading screen covers the
        // panel until OnInboxRetrieved spawns them. The panel itself is shown immediately in both
        // cases.
        if(!GameInfoManager.instance.PlayerInbox.IsInboxDirty)
        {
            SpawnItems();    
        }
        else
        {

            //Call Api to retrive all message info
            ImmortalUIManager.instance.LoadingScreen.Show();
            GameSparksManager.instance.GetPlayerInbox(OnInboxRetrieved);
        }

        base.ShowPanel(lastPanel);
    }

    void SpawnItems()
    {
        // Clears the previous rows so that showing the panel again does not duplicate entries.
        Utils.DestroyAllChildren(InboxList_GO.transform);

        //FIRST SPAWN UNIQUES!

        //RATE ME
        if(GameInfoManager.instance.PlayerInfo.PlayerDataExtended.PlayerRank>= GameInfoManager.instance.ServerDefinitions.MinimumRankForRateMeToShow)
        {
            if(GameInfoManager.instance.PlayerInfo.PlayerDataExtended.RateMeRewardClaimed== LegendaryGlobals.RateMe.REWARD_NOT_CLAIMED)
            {
                //Show Rate Me only if we dont did it yet
                InboxRateMeEntryUI inboxRateMeEntryUI = Utils.CreateGameObject<InboxRateMeEntryUI>(InboxRateMeEntryIU_Prefab, InboxList_GO.transform);
            }
        }

        //Spawn Daily Staged Rewards
        foreach(DailyStagedRewards.DailyStagedReward dailyStagedReward in GameInfoManager.instance.PlayerInfo.PlayerDataExtended.DailyStagedRewards.DailyStagedRewardList)
        {
            // Only rewards whose IsAvailable returns true get a row.
            if(dailyStagedReward.IsAvailable())
            {
                DailyStagedRewardEntryUI dailyStagedRewardEntryUI = Utils.CreateGameObject<DailyStagedRewardEntryUI>(DialyStagedReward_Prefab, InboxList_GO.transform);
                dailyStagedRewardEntryUI.DailyStagedReward = dailyStagedReward;
            }

        }

        //Then All messages From via API
        foreach (PlayerInbox.MessageItem item in GameInfoManager.instance.PlayerInbox.MessagesItems)
        {
            //Create gameObject for that 
            InboxMessageEntryUI messageeEntryUI = Utils.CreateGameObject<InboxMessageEntryUI>(InboxMessageEntryIU_Prefab, InboxList_GO.transform);
            messageeEntryUI.MessageItem = item;
        }

        foreach (PlayerInbox.InboxItem item in GameInfoManager.instance.PlayerInbox.InboxItems)
        {
            //Create gameObject for that 
            InboxEntryUI entryUI = Utils.CreateGameObject<InboxEntryUI>(InboxEntryIU_Prefab, InboxList_GO.transform);

            entryUI.InboxItem = item;
        }

        //At the end spawn INVENTORY
        InventoryButton inventoryButton = Utils.CreateGameObject<InventoryButton>(InventoryButtonPrefab, InboxList_GO.transform);
        // The inventory button is given this panel so the inventory can return here.
        inventoryButton.ParentPanel = this;
    }

    void OnInboxRetrieved()
    {
        // Clearing the dirty flag lets later ShowPanel calls reuse the cached inbox without a
        // server call.
        GameInfoManager.instance.PlayerInbox.IsInboxDirty = false;
        ImmortalUIManager.instance.LoadingScreen.Hide();

        //Update UnreadMessages
        ImmortalUIManager.instance.InboxMessageCountLabel.MessageCount = GameInfoManager.instance.PlayerInbox.InboxItems.Count + GameInfoManager.instance.PlayerInfo.PlayerDataExtended.DailyStagedRewards.ClaimableRewardsCount();
        SpawnItems();
    }

    /// <param name="inboxToShow"></param>
    public void ShowItemDescription(PlayerInbox.InboxItem inboxToShow)
    {
        // The card is parented to the UI's front content parent, so it appears above the list
        // rather than inside it.
        InboxDescriptionUI inboxDescriptionUI = Utils.CreateGameObject<InboxDescriptionUI>(InboxDescription_Prefab, ImmortalUIManager.instance.FrontContentParent.transform);
        inboxDescriptionUI.Item = inboxToShow;

    }

    public override void HidePanel()
    {
        base.HidePanel();
    }
}
