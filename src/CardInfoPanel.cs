/*
 * Shows one card's details and the actions the player can take on it, such as swap, unequip, power
 * up, evolve and awaken, each of which hands the card to another panel. SetupPanel fills the view
 * and must run before ShowPanel, which sets button states and the tutorial pointer. Both return
 * early for potions and for the NONE card id; ShowPanel then skips base.ShowPanel, so the panel
 * does not open.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class CardInfoPanel : MenuPanel
{
    public PlayerCards.PlayerCard CardInfo;
    public GameObject CardInfoPlace_GO;
    public GameObject HeroCardPrefab;
    public GameObject PassiveSkillEntryPrefab;
    public GameObject HeroClassTalentEntryPrefab;
    public GameObject WorldSlayerBonusEntryPrefab;
    public GameObject GuildSlayerBonusEntryPrefab;
    public GameObject AffinityBonusEntryPrefab;

    /// <summary>
    /// When true, the bottom action buttons stay hidden and the power-up tutorial pointer is not
    /// shown, even for the owner.
    /// </summary>
    private bool AlwaysHideAllManipulationButtons = false;
    public Button AwakenButton;
    public GameObject EvolutionPossbile_GO;
    public Button EvolveButton;
    public Button PowerUpButton;
    public Button SwapButton;
    public Button UnequipButton;
    public GameObject BottomButons_GO;
    public GameObject PassiveSkillsScroll_GO;
    public Text RecoveryCost_Text;
    public Text ActiveSkillTitle_Text;
    public Text ActiveSkillDesc_Text;
    public Image ActiveSkillIcon_Image;
    public Text CardTypeAndClass_Text;
    public Text CardName_Text;
    public GameObject TutorialHighLight_GO;
    public GameObject TutorialArrow_GO;


    public override void ShowPanel(MenuPanel lastPanel)
    {
        if (CardInfo.CardDefinition.IsPotion == true || CardInfo.CardId == LegendaryGlobals.CARD_ID.NONE)
            return;

        // Evolve is offered only below the definition's maximum rarity, and power up only below
        // the card's maximum level.
        EvolveButton.gameObject.SetActive(CardInfo.Rarity < CardInfo.CardDefinition.RarityMax);
        PowerUpButton.interactable = CardInfo.Level < CardInfo.MaxLevel;

        // Swap and unequip only make sense for a card in the active deck.
        SwapButton.gameObject.SetActive(CardInfo.IsCardUsedInActivePlayerDeck());
        UnequipButton.gameObject.SetActive(CardInfo.IsCardUsedInActivePlayerDeck());

        //Tutorial
        if (TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.CLICK_ON_POWERUP_CARD).IsAvailable == true &&
            CardInfo.IsThereAnyOtherCardThatCanBeConsumedByThisCard() && 
            AlwaysHideAllManipulationButtons == false)
        {
            TutorialHighLight_GO.SetActive(true);
            TutorialArrow_GO.SetActive(true);
        }
        else
        {
            TutorialHighLight_GO.SetActive(false);
            TutorialArrow_GO.SetActive(false);
        }

        base.ShowPanel(lastPanel);
    }

    public void SetupPanel(PlayerCards.PlayerCard cardToShow, bool alwaysHideAllManipulationButtons = false)
    {
        AlwaysHideAllManipulationButtons = alwaysHideAllManipulationButtons;
        CardInfo = cardToShow;

        if (CardInfo.CardDefinition.IsPotion == true || CardInfo.CardId == LegendaryGlobals.CARD_ID.NONE)
            return;
        BottomButons_GO.SetActive(cardToShow.IsPlayerOwnerOfThisCard() && alwaysHideAllManipulationButtons == false);

        Utils.DestroyAllChildren(CardInfoPlace_GO.transform);
        var heroCard = Utils.CreateGameObject<HeroCardMediumUI>(HeroCardPrefab, CardInfoPlace_GO.transform);
        heroCard.PlayerCard = CardInfo;
        heroCard.SetCardAsUninteractable(true);
        heroCard.ShowAllStats(true);
        heroCard.ShowExpBar(true);

        // The recovery cost is the active skill's total mana cost at this card's rarity.
        RecoveryCost_Text.text = CardInfo.CardDefinition.ActiveSkill.ManaCostTotal(cardToShow.Rarity).ToString(Utils.MyStringFormat) + " Mana";

        // Produces "Class, Type", or only the type when the definition has no class.
        CardTypeAndClass_Text.text = string.Empty;
        if (CardInfo.CardDefinition.Class != LegendaryGlobals.HERO_CLASS.NONE)
            CardTypeAndClass_Text.text = Utils.GetLocalizedText("HeroClass", CardInfo.CardDefinition.Class.ToString()) + ", ";
        CardTypeAndClass_Text.text += Utils.GetLocalizedText("HeroType", CardInfo.CardDefinition.Type.ToString());

        ActiveSkillIcon_Image.sprite = CardInfo.CardDefinition.ActiveSkill.UIData.Portrait;

        ActiveSkillTitle_Text.text = Utils.GetLocalizedText("ActiveSkills", CardInfo.CardDefinition.ActiveSkill.SkillId.ToString());
        ActiveSkillDesc_Text.text = Utils.GetLocalizedText("ActiveSkillsDescription", CardInfo.CardDefinition.ActiveSkill.SkillId.ToString(), CardInfo.CardDefinition.ActiveSkill.EffectAmountTotal(CardInfo.Rarity));

        //Passive skills
        if (GameInfoManager.instance.PlayerInfo.PlayerDataExtended.HeroClass != LegendaryGlobals.HERO_CLASS.NONE)
            Utils.CreateGameObject<HeroClassTalentEntryUI>(HeroClassTalentEntryPrefab, PassiveSkillsScroll_GO.transform, false).Setup();

        
        // Entries are added in this order: guild slayer bonus, world slayer bonus, each passive
        // skill, affinity bonus, then the class talent if the player has a class.
        Utils.DestroyAllChildren(PassiveSkillsScroll_GO.transform);
        if (CardInfo.CardDefinition.IsGuildSlayerBonusActive() == true)
            Utils.CreateGameObject<GuildBossSlayerBonusEntryUI>(GuildSlayerBonusEntryPrefab, PassiveSkillsScroll_GO.transform, false);

        if (CardInfo.CardDefinition.IsWorldSlayerBonusActive() == true)
            Utils.CreateGameObject<WorldBossSlayerBonusEntryUI>(WorldSlayerBonusEntryPrefab, PassiveSkillsScroll_GO.transform, false);

        foreach (CardSkillsDefinitions.PassiveSkillDefinition passiveSkill in CardInfo.CardDefinition.PassiveSkills)
        {
            var newPassiveSkill = Utils.CreateGameObject<PassiveSkillEntryUI>(PassiveSkillEntryPrefab, PassiveSkillsScroll_GO.transform, false);
            newPassiveSkill.Setup(passiveSkill, CardInfo);
        }

        //Affinities
        Utils.CreateGameObject<AffinityBonusEntryUI>(AffinityBonusEntryPrefab, PassiveSkillsScroll_GO.transform, false).Setup(CardInfo);
        
        if (GameInfoManager.instance.PlayerInfo.PlayerDataExtended.HeroClass != LegendaryGlobals.HERO_CLASS.NONE)
            Utils.CreateGameObject<HeroClassTalentEntryUI>(HeroClassTalentEntryPrefab, PassiveSkillsScroll_GO.transform, false).Setup();

        // Awakening needs maximum rarity and a rank below 5, the same cap that AwakenPanel uses.
        AwakenButton.interactable = (int)CardInfo.Rarity == (int)CardInfo.CardDefinition.RarityMax && (int)CardInfo.AwakenRank < 5;
        EvolutionPossbile_GO.SetActive(CardInfo.HasEnoughMaterialsToEvolve());

        Debug.Log("CardInfo:" + CardInfo.ToString());
        Debug.Log("CardInfo.CardDefinition.RarityMax:" + CardInfo.CardDefinition.RarityMax.ToString());
        Debug.Log("CardInfo.CardDefinition is null: " + (CardInfo.CardDefinition == null));
        Debug.Log("CardInfo.CardDefinition.Name:" + CardInfo.CardDefinition.Name.ToString());
        CardName_Text.text = CardInfo.CardDefinition.Name.ToUpper();
    }

    #region Buttons
    public void Unequip_Clicked ()
    {
        Debug.Log ("Lets unequip the card");
        // Unequips by replacing this card in the active main deck with a placeholder card whose id
        // is "NONE", then saves the deck to the server with no callback.
        GameInfoManager.instance.PlayerInfo.PlayerDataExtended.Decks.GetActiveDeck(Decks.DECK_SET.MAIN).ChangeCard(new PlayerCards.PlayerCard (string.Empty, "NONE", 0, 0, 0), CardInfo);
        GameInfoManager.instance.PlayerInfo.PlayerDataExtended.Decks.GetActiveDeck(Decks.DECK_SET.MAIN).SaveDeckToGS(null);

        BackButton_Clicked ();
    }

    public void Swap_Clicked()
    {
        // Opens the card list in swap mode, with this panel as the one to return to, and sets the
        // menu state so a tap there swaps the card into the deck.
        MainMenuManager.instance.AllCardsWindow.SetupPanel(CardInfo, AllCardsPanel.DISPLAY_TYPE.SWAP_CARDS);
        MainMenuManager.instance.AllCardsWindow.ShowPanel(this);
        MainMenuManager.instance.MenuState = MainMenuManager.MENU_STATE.CHOOSING_CARD_TO_ADD_TO_DECK;
    }

    public void PowerUp_Clicked()
    {
        // The power-up tutorial step counts as finished only if some other card could actually be
        // consumed.
        if(TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.CLICK_ON_POWERUP_CARD).IsAvailable == true &&
            CardInfo.IsThereAnyOtherCardThatCanBeConsumedByThisCard() == true)
        {
            TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.CLICK_ON_POWERUP_CARD).MarkAsFinished();
        }

        MainMenuManager.instance.MenuState = MainMenuManager.MENU_STATE.CHOOSING_CARD_TO_CONSUME_IN_POWER_UP;
        MainMenuManager.instance.PowerUpWindow.SetupPanel(CardInfo);
        MainMenuManager.instance.PowerUpWindow.ShowPanel(this);
    }

    public void Sell_Clicked()
    {
    }

    public void Evolve_Clicked()
    {
        if (TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.CLICK_ON_EVOLVE).IsAvailable == true)
        {
            TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.CLICK_ON_EVOLVE).MarkAsFinished();
        }

        MainMenuManager.instance.EvolveWindow.SetupPanel(CardInfo);
        MainMenuManager.instance.EvolveWindow.ShowPanel(this);
    }

    public void Awaken_Clicked()
    {
        MainMenuManager.instance.AwakenPanel.SetupPanel(CardInfo);
        MainMenuManager.instance.AwakenPanel.ShowPanel(this);
    }
    #endregion Buttons
}
