/*
 * Shows the player's card collection, the deck list and the card count against capacity, and
 * handles buying more capacity. The card scroller is rebuilt only when IsDirty is set, which
 * happens when a card is removed or extended player data reloads. A capacity purchase goes through
 * a prompt, then the server, and only then changes the local gem and capacity values.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class CardsPanel : MenuPanel
{
    public DecksListUI DecksListUI;
    public Text CardsCount_Text;
    public Button IncreaseCapacity_Button;
    public CardsScrollController Scroller;
    public GameObject RateMeStarsChooserPlace_GO;
    /// <summary>
    /// Starts true so the first ShowPanel fills the scroller.
    /// </summary>
    bool IsDirty = true;

    #region INIT

    public override void ShowPanel(MenuPanel LastPanel)
    {
        Debug.Log("PRihlasujus sE");
        // Removing the handler before adding it keeps repeated ShowPanel calls from subscribing it
        // more than once.
        GameInfoManager.instance.PlayerInfo.OnExtendedDataReloaded -= OnCardRemovedFromPlayer;
        GameInfoManager.instance.PlayerInfo.OnExtendedDataReloaded += OnCardRemovedFromPlayer;
        DecksListUI.LoadDecks(GameInfoManager.instance.PlayerInfo.PlayerDataExtended, false, 0);

        if (IsDirty == true)
        {
            Scroller.Clear();
            // All flags are false, so every card is listed, including potions and cards in decks.
            AllCardsPanel.SpawnCardsEnhanced(Scroller, false, false, false);
            IsDirty = false;
        }


        RefreshCardsCountLabel();

        if (RateMeStarsChooser.ShouldShowChooser() == true)
        {
            Utils.DestroyAllChildren(RateMeStarsChooserPlace_GO.transform);
            RateMeStarsChooserPlace_GO.SetActive(true);
            AssetManager.instance.SpawnRateMeStarsChooser(RateMeStarsChooserPlace_GO.transform);
        }
        else
            RateMeStarsChooserPlace_GO.SetActive(false);

        base.ShowPanel(LastPanel);
    }

    void RefreshCardsCountLabel()
    {
        CardsCount_Text.text = "YOUR HEROES (" + GameInfoManager.instance.PlayerInfo.PlayerDataExtended.Cards.CardsList.Count.ToString() 
            + "/" + GameInfoManager.instance.PlayerInfo.PlayerDataExtended.GetMaxCardCapacity().ToString() + ")";

        // The buy button stays visible while fewer increments have been bought than the server
        // limit; for example, with a limit of 3 and 3 bought, it hides.
        IncreaseCapacity_Button.gameObject.SetActive(GameInfoManager.instance.PlayerInfo.PlayerDataExtended.CardCapacityIncrementBought <
            GameInfoManager.instance.ServerDefinitions.CardCapacitySizeIncrementsBoughtLimit);
    }

    public void Start()
    {
        GameInfoManager.instance.OnCardRemovedFromPlayer += OnCardRemovedFromPlayer;
    }

    public void OnDestroy()
    {
        // Removes both subscriptions, the reload one from ShowPanel and the removal one from
        // Start.
        GameInfoManager.instance.PlayerInfo.OnExtendedDataReloaded -= OnCardRemovedFromPlayer;
        GameInfoManager.instance.OnCardRemovedFromPlayer -= OnCardRemovedFromPlayer;
    }


    public void OnCardRemovedFromPlayer()
    {
        IsDirty = true;
    }

    public void IncreaseCardCapacityClicked()
    {
        AssetManager.instance.SpawnPromptWindow(OnIncreaseCapacityConfirmed, Utils.GetLocalizedText("Prompt", "IncreaseCardCapacity", GameInfoManager.instance.PlayerInfo.PlayerDataExtended.GetMaxCardCapacity().ToString(),
            GameInfoManager.instance.ServerDefinitions.CardCapacitySizeIncrement.ToString(),
            GameInfoManager.instance.ServerDefinitions.CardCapacitySizeIncrementPrice.ToString()));
    }


    void OnIncreaseCapacityConfirmed(bool result)
    {
        if (result == true)
            GameSparksManager.instance.PurchaseIncreaseCardCapacity(OnIncreaseCapacityPurchased);
    }

    /// <summary>
    /// On success the local state follows the server: the gem price is subtracted, the bought count
    /// goes up, and the label is refreshed. Any failure is reported as reaching maximum capacity.
    /// </summary>
    void OnIncreaseCapacityPurchased(bool result)
    {
        if (result == true)
        {
            GameInfoManager.instance.PlayerCurrecy.SubVC(LegendaryGlobals.VC_TYPE.GEMS, GameInfoManager.instance.ServerDefinitions.CardCapacitySizeIncrementPrice);
            GameInfoManager.instance.PlayerInfo.PlayerDataExtended.CardCapacityIncrementBought++;         
            RefreshCardsCountLabel();
            ImmortalUIManager.instance.NotificationPanel.Show(Utils.GetLocalizedText("Term", "DeckSizeIncreased"), 3);
        }
        else
            ImmortalUIManager.instance.NotificationPanel.Show("You are at maximum capacity!", 3);
    }

    public void DeckIntelInfoButtonClicked()
    {
        ImmortalUIManager.instance.DeckIntelPanel.SetupAll();
        ImmortalUIManager.instance.DeckIntelPanel.ShowPanel(this);
    }

    #endregion Init
}
