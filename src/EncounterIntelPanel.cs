/*
 * Fills the enemy intel screen for one encounter. It picks the guild or world deck set, loads the
 * player's decks, spawns a card view of the enemy, and shows its type, max health, reward name and
 * the hero class whose talent targets that type. The deck intel button opens the deck intel panel
 * for the group type that matches the deck set chosen in Setup.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EncounterIntelPanel : MenuPanel
{
    public DecksListUI DeckListUI;

    public EncounterInfo Encounter;

    public GameObject EnemyParent_GO;
    public Text CardType_Text;
    public Text VulnerableToClass_Text;
    public Text MaxHealth_Text;
    public Text Reward_Text;
    public GameObject HeroCardPrefab;

    public override void ShowPanel(MenuPanel lastPanel)
    {
        base.ShowPanel(lastPanel);
    }
    public override void OnFadeOutStarted(MenuPanel panelWeFadeFrom)
    {
        base.OnFadeOutStarted(panelWeFadeFrom);
    }

    public void Setup(EncounterInfo _encounter)
    {
        Encounter = _encounter;

        if (Encounter.EventGroupType == LegendaryGlobals.EVENT_GROUP_TYPE.GUILD)
        {
            DeckListUI.DeckSet = Decks.DECK_SET.GUILD;
        }
        else
        {
            DeckListUI.DeckSet = Decks.DECK_SET.WORLD;
        }

        DeckListUI.LoadDecks(GameInfoManager.instance.PlayerInfo.PlayerDataExtended);

        Utils.DestroyAllChildren(EnemyParent_GO.transform);
        // The enemy is shown by wrapping its card id in a new PlayerCard with stars hidden, so the
        // hero card widget can render it. Its definition also supplies the type used for the class
        // match below.
        HeroCardMediumUI CardUI = Utils.CreateGameObject<HeroCardMediumUI>(HeroCardPrefab, EnemyParent_GO.transform, false, false);
        CardUI.PlayerCard = new PlayerCards.PlayerCard(string.Empty, Encounter.EnemyID.ToString(), 0, 0, 0);
        CardUI.ShowStars(false);

        CardType_Text.text = Utils.GetLocalizedText("HeroType", CardUI.PlayerCard.CardDefinition.Type.ToString());
        MaxHealth_Text.text = Encounter.HealthMax.ToString(Utils.MyStringFormat);

        Reward_Text.text = Encounter.Reward.UIData.LocalizedName;

        // Every class whose talent affects this enemy type writes the label, so the last match in
        // the list wins. With no match, the label stays empty.
        VulnerableToClass_Text.text = string.Empty;
        foreach (HeroClassesDefinitions.HeroClassDefinition heroClass in GameInfoManager.instance.HeroClassDefinitions.HeroClassesList)
        {
            if (heroClass.TalentEnemyTypeAffected == CardUI.PlayerCard.CardDefinition.Type)
            {
                VulnerableToClass_Text.text = Utils.GetLocalizedText("HeroClass", heroClass.HeroClass.ToString());
                VulnerableToClass_Text.color = Utils.GetColorByHeroClass(heroClass.HeroClass, true);
            }
        }
    }

    public void DeckIntelButtonClicked()
    {
        // Reads the deck set stored by Setup, so Setup must run before this button is used.
        if (DeckListUI.DeckSet == Decks.DECK_SET.GUILD)
        {
            ImmortalUIManager.instance.DeckIntelPanel.SetupEventType(LegendaryGlobals.EVENT_GROUP_TYPE.GUILD);
        }
        else
        {
            ImmortalUIManager.instance.DeckIntelPanel.SetupEventType(LegendaryGlobals.EVENT_GROUP_TYPE.WORLD);
        }

        ImmortalUIManager.instance.DeckIntelPanel.ShowPanel(this);
    }

}
