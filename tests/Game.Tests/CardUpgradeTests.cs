/*
 * Drives the card upgrade flows end to end: each test starts a Session, opens a card's info panel
 * from the card list, and clicks through the power-up, evolve or awaken windows by handler name.
 * It then checks the rendered text from Session.Show, the game's in-memory cards, items and
 * currency, and the events sent to the test server through the statically imported LastSent and
 * Sent. Tests that need other account data create a TestServer whose Answer edits a canned reply
 * before OpenCardInfo calls Session.Start.
 */
using GameSparks.Core;
using Host;
using Xunit;
using VC = LegendaryGlobals.VC_TYPE;

using static Game.Tests.TestServer;

namespace Game.Tests
{
    /// <summary>Jobs "power up", "evolve" and "awaken" a card, from the card list through the card info panel.</summary>
    [Collection("game")]
    public class CardUpgradeTests
    {
        static PlayerCards.PlayerCard Card(string uid)
        {
            // Looks the card up by uid in the live player data; the consumed-card checks expect a
            // card that is no longer owned to come back as null.
            return GameInfoManager.instance.PlayerInfo.PlayerDataExtended.Cards.CardsList.Find(c => c.CardUID == uid);
        }

        /// <summary>The card list by power: GREEN_GIANT, RED_DRAGON, two GOBLINs at rarity 3, IMP, the GOBLIN at rarity 0, SKELETON.</summary>
        static Session OpenCardInfo(int cell)
        {
            Session session = Session.Start();
            session.Execute("click ImmortalUIManager.CardsButton_Clicked");
            // CardCellView#n counts from 1 in the list order given above, so 2 opens RED_DRAGON, 5
            // IMP and 7 SKELETON; the picker lists opened later reuse the same name with numbers
            // that follow their own list.
            session.Execute("click CardCellView#" + cell + ".ButtonClicked");
            return session;
        }

        [Fact]
        public void PowerUpConsumesThePickAndAddsTheServersExpAndBothRedraws()
        {
            // Cell 2 is RED_DRAGON, card-0001; the #5 click picks from the power-up list, and the
            // sent event later names that pick card-0005.
            Session session = OpenCardInfo(2);
            session.Execute("click CardInfoPanel.PowerUp_Clicked");
            session.Execute("click CardCellView#5.ButtonClicked");
            string screen = session.Show();
            Assert.Contains("PowerUpWindow/Canvas_GO/XPBonus_Text: +50XP", screen);
            Assert.Contains("AfterCardPlace_GO/Prefab_HeroCardMediumUI(Clone)/Level: 7", screen);

            session.Execute("click PowerUpPanel.PowerUpButton_Clicked");
            Assert.Contains("\"cardToPowerUpUID\":\"card-0001\"", LastSent("event_PowerUpCard"));
            Assert.Contains("\"cardUID_1\":\"card-0005\"", LastSent("event_PowerUpCard"));
            // The consumed card must be gone from local data as soon as the power-up is sent,
            // before the fortune favor offer is closed.
            Assert.Null(Card("card-0005"));

            session.Execute("click FortuneFavorOffer.DrawFortuneForGemsClicked");
            session.Execute("click FortuneFavorOffer.WatchAdClicked");
            screen = session.Show();
            // Starting from 100 gems, one gem redraw leaves 90, so a draw costs 10; the ad redraw
            // is the last event sent, carries drawForGems 0 and leaves the gems at 90.
            Assert.Contains("Gems_Label/Amount_Text: 90", screen);
            Assert.Contains("FortuneFavorOffer/TotalBonusXP_Text: 20% XP BONUS", screen);
            Assert.Contains("\"drawForGems\":0", LastSent("event_DrawFortuneFavorBonus"));
            Assert.False(MainMenuManager.instance.PowerUpWindow.FortuneFavorOffer.WatchVideoAd_Button.transform.parent.gameObject.activeInHierarchy);

            session.Execute("click FortuneFavorOffer.BackClicked");
            // Exp is read only after BackClicked closes the offer, so 65 is the total after both
            // redraws; the effect panel and then the info panel must both keep Level 7.
            Assert.Equal(65, (int)Card("card-0001").Exp);
            Assert.Contains("PowerUpEffectUIPrefab(Clone)/CardParentGO/Prefab_HeroCardMediumUI(Clone)/Level: 7", session.Show());
            session.Execute("click CardPowerUpEffectUI.CloseButton_Clicked");
            Assert.Contains("CardInfoPlace_GO/HeroCardPrefab(Clone)/Level: 7", session.Show());
        }

