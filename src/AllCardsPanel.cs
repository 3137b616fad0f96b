/*
 * Builds the player's card list for card-picking screens, either as plain card objects under a
 * parent or as rows in a scroller. Both builders sort the shared player card list in place by
 * power and then filter it, so later readers of that list see the new order. The tutorial
 * highlight goes on the first shown card that fits. The panel's mode is set by SetupPanel, and
 * OnFadeOutStarted reads it to choose between the swap list and the awaken list. SetupPanel must
 * run before the panel is shown so that OriginCard and DisplayType are set.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class AllCardsPanel : MenuPanel
{
    /// <summary>
    /// Chooses what OnFadeOutStarted fills the scroller with: swap candidates or awaken candidates.
    /// </summary>
    public enum DISPLAY_TYPE
    {
        SWAP_CARDS,
        AWAKEN_CARD,
    }
    public DISPLAY_TYPE DisplayType;
    public CardsScrollController EnhancedScroller;
    [HideInInspector]
    public PlayerCards.PlayerCard OriginCard;

    #region INIT
    void Start()
    {
    }

    /// <summary>
    /// Sorts the list, then creates one medium card UI per card that passes every filter; each
    /// filter can only clear spawnThisCard, so a card is shown only if no filter rejects it. If
    /// _showOnlyPotionsWithSameAffinity is true, _notShowThisCard must be non-null, because its
    /// affinity is read for each potion.
    /// </summary>
    public static void SpawnCards(Transform parent, bool HideCardsInUse, bool HideCardsInUseInAnyDeck, bool HidePotions, PlayerCards.PlayerCard _notShowThisCard = null, bool _showOnlyPotionsWithSameAffinity = false, bool _strongestFirst = true)
    {
        bool tutorialHighlightSpawned = false;
        // Compares powers as ints; for powers 120, 300 and 80, strongest-first gives 300, 120, 80
        // and the other order gives 80, 120, 300.
        if(_strongestFirst)
            GameInfoManager.instance.PlayerInfo.PlayerDataExtended.Cards.CardsList.Sort((a, b) => ((int)b.TotalPower).CompareTo((int)a.TotalPower));    //Strongest cards go first
        else
            GameInfoManager.instance.PlayerInfo.PlayerDataExtended.Cards.CardsList.Sort((a, b) => ((int)a.TotalPower).CompareTo((int)b.TotalPower));

        bool spawnThisCard;
        foreach (PlayerCards.PlayerCard card in GameInfoManager.instance.PlayerInfo.PlayerDataExtended.Cards.CardsList)
        {
            spawnThisCard = true;

            if (HidePotions == true && card.CardDefinition.IsPotion == true)
                spawnThisCard = false;
            if (_showOnlyPotionsWithSameAffinity == true && card.CardDefinition.IsPotion == true && 
                card.CardDefinition.Affinity != _notShowThisCard.CardDefinition.Affinity)
                spawnThisCard = false;
            if (card == _notShowThisCard)
                spawnThisCard = false;
            if (HideCardsInUse == true && card.IsCardUsedInActivePlayerDeck() == true)
                spawnThisCard = false;
            if (HideCardsInUseInAnyDeck == true && card.IsCardUsedInAnyPlayerDeck() == true)
                spawnThisCard = false;

            if (spawnThisCard == true)
            {
                HeroCardMediumUI CardUI_GO = Utils.CreateGameObject(AssetManager.instance.Prefab_HeroCardMediumUI, parent, false, true).GetComponent<HeroCardMediumUI>();
                CardUI_GO.PlayerCard = card;

                //Tutorial
                if (TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.CLICK_ON_CARD_TO_EQUIP).IsAvailable == true && 
                    tutorialHighlightSpawned == false && CardUI_GO.PlayerCard.IsCardUsedInActivePlayerDeck() == false)
                {
                    tutorialHighlightSpawned = true;
                    CardUI_GO.IndicateCardHighlight = true;
                }
            }
        }
    }

    /// <summary>
    /// Opening this panel counts as finishing the EQUIP_CARD tutorial step, if that step is still
    /// available.
    /// </summary>
    public void SetupPanel(PlayerCards.PlayerCard _originCard, DISPLAY_TYPE _displayType)
    {
        DisplayType = _displayType;
        if (TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.EQUIP_CARD).IsAvailable == true)
            TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.EQUIP_CARD).MarkAsFinished();
        OriginCard = _originCard;
    }

    #endregion INIT

    public override void OnFadeOutStarted(MenuPanel panelWeFadeFrom)
    {
        // The scroller is rebuilt each time the panel fades in, so cards changed on other panels
        // show up. Swap mode shows every non-potion card and asks the scroller to hide cards
        // already in the active deck.
        if (DisplayType == DISPLAY_TYPE.SWAP_CARDS)
            SpawnCardsEnhanced(EnhancedScroller, true, false, true);
        else if (DisplayType == DISPLAY_TYPE.AWAKEN_CARD)
            SpawnPossibleCardsToAwaken();

        base.OnFadeOutStarted(panelWeFadeFrom);
    }

    public override void BackButton_Clicked()
    {
        MainMenuManager.instance.MenuState = MainMenuManager.MENU_STATE.NORMAL;

        // Leaving without picking a card marks the click-to-equip tutorial step as failed.
        if (TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.CLICK_ON_CARD_TO_EQUIP).IsAvailable == true)
            TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.CLICK_ON_CARD_TO_EQUIP).MarkAsFailed();

        base.BackButton_Clicked();
    }

    /// <summary>
    /// Lists awaken materials for OriginCard: other card instances with the same CardId that have
    /// reached their definition's maximum rarity. The list is sorted strongest first, and the cells
    /// are added without highlight.
    /// </summary>
    public void SpawnPossibleCardsToAwaken()
    {
        EnhancedScroller.Clear();

        GameInfoManager.instance.PlayerInfo.PlayerDataExtended.Cards.CardsList.Sort((a, b) => ((int)b.TotalPower).CompareTo((int)a.TotalPower));

        foreach (PlayerCards.PlayerCard card in GameInfoManager.instance.PlayerInfo.PlayerDataExtended.Cards.CardsList)
        {
            //Can awaken on card with same id of maximum rarity
            if(card != OriginCard && card.Rarity == card.CardDefinition.RarityMax && card.CardId == OriginCard.CardId)
                EnhancedScroller.AddCardToScroller(card, false, true, false);
        }

        EnhancedScroller.scroller.ReloadData(0);
    }

    /// <summary>
    /// Same sort and filters as SpawnCards, but the in-use flags go to the scroller instead of
    /// filtering here, and the tutorial choice becomes a per-row highlight flag. The data is
    /// reloaded once, after all rows are added.
    /// </summary>
    public static void SpawnCardsEnhanced(CardsScrollController EnhScroller, bool HideCardsInUse, bool HideCardsInUseInAnyDeck, bool HidePotions, PlayerCards.PlayerCard _notShowThisCard = null, bool _showOnlyPotionsWithSameAffinity = false, bool _strongestFirst = true)
    {
        EnhScroller.Clear();
        bool tutorialHighlightSpawned = false;
        if (_strongestFirst)
            GameInfoManager.instance.PlayerInfo.PlayerDataExtended.Cards.CardsList.Sort((a, b) => ((int)b.TotalPower).CompareTo((int)a.TotalPower));    //Strongest cards go first
        else
            GameInfoManager.instance.PlayerInfo.PlayerDataExtended.Cards.CardsList.Sort((a, b) => ((int)a.TotalPower).CompareTo((int)b.TotalPower));

        bool spawnThisCard;
        bool highlightThisCard = false;
        foreach (PlayerCards.PlayerCard card in GameInfoManager.instance.PlayerInfo.PlayerDataExtended.Cards.CardsList)
        {
            highlightThisCard = false;

            spawnThisCard = true;

            if (HidePotions == true && card.CardDefinition.IsPotion == true)
                spawnThisCard = false;
            if (_showOnlyPotionsWithSameAffinity == true && card.CardDefinition.IsPotion == true && 
                card.CardDefinition.Affinity != _notShowThisCard.CardDefinition.Affinity)
                spawnThisCard = false;
            if (card == _notShowThisCard)
                spawnThisCard = false;

            if (spawnThisCard == true)
            {
                //Tutorial
                if (TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.CLICK_ON_CARD_TO_EQUIP).IsAvailable == true && 
                    tutorialHighlightSpawned == false && card.IsCardUsedInActivePlayerDeck() == false)
                {
                    tutorialHighlightSpawned = true;
                    highlightThisCard = true;
                }

                //Tutoiral consume
                if (TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.CLICK_ON_CARD_TO_CONSUME).IsAvailable == true && 
                    tutorialHighlightSpawned == false && card.IsCardUsedInAnyPlayerDeck() == false)
                {
                    tutorialHighlightSpawned = true;
                    highlightThisCard = true;
                }

                EnhScroller.AddCardToScroller(card, HideCardsInUse, HideCardsInUseInAnyDeck, highlightThisCard);
            }
        }

        EnhScroller.scroller.ReloadData(0);
    }
}
