using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists the guild's market offers and lets the player put up an offer of their own: one of their
/// tradeable items in exchange for another tradeable item.
/// </summary>
public class GuildMarketPanel : MenuPanel
{
    public GameObject Offers_GO;
    public GameObject OfferEntry_Prefab;
    public Button CreateOffer_Button;

    public GameObject CreateOffer_GO;
    public GameObject OfferableItems_GO;
    public GameObject RequestableItems_GO;
    public GameObject ChooseItemEntry_Prefab;
    public Text OfferedItem_Text;
    public Text RequestedItem_Text;
    public InputField OfferedCount_Input;
    public InputField RequestedCount_Input;

    GuildMarket Market;
    GameItems.GameItem OfferedItem;
    GameItems.GameItem RequestedItem;
    int OfferedCount;

    public void Setup(GuildMarket guildMarket)
    {
        Market = guildMarket;
        CreateOffer_GO.SetActive(false);
        Utils.DestroyAllChildren(Offers_GO.transform);
        foreach (GuildMarket.GuildMarketItem marketItem in Market.Items)
        {
            GuildMarketOfferEntryUI entry = Utils.CreateGameObject<GuildMarketOfferEntryUI>(OfferEntry_Prefab, Offers_GO.transform);
            entry.Item = marketItem;
            entry.OnOfferCanceled += OnOfferRemoved;
            entry.OnOfferAccepted += OnOfferRemoved;
        }
        RefreshCreateButton();
    }

    void OnEnable()
    {
        GameSparksManager.instance.OnGuildMarketItemCanceledMessageArrived += OnOfferCanceledByServer;
    }

    public override void OnDisable()
    {
        GameSparksManager.instance.OnGuildMarketItemCanceledMessageArrived -= OnOfferCanceledByServer;
    }

    /// <summary>
    /// The server's notice of a canceled offer (its items are back in the inventory): the open market
    /// is loaded again.
    /// </summary>
    void OnOfferCanceledByServer()
    {
        if (ImmortalUIManager.instance.ActivePanel == this)
            GameSparksManager.instance.GetGuildMarket(Setup);
    }

    void OnOfferRemoved(GuildMarketOfferEntryUI entry)
    {
        Market.RemoveItem(entry.Item.ItemUID);
        RefreshCreateButton();
    }

    /// <summary>
    /// GuildMarketItemsMax caps the offers one player has on the market at once.
    /// </summary>
    void RefreshCreateButton()
    {
        int myOffers = 0;
        foreach (GuildMarket.GuildMarketItem marketItem in Market.Items)
        {
            if (marketItem.CreatorId == GameInfoManager.instance.PlayerInfo.PlayerID.ToString())
                myOffers++;
        }
        CreateOffer_Button.interactable = myOffers < GameInfoManager.instance.ServerDefinitions.GuildMarketItemsMax;
    }

    /// <summary>
    /// Opens the offer form: the player's tradeable items on one side, every tradeable item on the
    /// other.
    /// </summary>
    public void CreateOfferButton_Clicked()
    {
        OfferedItem = null;
        RequestedItem = null;
        OfferedItem_Text.text = string.Empty;
        RequestedItem_Text.text = string.Empty;
        OfferedCount_Input.text = "1";
        RequestedCount_Input.text = "1";

        Utils.DestroyAllChildren(OfferableItems_GO.transform);
        foreach (GameItems.GameItem item in GameInfoManager.instance.PlayerItems.Items)
        {
            if (item.ItemId != LegendaryGlobals.ITEM_ID.NONE && item.Count > 0 && IsTradeableItem(item.ItemDefinition))
                SpawnChooseEntry(OfferableItems_GO, item, OnOfferedItemChosen);
        }

        Utils.DestroyAllChildren(RequestableItems_GO.transform);
        foreach (ItemDefinitions.ItemDefinition definition in GameInfoManager.instance.ItemDefinitions.Items)
        {
            if (IsTradeableItem(definition))
                SpawnChooseEntry(RequestableItems_GO, new GameItems.GameItem(definition.ItemId.ToString(), 1), OnRequestedItemChosen);
        }

        CreateOffer_GO.SetActive(true);
    }

    static bool IsTradeableItem(ItemDefinitions.ItemDefinition definition)
    {
        return definition != null && definition.IsTradeable && definition.ItemType == LegendaryGlobals.ITEM_TYPE.ITEM;
    }

    void SpawnChooseEntry(GameObject list, GameItems.GameItem item, System.Action<ChooseItemOfferEntryUI> onClicked)
    {
        ChooseItemOfferEntryUI entry = Utils.CreateGameObject<ChooseItemOfferEntryUI>(ChooseItemEntry_Prefab, list.transform);
        entry.Item = item;
        entry.OnItemClicked += onClicked;
    }

    void OnOfferedItemChosen(ChooseItemOfferEntryUI entry)
    {
        OfferedItem = entry.Item;
        OfferedItem_Text.text = OfferedItem.ItemDefinition.ItemName;
    }

    void OnRequestedItemChosen(ChooseItemOfferEntryUI entry)
    {
        RequestedItem = entry.Item;
        RequestedItem_Text.text = RequestedItem.ItemDefinition.ItemName;
    }

    public void CancelOfferForm_Clicked()
    {
        CreateOffer_GO.SetActive(false);
    }

    /// <summary>
    /// Needs both items chosen, counts of at least 1 and enough of the offered item in the
    /// inventory.
    /// </summary>
    public void ConfirmOffer_Clicked()
    {
        int requestedCount;
        if (OfferedItem == null || RequestedItem == null || !int.TryParse(OfferedCount_Input.text, out OfferedCount) ||
            !int.TryParse(RequestedCount_Input.text, out requestedCount) || OfferedCount < 1 || requestedCount < 1)
        {
            ImmortalUIManager.instance.NotificationPanel.Show("Choose both items and their counts!", 3);
            return;
        }
        if (OfferedItem.Count < OfferedCount)
        {
            ImmortalUIManager.instance.NotificationPanel.Show("Not enough items!", 3);
            return;
        }

        ImmortalUIManager.instance.LoadingScreen.Show();
        GameSparksManager.instance.GuildMarketCreateItem(RequestedItem.ItemId.ToString(), OfferedItem.ItemId.ToString(), requestedCount, OfferedCount, OnOfferCreated);
    }

    /// <summary>
    /// The offered items leave the inventory (a cancel push gives them back). The market is
    /// reloaded so the new offer shows with its server id.
    /// </summary>
    void OnOfferCreated(bool result)
    {
        ImmortalUIManager.instance.LoadingScreen.Hide();
        if (result)
        {
            GameInfoManager.instance.PlayerItems.RemoveItem(OfferedItem.ItemId, OfferedCount);
            ImmortalUIManager.instance.NotificationPanel.Show("Offer created!", 3);
            GameSparksManager.instance.GetGuildMarket(Setup);
        }
        else
        {
            ImmortalUIManager.instance.NotificationPanel.Show("Cannot create the offer!", 3);
        }
    }
}
