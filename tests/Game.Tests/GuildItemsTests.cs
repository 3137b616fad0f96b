/*
 * Drives the guild's market, treasury and item sending from the home panel's guild button, each
 * test under TestServer on server-guild. It checks requests in GS.StandInSent, item counts through
 * InventoryTests.Owned, and the screen text from Session.Show. Open is the common entry. OfferBags
 * and OpenSendWindow build on it to reach the offer form and the send window. Tests that need
 * other data either rewrite one stored answer with Read and Replace before the session starts, or
 * store a push answer and play it with a message command.
 */
using System.IO;
using System.Linq;
using GameSparks.Core;
using Host;
using LegendaryGlobals;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Jobs "guild market", "guild treasury" and "send items", through the host's scenes and player loop, for the
    /// guildmaster of Ravens (server-guild) holding two bags, three shards and a bone.
    /// </summary>
    [Collection("game")]
    public class GuildItemsTests
    {
        /// <summary>
        /// The button name is appended to "GuildChatPanel." to form the click command, so it must
        /// match the panel's handler name exactly.
        /// </summary>
        static Session Open(string button)
        {
            Session session = Session.Start();
            session.Execute("click ImmortalUIManager.GuildButton_Clicked");
            session.Execute("click GuildChatPanel." + button);
            return session;
        }

        /// <summary>The market's offer form: a number of bags offered for a bone.</summary>
        static Session OfferBags(int count)
        {
            // Picks the first offer entry as the offered item and the fifth as the requested one,
            // then types the offered count. Typing the requested count and confirming are left to
            // the caller.
            Session session = Open("MarketClicked");
            session.Execute("click GuildMarketPanel.CreateOfferButton_Clicked");
            session.Execute("click ChooseItemOfferEntryUI.ButtonClicked");
            session.Execute("click ChooseItemOfferEntryUI#5.ButtonClicked");
            session.Execute("type GuildMarketPanel.OfferedCount_Input " + count);
            return session;
        }

        /// <summary>The send window for the inventory's first gift (a bag).</summary>
        static Session OpenSendWindow()
        {
            // Clicks the first inventory entry, then the description's send button, which leads to
            // the member list.
            Session session = Open("SendGiftButtonClicked");
            session.Execute("click ItemEntryUI.ButtonClicked");
            session.Execute("click ItemDescriptionUI.SendButon_Clicked");
            return session;
        }

        [Fact]
        public void ExchangingForAnOfferPaysTheRequestedItemsAndGivesTheOffered()
        {
            using (new TestServer("server-guild"))
            {
                Session session = Open("MarketClicked");
                Assert.Contains("Offers_GO/OfferEntry_Prefab(Clone)/CreatorName_Text: Bo", session.Show());
                session.Execute("click GuildMarketOfferEntryUI.ExchangeClicked");
                session.Execute("click PromptWindow.YesButtonClicked");

                // The exchange pays the three shards and raises the bones from the one held to
                // three. The other creator's offer leaves the list, while the player's own offer
                // stays.
                Assert.Contains(GS.StandInSent, s => s.Name == "event_GuildMarketExchangeItem" && s.Json.Contains("\"offer-0001\""));
                Assert.Equal(3, InventoryTests.Owned(ITEM_ID.MATERIAL_ORC_BONE));
                Assert.Equal(0, InventoryTests.Owned(ITEM_ID.MATERIAL_ORC_BONE_SHARD));
                string screen = session.Show();
                Assert.DoesNotContain("CreatorName_Text: Bo", screen);
                Assert.Contains("Offers_GO/OfferEntry_Prefab(Clone)/CreatorName_Text: Guest", screen);
            }
        }

        [Fact]
        public void AnOfferPutOnTheMarketTakesItsItemsFromTheInventory()
        {
            using (new TestServer("server-guild"))
            {
                // Offers two bags, all the player holds, for four bones.
                Session session = OfferBags(2);
                session.Execute("type GuildMarketPanel.RequestedCount_Input 4");
                session.Execute("click GuildMarketPanel.ConfirmOffer_Clicked");

                Assert.Contains(GS.StandInSent, s => s.Name == "event_GuildMarketItemCreate" && s.Json.Contains("\"offeredItemId\":\"MATERIAL_ORC_BONE_BAG\"")
                    && s.Json.Contains("\"requestedItemId\":\"MATERIAL_ORC_BONE\"") && s.Json.Contains("\"countOffered\":2") && s.Json.Contains("\"countRequested\":4"));
                // The offered bags leave the inventory at once: 2 - 2 = 0. The market is then
                // fetched a second time, and the offer form closes.
                Assert.Equal(0, InventoryTests.Owned(ITEM_ID.MATERIAL_ORC_BONE_BAG));
                Assert.Equal(2, GS.StandInSent.Count(s => s.Name == "event_GetGuildMarket"));
                string screen = session.Show();
                Assert.Contains("Message_Text: Offer created!", screen);
                Assert.DoesNotContain("CreateOffer_GO", screen);
            }
        }

        [Fact]
        public void AnOfferOfMoreThanThePlayerHoldsIsRefused()
        {
            using (new TestServer("server-guild"))
            {
                // Three bags is one more than the two held, so the offer is refused on the spot:
                // no request is sent and both bags stay.
                Session session = OfferBags(3);
                session.Execute("click GuildMarketPanel.ConfirmOffer_Clicked");

                Assert.Contains("Message_Text: Not enough items!", session.Show());
                Assert.DoesNotContain(GS.StandInSent, s => s.Name == "event_GuildMarketItemCreate");
                Assert.Equal(2, InventoryTests.Owned(ITEM_ID.MATERIAL_ORC_BONE_BAG));
            }
        }

        [Fact]
        public void APlayerWithAsManyOffersAsTheMarketAllowsCannotCreateAnother()
        {
            using (TestServer server = new TestServer("server-guild"))
            {
                // Lowers the per-player offer limit to 1. The player already has one offer on the
                // market, so the create button is off.
                server.Answer("event_GetGameDefinitions", server.Read("event_GetGameDefinitions").Replace("\"guildMarketItemsMax\": 20", "\"guildMarketItemsMax\": 1"));
                Open("MarketClicked");

                Assert.False(MainMenuManager.instance.GuildMarketPanel.CreateOffer_Button.interactable);
            }
        }

        [Fact]
        public void ACanceledOfferLeavesTheMarketAndTheServersNoticeGivesItsItemsBack()
        {
            using (TestServer server = new TestServer("server-guild"))
            {
                Session session = Open("MarketClicked");
                // The #2 suffix picks the second offer, the player's own. Once confirmed, the
                // offer leaves the screen, but its bag is not yet returned.
                session.Execute("click GuildMarketOfferEntryUI#2.CancelClicked");
                session.Execute("click PromptWindow.YesButtonClicked");
                Assert.Contains(GS.StandInSent, s => s.Name == "event_GuildMarketCancelItem" && s.Json.Contains("\"offer-0002\""));
                Assert.DoesNotContain("CreatorName_Text: Guest", session.Show());

                // Stores a push answer and plays it as a server message. Only this notice returns
                // the bag, 2 + 1 = 3; it also refetches the market and shows a message.
                server.Answer("push", "{\"@class\": \".ScriptMessage\", \"extCode\": \"GuildMarketItemCanceled\", \"data\": {\"who\": \"Guest\", \"itemId\": \"MATERIAL_ORC_BONE_BAG\", \"count\": 1}}");
                session.Execute("message " + Path.Combine(server.Folder, "push.json"));

                Assert.Equal(3, InventoryTests.Owned(ITEM_ID.MATERIAL_ORC_BONE_BAG));
                Assert.Equal(2, GS.StandInSent.Count(s => s.Name == "event_GetGuildMarket"));
                Assert.Contains("Message_Text: Your Guild Market offer has been canceled!", session.Show());
            }
        }

        [Fact]
        public void TheTreasuryShowsItsItemsItsHistoryAndAnItemsDescription()
        {
            using (new TestServer("server-guild"))
            {
                Session session = Open("GuildTreasuryClicked");
                string screen = session.Show();
                // The treasury holds four bags, and the history line lists each recipient with the
                // count they got.
                Assert.Contains("ItemsList_GO/ItemEntry_Prefab(Clone)/Amount_Text: 4x", screen);
                Assert.Contains("HistoryEntry_Prefab(Clone)/Description_Text: <color=\"orange\">Guest</color> sent <color=\"green\">Items/MATERIAL_ORC_BONE_BAG</color> to Bo (2x), Cid (1x), ", screen);

                session.Execute("click ItemEntryUI.ButtonClicked");
                Assert.Contains("ItemDescription_Prefab(Clone)/Desc_Loc: ItemDescriptions/MATERIAL_ORC_BONE_BAG", session.Show());
                // The guildmaster sees the treasury but only a judge hands its items out.
                Assert.False(Session.Find("ItemDescriptionUI").GetComponent<ItemDescriptionUI>().SendButton_GO.activeInHierarchy);
            }
        }

        [Fact]
        public void ASoldierIsKeptOutOfTheTreasury()
        {
            using (TestServer server = new TestServer("server-guild"))
            {
                // Changing the rank to soldier stops the treasury from being requested at all, and
                // a message is shown instead.
                server.Answer("GetTeamRequest", server.Read("GetTeamRequest").Replace("\"GUILDMASTER\"", "\"SOLDIER\""));
                Session session = Open("GuildTreasuryClicked");

                Assert.Contains("Message_Text: Only Guildmaster, Judges or Barons have access to Guild Treasury!", session.Show());
                Assert.DoesNotContain(GS.StandInSent, s => s.Name == "event_GetGuildTreasury");
            }
        }

        [Fact]
        public void AJudgeHandsATreasuryItemToAMember()
        {
            using (TestServer server = new TestServer("server-guild"))
            {
                // As judge, the item description shows a send button that leads to the guild's
                // member list.
                server.Answer("GetTeamRequest", server.Read("GetTeamRequest").Replace("\"GUILDMASTER\"", "\"JUDGE\""));
                Session session = Open("GuildTreasuryClicked");
                session.Execute("click ItemEntryUI.ButtonClicked");
                session.Execute("click ItemDescriptionUI.SendButon_Clicked");
                Assert.Contains("Guildmembers_List_GO/GuildmemberEntry_Prefab(Clone)/PlayeName_Text: Guest", session.Show());
                // The #3 suffix picks the third member, whose id, player-0003, appears in the
                // request.
                session.Execute("click GuildmemberEntryUI#3.Button_Clicked");
                session.Execute("click SendItemsPanel.SendButton_Clicked");

                Assert.Contains(GS.StandInSent, s => s.Name == "event_SendItemGuildTreasury" && s.Json.Contains("\"playerId\":\"player-0003\"")
                    && s.Json.Contains("\"itemId\":\"MATERIAL_ORC_BONE_BAG\"") && s.Json.Contains("\"count\":1"));
                // The treasury panel comes back with one bag fewer, 4 - 1 = 3, while the player's
                // own two bags are untouched.
                Assert.Same(MainMenuManager.instance.GuildTreasuryPanel, ImmortalUIManager.instance.ActivePanel);
                Assert.Contains("ItemsList_GO/ItemEntry_Prefab(Clone)/Amount_Text: 3x", session.Show());
                Assert.Equal(2, InventoryTests.Owned(ITEM_ID.MATERIAL_ORC_BONE_BAG));
            }
        }

        [Fact]
        public void AnItemSentToAMemberLeavesTheInventory()
        {
            using (new TestServer("server-guild"))
            {
                Session session = OpenSendWindow();
                // The first member is player-0002. The request also names the sender, player-0001.
                session.Execute("click GuildmemberEntryUI.Button_Clicked");
                session.Execute("click SendItemsPanel.SendButton_Clicked");

                Assert.Contains(GS.StandInSent, s => s.Name == "event_SendItems" && s.Json.Contains("\"playerId\":\"player-0002\"")
                    && s.Json.Contains("\"itemId\":\"MATERIAL_ORC_BONE_BAG\"") && s.Json.Contains("\"count\":1") && s.Json.Contains("\"whoId\":\"player-0001\""));
                // One of the two bags leaves, 2 - 1 = 1, and the inventory window is active again.
                Assert.Equal(1, InventoryTests.Owned(ITEM_ID.MATERIAL_ORC_BONE_BAG));
                Assert.Same(MainMenuManager.instance.InventoryWindow, ImmortalUIManager.instance.ActivePanel);
                Assert.Contains("ItemEntryIU_Prefab(Clone)/Amount_Text: 1x", session.Show());
            }
        }

        [Fact]
        public void NoMoreThanThePlayerHoldsIsQueued()
        {
            using (TestServer server = new TestServer("server-guild"))
            {
                server.Answer("event_SendItems", "{\"scriptData\": {\"result_Data\": 2}}");
                Session session = OpenSendWindow();
                // The first click queues a bag for one member and the second a bag for another.
                // The third would be a third bag, beyond the two held, so it is not queued, and
                // the count left to send reads 0.
                session.Execute("click GuildmemberEntryUI.Button_Clicked");
                session.Execute("click GuildmemberEntryUI#2.Button_Clicked");
                session.Execute("click GuildmemberEntryUI#2.Button_Clicked");
                Assert.Contains("ItemToSendPrefab(Clone)/Reward_Amount_Text: 0", session.Show());
                session.Execute("click SendItemsPanel.SendButton_Clicked");

                // Both recipients go in one request, one bag each, and the inventory ends at 0.
                string sent = GS.StandInSent.Single(s => s.Name == "event_SendItems").Json;
                Assert.Contains("\"playerId\":\"player-0002\",\"itemId\":\"MATERIAL_ORC_BONE_BAG\",\"type\":\"ITEM\",\"count\":1", sent);
                Assert.Contains("\"playerId\":\"player-0003\",\"itemId\":\"MATERIAL_ORC_BONE_BAG\",\"type\":\"ITEM\",\"count\":1", sent);
                Assert.Equal(0, InventoryTests.Owned(ITEM_ID.MATERIAL_ORC_BONE_BAG));
            }
        }

        [Fact]
        public void TheSendWindowShowsOnlyTheItemBeingSent()
        {
            using (new TestServer("server-guild"))
            {
                Session session = OpenSendWindow();
                // Going back and opening the send window again must not keep the earlier item, so
                // only one item-to-send name line is drawn.
                session.Execute("click SendItemsPanel.BackButton_Clicked");
                session.Execute("click ItemEntryUI.ButtonClicked");
                session.Execute("click ItemDescriptionUI.SendButon_Clicked");

                Assert.Single(session.Show().Split('\n'), l => l.Contains("ItemToSendPrefab(Clone)/Name_Text"));
            }
        }
    }
}