        [Fact]
        public void AGemRedrawThePlayerCanNoLongerPayIsSwitchedOff()
        {
            using (TestServer server = new TestServer())
            {
                // The account answer is edited so the player starts with 15 gems instead of 100.
                server.Answer("AccountDetailsRequest", server.Read("AccountDetailsRequest").Replace("\"GEMS\": 100", "\"GEMS\": 15"));
                Session session = OpenCardInfo(2);
                session.Execute("click CardInfoPanel.PowerUp_Clicked");
                session.Execute("click CardCellView#5.ButtonClicked");
                session.Execute("click PowerUpPanel.PowerUpButton_Clicked");
                session.Execute("click FortuneFavorOffer.DrawFortuneForGemsClicked");

                // One 10-gem draw leaves 5, too few for a second, so the second click hits a
                // switched-off button, only one draw event is sent and the balance stays 5.
                Assert.Contains("ReviveForGems_Button is switched off", session.Execute("click FortuneFavorOffer.DrawFortuneForGemsClicked"));
                Assert.Equal(1, Sent("event_DrawFortuneFavorBonus"));
                Assert.Contains("Gems_Label/Amount_Text: 5", session.Show());
            }
        }

        [Fact]
        public void APowerUpListShownAgainLeavesItsOldCardsUnwatched()
        {
            Session session = OpenCardInfo(2);
            session.Execute("click CardInfoPanel.PowerUp_Clicked");
            // Keeps the cell data of the list as first shown; Back then PowerUp rebuilds the list.
            CardCell_Data before = ((CardCellView)Session.Find("CardCellView")).CellData;
            session.Execute("click PowerUpPanel.BackButton_Clicked");
            session.Execute("click CardInfoPanel.PowerUp_Clicked");

            // Reopening must create new cell data and leave the old DataChanged empty, so the
            // discarded data has no handlers left.
            Assert.NotSame(before, ((CardCellView)Session.Find("CardCellView")).CellData);
            Assert.Null(before.DataChanged);
        }

        [Fact]
        public void ConsumedCardsLeaveTheCardList()
        {
            Session session = OpenCardInfo(2);
            session.Execute("click CardInfoPanel.PowerUp_Clicked");
            // Consumes two cards, #3 and #5 of the power-up list, then closes the offer, the
            // effect panel and the card info to return to the card list.
            session.Execute("click CardCellView#3.ButtonClicked");
            session.Execute("click CardCellView#5.ButtonClicked");
            session.Execute("click PowerUpPanel.PowerUpButton_Clicked");
            session.Execute("click FortuneFavorOffer.BackClicked");
            session.Execute("click CardPowerUpEffectUI.CloseButton_Clicked");
            session.Execute("click CardInfoPanel.BackButton_Clicked");
            string screen = session.Show();

            // Seven cards minus two leaves 5/50; rows hold three slots counted from 0, so SKELETON
            // moves from slot 6 (row "Cell 6 to 8", cellView0) to slot 4 (row "Cell 3 to 5",
            // cellView1) and that row has no cellView2.
            Assert.Contains("CardsCount_Text: YOUR HEROES (5/50)", screen);
            Assert.Contains("Cell 3 to 5/cardsCellView1/container/CardUI/Name_Text: CardName/SKELETON", screen);
            Assert.DoesNotContain("Cell 3 to 5/cardsCellView2", screen);
        }

        [Fact]
        public void PowerUpPreviewCountsTheAffinityBonusOnce()
        {
            // Cell 1 is GREEN_GIANT; with it the same #5 pick shows an affinity bonus besides the
            // XP.
            Session session = OpenCardInfo(1);
            session.Execute("click CardInfoPanel.PowerUp_Clicked");
            session.Execute("click CardCellView#5.ButtonClicked");
            string screen = session.Show();

            Assert.Contains("PowerUpWindow/Canvas_GO/XPBonus_Text: +50XP", screen);
            Assert.Contains("PowerUpWindow/Canvas_GO/AffinityBonus_Text: +50 AFFINITY BONUS", screen);
            // The preview card's Exp is compared as one total, so adding the 50 affinity bonus a
            // second time would move it away from 100.
            Assert.Equal(100, (int)MainMenuManager.instance.PowerUpWindow.After_Card.PlayerCard.Exp);
        }

