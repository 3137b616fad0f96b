/*
 * Shows one guild market offer as a row, with the offered and requested items, who posted it and
 * when, and buttons to cancel or accept it. Assigning Item runs Setup, which builds the two reward
 * widgets and decides which controls show. Cancel and exchange each go through a confirmation
 * prompt, then a GameSparksManager request. On success, that request's callback raises
 * OnOfferCanceled or OnOfferAccepted and destroys the row. IsScheduledForDestruction is shared by
 * those callbacks and Setup.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using I2.Loc;
using LegendaryGlobals;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GuildMarketOfferEntryUI : MonoBehaviour
{
    public GameObject MirrorExchange_GO;
    public GameObject Cancel_GO;
	public Text CreatorName_Text;
	public Text Timestamp_Text;
    public GameObject OfferedItemPlace_GO;
    public GameObject OfferedItemPrefab;
    public GameObject RequestedItemPlace_GO;
    public GameObject RequestedItemPrefab;
    public Button Exchange_Button;
    GenericRewardUI OfferedItemUI;
    GenericRewardUI RequesteItemUI;
   
    /// <summary>
    /// Backing field for Item. The setter rebuilds the row on every assignment, so the serialized
    /// references must already be wired.
    /// </summary>
    GuildMarket.GuildMarketItem item;
    public GuildMarket.GuildMarketItem Item
    {
        get
        {
            return item;
        }
        set
        {
            item = value;
            Setup();
        }
    }

    /// <summary>
    /// Raised before the Destroy calls, so listeners can still read Item from the entry they
    /// receive.
    /// </summary>
    public Action<GuildMarketOfferEntryUI> OnOfferCanceled;
    public Action<GuildMarketOfferEntryUI> OnOfferAccepted;

    public void CancelClicked()
    {
        AssetManager.instance.SpawnPromptWindow(CancelOfferConfirmed, "Do you really want to cancel this offer? Offered items will be send back to offerer.");
    }
    
    public void ExchangeClicked()
    {
        // Counts appear in orange rich text, and the requested count is cast to int. For example,
        // 5 offered for 2 requested reads "buy 5x … It will cost you 2x …".
        AssetManager.instance.SpawnPromptWindow(OnOfferConfirmed, "Do you really want buy <color=\"orange\">" + Item.ItemOffered.Count+ "x " + Item.ItemOffered.ItemDefinition.ItemName + "</color>? It will cost you <color=\"orange\">" + (int)Item.ItemRequested.Count+ "x " + Item.ItemRequested.ItemDefinition.ItemName + "</color>");
    }

    private void CancelOfferConfirmed(bool result)
    {
        if(result)
            GameSparksManager.instance.GuildMarketCancelItem(Item.ItemUID, OnGuildMarketItemCanceled);
    }

    private void OnOfferConfirmed(bool result)
    {
        if (result)
        {
            // The loading screen stays up until OnItemExchanged hides it. The button is disabled
            // so a second confirm cannot send another request.
            ImmortalUIManager.instance.LoadingScreen.Show();
            GameSparksManager.instance.GuildMarketExchangeItem(Item.ItemUID, OnItemExchanged);
            Exchange_Button.interactable = false;
        }
    }
    /// <summary>
    /// Set once a cancel or exchange succeeds. Unity's Destroy only takes effect at the end of the
    /// frame, so a Setup call in between returns early instead of rebuilding.
    /// </summary>
    bool IsScheduledForDestruction = false;
   

    public void Setup()
    {
        if (IsScheduledForDestruction)
            return;

        OfferedItemUI = Utils.CreateGameObject<GenericRewardUI>(OfferedItemPrefab, OfferedItemPlace_GO.transform);
        OfferedItemUI.Item = Item.ItemOffered;
        RequesteItemUI = Utils.CreateGameObject<GenericRewardUI>(RequestedItemPrefab, RequestedItemPlace_GO.transform);
        RequesteItemUI.Item = Item.ItemRequested;
        RequesteItemUI.SetAsInteractable(false);

        CreatorName_Text.text = Item.CreatorName;
        Timestamp_Text.text = Utils.GetTimePassedSinceTimestamp(Item.Timestamp); ;
       
        var promotion = GameInfoManager.instance.PlayerInfo.GuildInfo.GetGuildMember(GameInfoManager.instance.PlayerInfo.PlayerID).Promotion;

        // When both sides have the same item and the same count, the row shows a mirror exchange
        // and hides the requested slot.
        if ((Item.ItemOffered.ItemId == Item.ItemRequested.ItemId) && (Item.ItemOffered.Count == Item.ItemRequested.Count))
        {
            RequestedItemPlace_GO.SetActive(false);
            MirrorExchange_GO.SetActive(true);
        }
        else
        {
            RequestedItemPlace_GO.SetActive(true);
            MirrorExchange_GO.SetActive(false);
        }
            
        // Cancel shows for the offer's creator, or when the viewer's guild promotion is NONE or
        // JUDGE. The creator ID is compared to the player ID as an ObscuredString.
        if(((CodeStage.AntiCheat.ObscuredTypes.ObscuredString)Item.CreatorId == GameInfoManager.instance.PlayerInfo.PlayerID) || promotion == GUILD_PROMOTION.NONE || promotion == GUILD_PROMOTION.JUDGE)
        {
            Cancel_GO.SetActive(true);
        }
        else
        {
            Cancel_GO.SetActive(false);
        }

        var ownedPlayerAmount = Item.ItemRequested.GetPlayerOwnedAmount();

        // Exchange needs at least the requested count in the inventory and an offer posted by
        // someone else. For example, owning 4 with 5 requested leaves it disabled.
        if (ownedPlayerAmount >= Item.ItemRequested.Count && (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)Item.CreatorId != GameInfoManager.instance.PlayerInfo.PlayerID)
        {
            Exchange_Button.interactable = true;
        }
        else
        {
            Exchange_Button.interactable = false;
        }
            
        // An ItemUID of "x" hides Cancel, whatever the checks above decided.
        if(Item.ItemUID == "x")
        {
            Cancel_GO.SetActive(false);
        }
     
    }

    void OnGuildMarketItemCanceled(bool result)
    {
        if(result)
        {
            IsScheduledForDestruction = true;

            OnOfferCanceled?.Invoke(this);
            Destroy(RequesteItemUI.gameObject);
            Destroy(OfferedItemUI.gameObject);
            Destroy(gameObject);
        }
    }

    void OnItemExchanged(bool result)
    {
        if (result)
        {
            // On success the offered item is granted and the requested amount is removed from
            // local inventory. The row is then torn down the same way as a cancel.
            Item.ItemOffered.GiveContent(true, true, false, true);
            GameInfoManager.instance.PlayerItems.RemoveItem(Item.ItemRequested.ItemId, (int)Item.ItemRequested.Count);
            IsScheduledForDestruction = true;

            OnOfferAccepted?.Invoke(this);
            Destroy(RequesteItemUI.gameObject);
            Destroy(OfferedItemUI.gameObject);
            Destroy(gameObject);
        }
        else
        {
            Debug.Log("Error Exchanging item!");
        }

        // Hidden on both outcomes, matching the Show in OnOfferConfirmed.
        ImmortalUIManager.instance.LoadingScreen.Hide();
    }
}
