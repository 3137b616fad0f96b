using UnityEngine;

/// <summary>
/// Main-menu scene manager: holds the scene's windows and routes card picks by MenuState.
/// </summary>
public class MainMenuManager : MonoBehaviour
{
    public enum MENU_STATE
    {
        NORMAL,
        CHOOSING_CARD_TO_ADD_TO_DECK,
        CHOOSING_CARD_TO_AWAKEN,
        CHOOSING_CARD_TO_CONSUME_IN_POWER_UP,
    }

    public static MainMenuManager instance;

    public MENU_STATE MenuState = MENU_STATE.NORMAL;

    public AllCardsPanel AllCardsWindow;
    public PowerUpPanel PowerUpWindow;
    public EvolvePanel EvolveWindow;
    public AwakenPanel AwakenPanel;
    public CraftPanel CraftWindow;
    public InventoryPanel InventoryWindow;
    public SendItemsPanel SendItemsWindow;
    public GuildMarketPanel GuildMarketPanel;
    public GuildTreasuryPanel GuildTreasuryPanel;
    public JoinGuildPanel JoinGuildWindow;
    public GuildChatPanel GuildWindow;
    public StorePanel StoreWindow;
    public SettingsPanel SettingsPanel;
    public NewsPanel NewsPanel;

    void Awake()
    {
        instance = this;
    }

    public void CardClicked(PlayerCards.PlayerCard playerCard)
    {
        CardClicked(new CardCell_Data { PlayerCard = playerCard });
    }

    public void CardClicked(CardCell_Data cellData)
    {
        PlayerCards.PlayerCard card = cellData.PlayerCard;
        switch (MenuState)
        {
            case MENU_STATE.NORMAL:
                if (card.CardId != LegendaryGlobals.CARD_ID.NONE)
                {
                    ImmortalUIManager.instance.CardInfoPanel.SetupPanel(card);
                    ImmortalUIManager.instance.CardInfoPanel.ShowPanel(ImmortalUIManager.instance.ActivePanel);
                }
                else if (card.IsCardUsedInActivePlayerDeck())
                {
                    // An empty deck slot (left by Unequip) opens the list to fill that slot.
                    AllCardsWindow.SetupPanel(card, AllCardsPanel.DISPLAY_TYPE.SWAP_CARDS);
                    AllCardsWindow.ShowPanel(ImmortalUIManager.instance.ActivePanel);
                    MenuState = MENU_STATE.CHOOSING_CARD_TO_ADD_TO_DECK;
                }
                break;

            case MENU_STATE.CHOOSING_CARD_TO_ADD_TO_DECK:
                Deck deck = GameInfoManager.instance.PlayerInfo.PlayerDataExtended.Decks.GetActiveDeck(Decks.DECK_SET.MAIN);
                deck.ChangeCard(card, AllCardsWindow.OriginCard);
                deck.SaveDeckToGS(null);

                // Picking a card completes the step that AllCardsPanel fails on a plain back.
                var equipPart = TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.CLICK_ON_CARD_TO_EQUIP);
                if (equipPart.IsAvailable)
                {
                    equipPart.MarkAsFinished();
                    TutorialManager.instance.CheckToShowTutorialMessage();
                }

                // The info panel we return to shows the card now in the slot.
                ImmortalUIManager.instance.CardInfoPanel.SetupPanel(card);
                AllCardsWindow.BackButton_Clicked();
                break;

            case MENU_STATE.CHOOSING_CARD_TO_CONSUME_IN_POWER_UP:
                // Stays in this state: up to six cards can be picked before powering up.
                PowerUpWindow.AddCardToPowerUp(cellData);
                break;

            case MENU_STATE.CHOOSING_CARD_TO_AWAKEN:
                AwakenPanel.AddCardToAwake(cellData);
                // Back to the awaken panel that opened the list; this resets MenuState.
                AllCardsWindow.BackButton_Clicked();
                break;
        }
    }
}
