/*
 * Checks the card list, card info, deck editing, capacity purchase and card stat rules by clicking
 * UI handlers in a fresh Session. It reads back the rendered screen, PlayerPrefs, the in-memory
 * decks and cards, and the events sent to the test server. Tests that need other data edit the
 * canned event_GetPlayerDataOther answer, or answer a purchase with an error, before
 * Session.Start.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using STAT = LegendaryGlobals.HERO_CARD_STAT;

using static Game.Tests.TestServer;

namespace Game.Tests
{
    /// <summary>Jobs "browse cards and card info", "edit decks" and "increase card capacity", and the card stat rules.</summary>
    [Collection("game")]
    public class CardsTests
    {
        [Fact]
        public void CardsPanelListsTheCardsByPowerAndOpensACardsInfoAndTheDeckIntel()
        {
            Session session = Session.Start();
            session.Execute("click ImmortalUIManager.CardsButton_Clicked");
            string screen = session.Show();

            // Seven cards of 50 capacity, listed by power: row names count slots from 0, so IMP,
            // fifth, sits in slot 4 of row "Cell 3 to 5" and SKELETON, seventh, opens row "Cell 6
            // to 8".
            Assert.Contains("CardsPanel/Canvas_GO/CardsCount_Text: YOUR HEROES (7/50)", screen);
            Assert.Contains("Cell 0 to 2/cardsCellView0/container/CardUI/Name_Text: CardName/GREEN_GIANT", screen);
            Assert.Contains("Cell 0 to 2/cardsCellView0/container/CardUI/Power_Text: 232", screen);
            Assert.Contains("Cell 3 to 5/cardsCellView1/container/CardUI/Name_Text: CardName/IMP", screen);
            Assert.Contains("Cell 6 to 8/cardsCellView0/container/CardUI/Name_Text: CardName/SKELETON", screen);

            // CardCellView#2 counts from 1 and opens RED_DRAGON; its Middle_Text 120 matches the
            // attack a fresh RED_DRAGON has in the stats test.
            session.Execute("click CardCellView#2.ButtonClicked");
            screen = session.Show();
            Assert.Contains("CardInfoPanel/Canvas_GO/CardName_Text: CARDNAME/RED_DRAGON", screen);
            Assert.Contains("CardInfoPlace_GO/HeroCardPrefab(Clone)/Middle_Text: 120", screen);
            Assert.Contains("CardInfoPlace_GO/HeroCardPrefab(Clone)/Level: 0", screen);
            Assert.Contains("CardInfoPanel/Canvas_GO/ActiveSkillTitle_Text: ActiveSkills/FIREBALL", screen);
            Assert.Contains("PassiveSkillEntryPrefab(Clone)/Description_Text: PassiveSkillsDescription/STANDART_PASSIVE_BONUS", screen);
            Assert.Contains("AffinityBonusEntryPrefab(Clone)/Description_Text: Affinity/RED: weak to Affinity/BLUE, resists Affinity/GREEN", screen);

            session.Execute("click CardInfoPanel.BackButton_Clicked");
            session.Execute("click CardsPanel.DeckIntelInfoButtonClicked");
            screen = session.Show();
            Assert.Contains("DeckIntelPrefab(Clone)/Power_Text: 506", screen);
            Assert.Contains("DeckIntelPrefab(Clone)/FireAffinityAttack_Text: 138", screen);
            Assert.Contains("DeckIntelPrefab(Clone)/TotalHealth_Text: 1,508", screen);
            Assert.Contains("DeckIntelPanel/Canvas_GO/Title_Text: MM_DeckIntel_Title (Deck 1)", screen);
        }

        [Fact]
        public void SwapUnequipAndSwipeChangeTheDecksAndSaveThem()
        {
            Session session = Session.Start();
            session.Execute("click ImmortalUIManager.CardsButton_Clicked");
            // Opens the info of a card in the deck; Swap then #5 puts card-0004 in place of it, in
            // the first slot.
            session.Execute("click HeroCardMediumUI.CardClicked");
            session.Execute("click CardInfoPanel.Swap_Clicked");
            session.Execute("click CardCellView#5.ButtonClicked");

            // The active main deck is fetched once and read again after Unequip, so both edits
            // must change this same object; each edit also sends event_SavePlayerDeck.
            Deck deck = GameInfoManager.instance.PlayerInfo.PlayerDataExtended.Decks.GetActiveDeck(Decks.DECK_SET.MAIN);
            Assert.Equal("card-0004", (string)deck.DeckCards.CardsList[0].CardUID);
            Assert.Contains("\"deckCard1\":\"card-0004\"", LastSent("event_SavePlayerDeck"));
            Assert.Equal(MainMenuManager.MENU_STATE.NORMAL, MainMenuManager.instance.MenuState);

            session.Execute("click CardInfoPanel.Unequip_Clicked");
            string screen = session.Show();
            // Unequipping sets the first slot to CARD_ID.NONE, saves it as an empty deckCard1 and
            // drops the deck total to 319.
            Assert.Equal(LegendaryGlobals.CARD_ID.NONE, deck.DeckCards.CardsList[0].CardId);
            Assert.Contains("\"deckCard1\":\"\"", LastSent("event_SavePlayerDeck"));
            Assert.DoesNotContain("CardPlaces_GO0/Prefab_HeroCardMediumUI(Clone)/Name_Text", screen);
            Assert.Contains("DecksListUI/DeckTotalPower_Text: Term/Power 319", screen);

            // Swiping left stores active main deck index 1 in PlayerPrefs, shown as "Deck 2".
            session.Execute("click SwipePanel.Swipe LEFT");
            Assert.Equal(1, PlayerPrefs.GetInt("ActiveDeckIndexMAIN"));
            Assert.Contains("DecksListUI/DeckName_Text: Deck 2", session.Show());
        }

        [Fact]
        public void BuyingCapacityTakesTheGemsAndGrowsTheCapacityUpToTheLimit()
        {
            using (TestServer server = new TestServer())
            {
                // Nine increments already bought raise capacity from 50 to 140, 10 each, so one
                // more purchase reaches 150.
                server.Answer("event_GetPlayerDataOther", server.Read("event_GetPlayerDataOther").Replace("\"cardCapacityIncrementBougth\": 0", "\"cardCapacityIncrementBougth\": 9"));
                Session session = Session.Start();
                session.Execute("click ImmortalUIManager.CardsButton_Clicked");
                Assert.Contains("CardsCount_Text: YOUR HEROES (7/140)", session.Show());

                session.Execute("click CardsPanel.IncreaseCardCapacityClicked");
                session.Execute("click PromptWindow.YesButtonClicked");
                string screen = session.Show();

                // The purchase takes 50 of the 100 gems, and at 150 the increase button is hidden.
                Assert.Contains("Gems_Label/Amount_Text: 50", screen);
                Assert.Contains("CardsCount_Text: YOUR HEROES (7/150)", screen);
                Assert.Contains("Message_Text: Term/DeckSizeIncreased", screen);
                Assert.False(ImmortalUIManager.instance.CardsPanel.IncreaseCapacity_Button.gameObject.activeInHierarchy);
            }
        }

        [Fact]
        public void RefusedCapacityPurchaseKeepsGemsAndCapacity()
        {
            // The purchase is answered with an error, so the client must keep 100 gems and 50
            // capacity and show a refusal message.
            using (new TestServer().Answer("event_PurchaseIncreaseCardCapacity", "{\"error\": {\"gems\": \"NOT_ENOUGH\"}}"))
            {
                Session session = Session.Start();
                session.Execute("click ImmortalUIManager.CardsButton_Clicked");
                session.Execute("click CardsPanel.IncreaseCardCapacityClicked");
                session.Execute("click PromptWindow.YesButtonClicked");
                string screen = session.Show();

                Assert.Contains("Gems_Label/Amount_Text: 100", screen);
                Assert.Contains("CardsCount_Text: YOUR HEROES (7/50)", screen);
                Assert.Contains("Message_Text: You are at maximum capacity!", screen);
            }
        }

        [Fact]
        public void StatsGrowWithLevelAndRarityAndPowerWeighsThem()
        {
            using (TestServer server = new TestServer())
            {
                // Turns card-0004 from IMP into a RED_DRAGON at rarity 2 with 26 exp, so both
                // cards compared below share a card id and differ only in rarity and exp.
                server.Answer("event_GetPlayerDataOther", server.Read("event_GetPlayerDataOther")
                    .Replace("\"cardId\": \"IMP\", \"rarity\": 1, \"exp\": 20", "\"cardId\": \"RED_DRAGON\", \"rarity\": 2, \"exp\": 26"));
                Session.Start();
                PlayerCards cards = GameInfoManager.instance.PlayerInfo.PlayerDataExtended.Cards;
                PlayerCards.PlayerCard fresh = cards.GetCard("card-0001"), grown = cards.GetCard("card-0004");

                Assert.Equal(new[] { 0, 6 }, new[] { (int)fresh.Level, (int)grown.Level });
                // In the expected values health stays 4 times attack, recovery is attack over 20
                // rounded down and power is 1.5 times attack: 120 gives 480, 6 and 180, and 182
                // gives 728, 9 and 273.
                Assert.Equal(new[] { 120, 480, 6, 180 }, new[] { STAT.ATTACK, STAT.HEALTH, STAT.RECOVERY, STAT.POWER }.Select(fresh.GetStat));
                Assert.Equal(new[] { 182, 728, 9, 273 }, new[] { STAT.ATTACK, STAT.HEALTH, STAT.RECOVERY, STAT.POWER }.Select(grown.GetStat));
            }
        }
    }
}
