/*
 * Drives the in-game store, card-pack, real-money shop, promo-deal and news flows through a
 * Session of scripted clicks, run against a TestServer whose JSON answers a test may replace
 * before starting or between clicks. Each test holds its TestServer in a using block, so the
 * answer folder exists only for that test. Assertions read three sources: the screen text from
 * Show, live singletons such as GameInfoManager and ImmortalUIManager, and GS.StandInSent, the log
 * of requests the game sent. OpenDungeonStore, Balance and PlayerDataAfter are shared setup and
 * reading helpers.
 */
using System.Linq;
using GameSparks.Core;
using Host;
using LegendaryGlobals;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs "in-game stores", "card packs", "real-money shop", "promo deals" and "news", through the host's scenes and player loop.</summary>
    [Collection("game")]
    public class StoreTests
    {
        /// <summary>
        /// Starts a fresh session and clicks the quests menu, then dungeon entry, then the event
        /// store button, in that order. The returned session has the fire-dungeon store panel open,
        /// which the first test checks.
        /// </summary>
        static Session OpenDungeonStore()
        {
            Session session = Session.Start();
            session.Execute("click QuestsMenuManager.QuestsButton_Clicked");
            session.Execute("click DungeonEntryUI.ButtonClicked");
            session.Execute("click EventStoreButtonUI.ButtonClicked");
            return session;
        }

        /// <summary>
        /// The balance is cast to long, so Assert.Equal against an integer literal compares two
        /// longs.
        /// </summary>
        internal static long Balance(VC_TYPE currency)
        {
            return (long)GameInfoManager.instance.PlayerCurrecy.GetVCBalance(currency);
        }

        /// <summary>The new player's data (the server's default answer) once it holds the given cards and opened packs, and the starter pack's tutorial step is done.</summary>
        static string PlayerDataAfter(TestServer server, string cards, string packsOpen)
        {
            // Works by plain text replacement on the default answer, so the default file must
            // contain these exact fragments or Replace silently changes nothing. Cards go at the
            // front of cards_data, so each card fragment must end in ", " to sit before the
            // existing entries. packsOpen and tutorialParts must be empty arrays in the default
            // file.
            return server.Read("event_GetPlayerDataOther").Replace("\"cards_data\": [", "\"cards_data\": [" + cards)
                .Replace("\"packsOpen\": []", "\"packsOpen\": [" + packsOpen + "]")
                .Replace("\"tutorialParts\": []", "\"tutorialParts\": [{\"partId\": \"OPEN_STARTER_PACK\", \"isFinished\": true}]");
        }

        /// <summary>
        /// Traces one store entry through two purchases: bone bags go 2 to 3, dungeon coins 120 to
        /// 70 (a price of 50), and the stock text 2 to 1. The second purchase brings coins to 20
        /// and stock to zero, and the entry leaves the list.
        /// </summary>
        [Fact]
        public void BuyingAStoreItemGivesItTakesThePriceAndLowersTheStock()
        {
            using (new TestServer())
            {
                Session session = OpenDungeonStore();
                Assert.Contains("GameStorePanel/Canvas_GO/Title_Text: STORES/FIRE_DUNGEON_STORE", session.Show());
                // The second entry starts with its buy button disabled, so the click below lands
                // on the first entry.
                Assert.False(ImmortalUIManager.instance.GameStorePanel.GetComponentsInChildren<StoreItemEntryUI>()[1].Purchase_Button.interactable);
                session.Execute("click StoreItemEntryUI.PurchaseButton_Clicked");

                Assert.Contains(GS.StandInSent, s => s.Name == "event_PurchaseStoreItem" && s.Json.Contains("\"store-0001\""));
                Assert.Equal(3, InventoryTests.Owned(ITEM_ID.MATERIAL_ORC_BONE_BAG));
                Assert.Equal(70, Balance(VC_TYPE.DUNGEON_COINS));
                Assert.Contains("StoreItemEntry_Prefab(Clone)/StockSize_Text: 1 Term_Left", session.Show());

                session.Execute("click StoreItemEntryUI.PurchaseButton_Clicked");
                Assert.Equal(20, Balance(VC_TYPE.DUNGEON_COINS));
                // Only lines under StoreItemsList_GO are checked, so the item's name shown
                // elsewhere on screen does not fail the check.
                Assert.DoesNotContain("Items/MATERIAL_ORC_BONE_BAG", session.Show().Split('\n').Where(l => l.Contains("StoreItemsList_GO")));
            }
        }

        [Fact]
        public void APurchaseTheServerRefusesGivesAndTakesNothing()
        {
            // The server's error answer names the store item as out of stock. The assertions then
            // find every value as it was before the click: 2 bags, 120 coins, no recorded
            // purchase, stock 2, and the button enabled again.
            using (new TestServer().Answer("event_PurchaseStoreItem", "{\"error\": {\"storeItemUID\": \"OUT_OF_STOCK\"}}"))
            {
                Session session = OpenDungeonStore();
                session.Execute("click StoreItemEntryUI.PurchaseButton_Clicked");

                Assert.Equal(2, InventoryTests.Owned(ITEM_ID.MATERIAL_ORC_BONE_BAG));
                Assert.Equal(120, Balance(VC_TYPE.DUNGEON_COINS));
                Assert.Empty(GameInfoManager.instance.PlayerStorePurchases.StorePurchasesList);
                Assert.Contains("StoreItemEntry_Prefab(Clone)/StockSize_Text: 2 Term_Left", session.Show());
                Assert.True(ImmortalUIManager.instance.GameStorePanel.GetComponentInChildren<StoreItemEntryUI>().Purchase_Button.interactable);
            }
        }

        [Fact]
        public void OpeningAPackShowsItsCardsWhichJoinThePlayersCards()
        {
            using (TestServer server = new TestServer())
            {
                Session session = Session.Start();
                // The card count is taken before opening, so the final check can expect exactly
                // two more.
                int cards = GameInfoManager.instance.PlayerInfo.PlayerDataExtended.Cards.CardsList.Count;
                session.Execute("click RewardPackButtonUI.ButtonClicked");
                Assert.Contains("PackInfoPanel/Canvas_GO/RewardTeaser/FeaturedRewardPlace/GenericRewardPrefab(Clone)/Name_Text: Items/RED_DRAGON", session.Show());

                // The player-data answer is swapped after start but before opening. The refresh
                // that follows the open returns RED_DRAGON and IMP, marks the starter pack opened
                // once, and finishes its tutorial step.
                server.Answer("event_GetPlayerDataOther", PlayerDataAfter(server, "{\"_id\": {\"$oid\": \"card-0004\"}, \"cardId\": \"RED_DRAGON\", \"rarity\": 2, \"exp\": 0}, "
                    + "{\"_id\": {\"$oid\": \"card-0005\"}, \"cardId\": \"IMP\", \"rarity\": 1, \"exp\": 0}, ", "{\"packId\": \"STARTER_PACK_RED\", \"openedCount\": 1}"));
                session.Execute("click PackInfoPanel.OpenButton_Clicked");
                session.Execute("click CardReward.Clicked");
                // Both card rewards are revealed before Continue is expected to become active.
                session.Execute("click CardReward#2.Clicked");

                Assert.Contains(GS.StandInSent, s => s.Name == "event_OpenCardPack" && s.Json.Contains("\"STARTER_PACK_RED\""));
                string screen = session.Show();
                Assert.Contains("OpenPacksPanel/Canvas_GO/PackOpeningEffectPlace_GO/PackOpeningEffect_Prefab(Clone)/CardPlaces0/CardReward_Prefab(Clone)/GenericReward_Prefab(Clone)/Name_Text: Items/RED_DRAGON", screen);
                Assert.Contains("CardPlaces1/CardReward_Prefab(Clone)/GenericReward_Prefab(Clone)/Name_Text: Items/IMP", screen);
                Assert.True(ImmortalUIManager.instance.OpenPacksPanel.Continue_GO.activeInHierarchy);
                Assert.Equal(cards + 2, GameInfoManager.instance.PlayerInfo.PlayerDataExtended.Cards.CardsList.Count);
            }
        }

        [Fact]
        public void APackWithMoreRewardsThanCardPlacesEndsOnceItsCardsAreOpened()
        {
            // The pack answer holds six rewards, five of them cards and one GOLD. This exceeds the
            // card places the panel shows.
            using (new TestServer().Answer("event_OpenCardPack", "{\"scriptData\": {\"rewards_list\": [{\"itemId\": \"RED_DRAGON\", \"count\": 1, \"rarity\": 2}, "
                + "{\"itemId\": \"IMP\", \"count\": 1, \"rarity\": 1}, {\"itemId\": \"GOBLIN\", \"count\": 1, \"rarity\": 1}, {\"itemId\": \"SKELETON\", \"count\": 1, \"rarity\": 0}, "
                + "{\"itemId\": \"GREEN_GIANT\", \"count\": 1, \"rarity\": 2}, {\"itemId\": \"GOLD\", \"count\": 100}]}}"))
            {
                Session session = Session.Start();
                session.Execute("click RewardPackButtonUI.ButtonClicked");
                session.Execute("click PackInfoPanel.OpenButton_Clicked");
                // The empty suffix clicks the first CardReward, and "#2" to "#5" click the
                // following ones, one per card reward.
                foreach (string card in new[] { "", "#2", "#3", "#4", "#5" })
                    session.Execute("click CardReward" + card + ".Clicked");

                Assert.True(ImmortalUIManager.instance.OpenPacksPanel.Continue_GO.activeInHierarchy);
            }
        }

        [Fact]
        public void AMultiTierPackShowsItsShareOfRandomRewardsAndRefusesATierThePlayerCannotPay()
        {
            using (TestServer server = new TestServer())
            {
                // Both answers are built up front. afterStarter has only the starter pack opened.
                // afterBasic also has BASIC_PACK opened once, which is what moves the pack info to
                // its second tier.
                string afterStarter = PlayerDataAfter(server, "", "{\"packId\": \"STARTER_PACK_RED\", \"openedCount\": 1}");
                string afterBasic = PlayerDataAfter(server, "", "{\"packId\": \"STARTER_PACK_RED\", \"openedCount\": 1}, {\"packId\": \"BASIC_PACK\", \"openedCount\": 1}");
                server.Answer("event_GetPlayerDataOther", afterStarter);
                Session session = Session.Start();
                session.Execute("click RewardPackButtonUI.ButtonClicked");
                string info = session.Show();
                Assert.Equal("Tier I", ImmortalUIManager.instance.PackInfoPanel.Tier_Text.text);
                Assert.Contains("RewardTeaser/FeaturedRewardPlace/GenericRewardPrefab(Clone)/Name_Text: Items/GREEN_GIANT", info);
                // Counts the lines showing random-reward names, so exactly two random rewards are
                // shown for tier I.
                Assert.Equal(2, info.Split('\n').Count(l => l.Contains("RandomRewards_GO/Reward_Prefab(Clone)/Name_Text")));

                // Swapped in before opening, so the refresh after the open reports BASIC_PACK
                // opened and the panel moves to Tier II, leaving 40 gems.
                server.Answer("event_GetPlayerDataOther", afterBasic);
                session.Execute("click PackInfoPanel.OpenButton_Clicked");
                session.Execute("click OpenPacksPanel.ContinueButton_Clicked");
                Assert.Equal(40, Balance(VC_TYPE.GEMS));
                Assert.Equal("Tier II", ImmortalUIManager.instance.PackInfoPanel.Tier_Text.text);

                session.Execute("click PackInfoPanel.OpenButton_Clicked");
                Assert.Contains("NotificationPanel/Message_Text: Not enough ressources!", session.Show());
                // Assert.Single shows that the refused tier never produced a second open request.
                Assert.Single(GS.StandInSent, s => s.Name == "event_OpenCardPack");
            }
        }

        [Fact]
        public void ARealMoneyPurchaseIsRefusedUnpaidAndADeclinedDealIsReported()
        {
            using (new TestServer())
            {
                Session session = Session.Start();
                // The third promo deal opens the real-money ShopPanel with its deal window.
                session.Execute("click PromoDeal#3.ButtonClicked");
                Assert.Same(ImmortalUIManager.instance.ShopPanel, ImmortalUIManager.instance.ActivePanel);
                // StandInPaid is left false here, so the purchase fails. No
                // GooglePlayBuyGoodsRequest goes out, and a failure notification is shown.
                session.Execute("click IAPButton.PurchaseProduct");

                Assert.Contains("NotificationPanel/Message_Text: Purchase failed, try again later!", session.Show());
                Assert.DoesNotContain(GS.StandInSent, s => s.Name == "GooglePlayBuyGoodsRequest");

                session.Execute("click InappDealWindow.BackButtonClicked");
                Assert.Contains(GS.StandInSent, s => s.Name == "event_InappDealRejected" && s.Json.Contains("\"GEMS_10000_INAP_DEAL\""));
                // The search includes inactive objects, so null means no deal window is left under
                // ShopPanel at all.
                Assert.Null(ImmortalUIManager.instance.ShopPanel.GetComponentInChildren<InappDealWindow>(true));
            }
        }

        [Fact]
        public void APaidPurchaseSendsItsReceiptToTheServer()
        {
            using (new TestServer())
            {
                Session session = Session.Start();
                session.Execute("click PromoDeal#3.ButtonClicked");
                // StandInPaid is static and shared by the whole "game" collection. The finally
                // block resets it even if a click throws, so later tests still see unpaid
                // purchases.
                CodelessIAPStoreListener.StandInPaid = true;
                try
                {
                    session.Execute("click IAPButton#2.PurchaseProduct");
                    // Two different buttons are clicked, and each sends its own receipt request:
                    // gems_1200 and gems_10000_deal. The deal window closes after the deal is
                    // bought.
                    session.Execute("click IAPButton#3.PurchaseProduct");
                }
                finally
                {
                    CodelessIAPStoreListener.StandInPaid = false;
                }

                Assert.Contains(GS.StandInSent, s => s.Name == "GooglePlayBuyGoodsRequest" && s.Json.Contains("gems_1200"));
                Assert.Contains(GS.StandInSent, s => s.Name == "GooglePlayBuyGoodsRequest" && s.Json.Contains("gems_10000_deal"));
                Assert.Null(ImmortalUIManager.instance.ShopPanel.GetComponentInChildren<InappDealWindow>(true));
                Assert.DoesNotContain("Purchase failed", session.Show());
            }
        }

        [Fact]
        public void PromoDealsComeFromTheDefinitionsAndEventAndTheNewsDealOpensTheNews()
        {
            using (new TestServer())
            {
                Session session = Session.Start();
                PromoDeal[] deals = MainMenuManager.instance.StoreWindow.GetComponentsInChildren<PromoDeal>();
                // The order is checked as well as the set. The last two deals are the promoDeals
                // entries of the default game definitions that the next test replaces.
                Assert.Equal(new[] { PROMO_DEAL.PROMO_DEAL_GUILD, PROMO_DEAL.PROMO_DEAL_EVENT_20, PROMO_DEAL.PROMO_DEAL_GEMS_90, PROMO_DEAL.PROMO_DEAL_NEW_YEAR },
                    deals.Select(d => d.promoDealID));
                // The fourth deal, PROMO_DEAL_NEW_YEAR, opens the news panel instead of a shop.
                session.Execute("click PromoDeal#4.ButtonClicked");

                Assert.Same(MainMenuManager.instance.NewsPanel, ImmortalUIManager.instance.ActivePanel);
                Assert.StartsWith("<b>Dungeons</b>\n2024-06-01\nThe fire dungeon is open.\n\n<b>Welcome</b>", MainMenuManager.instance.NewsPanel.News_Text.text);
            }
        }

        [Fact]
        public void TheEvent10PromoPageShowsThatEventsPack()
        {
            using (TestServer server = new TestServer())
            {
                // The definitions answer is rewritten before start. promoDeals holds only
                // PROMO_DEAL_EVENT_10, and an EVENT_MAIN_PACK reward definition is inserted first
                // in rewards_data, ending in ", " so the existing entries follow it.
                server.Answer("event_GetGameDefinitions", server.Read("event_GetGameDefinitions")
                    .Replace("\"promoDeals\": [\"PROMO_DEAL_GEMS_90\", \"PROMO_DEAL_NEW_YEAR\"]", "\"promoDeals\": [\"PROMO_DEAL_EVENT_10\"]")
                    .Replace("\"rewards_data\": [", "\"rewards_data\": [{\"rewardId\": \"EVENT_MAIN_PACK\", \"affinity\": \"NONE\", \"currencyType\": \"GEMS\", "
                        + "\"teaserReward\": {\"itemId\": \"IMP\", \"count\": 1, \"rarity\": 1}, \"tiers\": [{\"tierNumber\": 0, \"price\": 50, \"radomRewardsToShow\": 0, "
                        + "\"featureFirstGuaranteedReward\": false, \"rewardsGuaranteed\": [{\"itemId\": \"IMP\", \"count\": 1, \"rarity\": 1}], \"rewardsRandom\": []}]}, "));
                Session session = Session.Start();
                // With the default deals replaced, the third promo deal is the event one, and it
                // opens PackInfoPanel.
                session.Execute("click PromoDeal#3.ButtonClicked");

                Assert.Same(ImmortalUIManager.instance.PackInfoPanel, ImmortalUIManager.instance.ActivePanel);
                // The trailing newline makes the title match EVENT_MAIN_PACK exactly, not merely
                // as a prefix.
                Assert.Contains("PackInfoPanel/Canvas_GO/Title_Text: RewardPack/EVENT_MAIN_PACK\n", session.Show());
            }
        }
    }
}