        [Fact]
        public void EvolveRaisesTheRarityAndSpendsTheGoldAndMaterials()
        {
            // Cell 5 is IMP, card-0004, starting at rarity 1.
            Session session = OpenCardInfo(5);
            session.Execute("click CardInfoPanel.Evolve_Clicked");
            Assert.Contains("EvolveWindow/Canvas_GO/EvolvePrice_Text: 500", session.Show());
            Assert.True(MainMenuManager.instance.EvolveWindow.EvolveButton.interactable);

            session.Execute("click EvolvePanel.EvolveButtonClicked");
            string screen = session.Show();
            Assert.Contains("\"cardUID\":\"card-0004\"", LastSent("event_EvolveCard"));
            // Evolving takes rarity from 1 to 2, uses up MATERIAL_ORC_BONE and takes the 500 gold
            // price from 2,500 (the balance the refused case keeps), leaving 2,000.
            Assert.Equal(2, (int)Card("card-0004").Rarity);
            Assert.Equal(0, (int)GameInfoManager.instance.PlayerItems.GetItem("MATERIAL_ORC_BONE").Count);
            Assert.Contains("Gold_Label/Amount_Text: 2,000", screen);
            Assert.Contains("EvolveEffectUIPrefab(Clone)/CardParentGO/Prefab_HeroCardMediumUI(Clone)/Power_Text: 90", screen);
            Assert.Contains("CardInfoPlace_GO/HeroCardPrefab(Clone)/Power_Text: 90", screen);
        }

        [Fact]
        public void EvolveWithoutTheMaterialsIsRefused()
        {
            // Cell 7 is SKELETON, card-0003 at rarity 0; the info panel already hides the
            // evolution-possible marker before the window opens.
            Session session = OpenCardInfo(7);
            Assert.False(ImmortalUIManager.instance.CardInfoPanel.EvolutionPossbile_GO.activeInHierarchy);
            session.Execute("click CardInfoPanel.Evolve_Clicked");

            Assert.Contains("EvolveWindow/Canvas_GO/EvolvePrice_Text: 200", session.Show());
            // The click lands on a switched-off button, which the host reports as exactly this
            // line, so no event is sent, rarity stays 0 and 2,500 gold is untouched.
            Assert.Equal("host: MainMenu/EvolveWindow/Canvas_GO/EvolveButton is switched off\n", session.Execute("click EvolvePanel.EvolveButtonClicked"));
            Assert.Equal(0, Sent("event_EvolveCard"));
            Assert.Equal(0, (int)Card("card-0003").Rarity);
            Assert.Contains("Gold_Label/Amount_Text: 2,500", session.Show());
        }

        [Fact]
        public void AwakenConsumesTheCopyAndTheManaAndRaisesTheRank()
        {
            Session session = OpenCardInfo(3);
            // The panel's card object is kept so the rank can be read from it after awakening.
            PlayerCards.PlayerCard card = ImmortalUIManager.instance.CardInfoPanel.CardInfo;
            session.Execute("click CardInfoPanel.Awaken_Clicked");
            Assert.Contains("AwakenPanel/Canvas_GO/AwakePrice_Text: 1,200", session.Show());
            session.Execute("click AwakenPanel.ChooseButtonClicked");
            session.Execute("click CardCellView.ButtonClicked");
            // The card to consume is read back from the panel, since the test does not fix its
            // uid.
            PlayerCards.PlayerCard consumed = MainMenuManager.instance.AwakenPanel.CardToChoose_Card.PlayerCard;
            Assert.True(MainMenuManager.instance.AwakenPanel.AwakenButton.interactable);

            session.Execute("click AwakenPanel.AwakeButtonClicked");
            string screen = session.Show();
            Assert.Contains("\"cardToConsumeUid\":\"" + consumed.CardUID + "\"", LastSent("event_AwakenCard"));
            Assert.Equal(1, (int)card.AwakenRank);
            Assert.Null(Card(consumed.CardUID));
            // MANA starts at 1500 in the account answer, so the 1,200 price leaves 300.
            Assert.Equal(300, (long)GameInfoManager.instance.PlayerCurrecy.GetVCBalance(VC.MANA));
            Assert.Contains("CardInfoPlace_GO/HeroCardPrefab(Clone)/AwakenRank_Text: 1", screen);
            Assert.True(((AwakenEffectUI)Session.Find("AwakenEffectUI")).Close_Button.interactable);
        }

        [Fact]
        public void AwakenWithTooLittleManaIsRefused()
        {
            using (TestServer server = new TestServer())
            {
                // With 1100 mana, below the 1,200 price, choosing the copy must leave the awaken
                // button disabled.
                server.Answer("AccountDetailsRequest", server.Read("AccountDetailsRequest").Replace("\"MANA\": 1500", "\"MANA\": 1100"));
                Session session = OpenCardInfo(3);
                session.Execute("click CardInfoPanel.Awaken_Clicked");
                session.Execute("click AwakenPanel.ChooseButtonClicked");
                session.Execute("click CardCellView.ButtonClicked");

                Assert.False(MainMenuManager.instance.AwakenPanel.AwakenButton.interactable);
            }
        }
    }
}
