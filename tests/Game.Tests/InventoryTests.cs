/*
 * Exercises the inventory, crafting and inbox flows, mostly against a TestServer on its default
 * scenario. Some tests replace answers such as event_GetItems or event_GetInbox to set item counts
 * or mail. OpenInventory reaches the inventory through the inbox list. Owned reads
 * GameInfoManager.PlayerItems, and being internal it is visible to the rest of the test assembly.
 * Checks mirror the guild tests: GS.StandInSent entries by Name and Json substrings, Show lines,
 * and fields on the manager singletons. The shared game collection keeps these tests from running
 * in parallel with the guild tests.
 */
using System.Linq;
using GameSparks.Core;
using Host;
using LegendaryGlobals;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs "inventory", "craft an item" and "inbox", through the host's scenes and player loop.</summary>
    [Collection("game")]
    public class InventoryTests
    {
        /// <summary>
        /// The inventory has no button of its own here. Its button is a row in the inbox list, the
        /// last one in TheInboxListsRateMeAndDailyRewardsFirst.
        /// </summary>
        static Session OpenInventory()
        {
            Session session = Session.Start();
            session.Execute("click ImmortalUIManager.InboxButton_Clicked");
            session.Execute("click InventoryButton.ButtonClicked");
            return session;
        }

        internal static int Owned(ITEM_ID item)
        {
            // Reads the Count of the item's entry in the player's item store.
            return GameInfoManager.instance.PlayerItems.GetItem(item).Count;
        }

        [Fact]
        public void ClaimingABagGivesItsContentAndLowersItsCount()
        {
            using (new TestServer())
            {
                Session session = OpenInventory();
                session.Execute("click ItemEntryUI.ButtonClicked");
                session.Execute("click ItemDescriptionUI.ClaimButton_Clicked");
                // The advanced prompt's first button confirms the claim. The request consumes one
                // bag.
                session.Execute("click PromptWindowAdvanced.FirstButtonClicked");

                Assert.Contains(GS.StandInSent, s => s.Name == "event_ConsumeItem" && s.Json.Contains("\"MATERIAL_ORC_BONE_BAG\"") && s.Json.Contains("\"count\":1"));
                // The bag count drops to one and the shard count becomes 8. The reward popup lists
                // the shard, and the item list shows the new amount.
                Assert.Equal(1, Owned(ITEM_ID.MATERIAL_ORC_BONE_BAG));
                Assert.Equal(8, Owned(ITEM_ID.MATERIAL_ORC_BONE_SHARD));
                string screen = session.Show();
                Assert.Contains("TreasureRewardsUIPrefab(Clone)/RewardsList_GO/RewardPrefab(Clone)/Name_Text: Items/MATERIAL_ORC_BONE_SHARD", screen);
                Assert.Contains("ItemEntryIU_Prefab(Clone)/Amount_Text: 8x", screen);
            }
        }

        [Fact]
        public void CraftingTakesTheMaterialsAndGoldAndAddsTheItem()
        {
            // Sets the starting stock to 1 bone and 6 shards before the inventory loads.
            using (new TestServer().Answer("event_GetItems", "{\"scriptData\": {\"results_data\": [{\"items\": [{\"itemId\": \"MATERIAL_ORC_BONE\", \"count\": 1}, {\"itemId\": \"MATERIAL_ORC_BONE_SHARD\", \"count\": 6}]}]}}"))
            {
                Session session = OpenInventory();
                session.Execute("click ItemEntryUI.ButtonClicked");
                // The reward entry in the item description opens the craft window for that item.
                session.Execute("click GenericRewardUI.Clicked");
                Assert.True(MainMenuManager.instance.CraftWindow.CraftButton.interactable);
                session.Execute("click CraftPanel.CraftButtonClicked");

                Assert.Contains(GS.StandInSent, s => s.Name == "event_CraftItem" && s.Json.Contains("\"MATERIAL_ORC_BONE\""));
                // The counts are traced from 1 bone and 6 shards: the craft adds one bone (1 + 1 =
                // 2) and uses five shards (6 - 5 = 1). Gold is shown with a thousands separator.
                Assert.Equal(2, Owned(ITEM_ID.MATERIAL_ORC_BONE));
                Assert.Equal(1, Owned(ITEM_ID.MATERIAL_ORC_BONE_SHARD));
                Assert.Contains("ImmortalUI/Gold_Label/Amount_Text: 2,400", session.Show());
            }
        }

        [Fact]
        public void TooFewMaterialsLeaveTheCraftButtonOff()
        {
            using (new TestServer())
            {
                Session session = OpenInventory();
                // The third item row, whose recipe needs more of a material than the 3 owned.
                session.Execute("click ItemEntryUI#3.ButtonClicked");
                session.Execute("click GenericRewardUI.Clicked");

                Assert.Contains("CraftWindow/Canvas_GO/CraftMatsList_GO/CraftItemsRequirements_Prefab(Clone)/Owned_Amount_Text: 3", session.Show());
                Assert.False(MainMenuManager.instance.CraftWindow.CraftButton.interactable);
            }
        }

        [Fact]
        public void ClaimingAGiftGivesItsItemsAndRemovingAMessageDropsIt()
        {
            using (new TestServer())
            {
                Session session = Session.Start();
                // The default inbox starts with one unread item on the badge.
                Assert.Contains("ImmortalUI/InboxMessageCountLabel/Count_Text: 1", session.Show());
                session.Execute("click ImmortalUIManager.InboxButton_Clicked");
                session.Execute("click InboxEntryUI.OpenButtonClicked");
                Assert.Contains("InboxDescription_Prefab(Clone)/Title_Text: Welcome gift", session.Show());
                session.Execute("click InboxDescriptionUI.ClaimButton_Clicked");
                session.Execute("click InboxMessageEntryUI.OpenButtonClicked");
                // In the message prompt, the third button removes the message.
                session.Execute("click PromptWindowAdvanced.ThirdButtonClicked");

                Assert.Contains(GS.StandInSent, s => s.Name == "event_ConsumeInboxItem" && s.Json.Contains("\"inbox-0001\""));
                Assert.Contains(GS.StandInSent, s => s.Name == "event_RemoveInboxMessage" && s.Json.Contains("\"message-0001\""));
                Assert.Empty(GameInfoManager.instance.PlayerInbox.InboxItems);
                Assert.Empty(GameInfoManager.instance.PlayerInbox.MessagesItems);
                string screen = session.Show();
                Assert.Contains("ImmortalUI/Gems_Label/Amount_Text: 150", screen);
                // With both lists empty, no inbox row and no count label of any kind remain on
                // screen.
                Assert.DoesNotContain("InboxList_GO/Inbox", screen);
                Assert.DoesNotContain("Count_Text", screen);
            }
        }

        [Fact]
        public void AnAcceptedApplicationIsRemovedAndTheApplicantWelcomed()
        {
            // Shared scriptData for the guild owner in the team answer below; it is kept in one
            // place as a string constant.
            const string member = "\"scriptData\": {\"LastLoginDate\": 1717243200000, \"PlayerPortraitId\": \"PORTRAIT_COMMON_1\", \"HeroClass\": \"NONE\"}";
            using (TestServer server = new TestServer())
            {
                // Makes the local player, player-0001, owner of a memberless guild G1 with an
                // empty chat. The inbox holds one application, and the accept and send events are
                // answered with empty objects.
                server.Answer("AccountDetailsRequest", server.Read("AccountDetailsRequest").Replace("\"Guild\": \"\"", "\"Guild\": \"G1\""))
                    .Answer("GetTeamRequest", "{\"teams\": [{\"teamId\": \"G1\", \"owner\": {\"id\": \"player-0001\", \"displayName\": \"Guest\", \"online\": true, " + member + "}, \"members\": []}], "
                        + "\"scriptData\": {\"results_Data\": {\"recruitmentType\": \"OPEN\", \"description\": \"\", \"nationality\": \"CZ\", \"promotions\": []}}}")
                    .Answer("ListTeamChatRequest", "{\"messages\": []}")
                    .Answer("event_GetInbox", "{\"scriptData\": {\"results_data_messages\": [{\"_id\": {\"$oid\": \"apply-1\"}, \"messageId\": \"GUILD_APPLY_TO_JOIN\", "
                        + "\"who\": \"Bo\", \"whoId\": \"player-0002\", \"when\": 1717210000000, \"message\": \"Let me in\"}]}}")
                    .Answer("event_ApplyToJoinAccepted", "{}")
                    .Answer("event_SendInboxMessage", "{}");
                Session session = Session.Start();
                session.Execute("click ImmortalUIManager.InboxButton_Clicked");
                session.Execute("click InboxMessageEntryUI.OpenButtonClicked");
                // The second prompt button, named SencondButtonClicked, accepts the application.
                session.Execute("click PromptWindowAdvanced.SencondButtonClicked");

                // Accepting sends three requests: the accept and the removal both carry the
                // message's oid apply-1, and an acceptance message goes to the applicant naming
                // G1.
                Assert.Contains(GS.StandInSent, s => s.Name == "event_ApplyToJoinAccepted" && s.Json.Contains("\"apply-1\""));
                Assert.Contains(GS.StandInSent, s => s.Name == "event_RemoveInboxMessage" && s.Json.Contains("\"apply-1\""));
                Assert.Contains(GS.StandInSent, s => s.Name == "event_SendInboxMessage" && s.Json.Contains("\"GUILD_APPLY_TO_JOIN_ACCEPTED\"")
                    && s.Json.Contains("\"G1\"") && s.Json.Contains("\"player-0002\""));
                Assert.Empty(GameInfoManager.instance.PlayerInbox.MessagesItems);
            }
        }

        [Fact]
        public void NewMailRaisesTheBadgeAndTheInboxIsFetchedAgain()
        {
            using (TestServer server = new TestServer())
            {
                Session session = Session.Start();
                server.Push(session, "{\"@class\": \".ScriptMessage\", \"extCode\": \"ItemSentMessage\", \"data\": {\"who\": \"Bo\"}}");
                server.Push(session, "{\"@class\": \".ScriptMessage\", \"extCode\": \"InboxMessageSent\", \"data\": {\"who\": \"Bo\", \"messageType\": \"GUILD_INVITATION\"}}");
                // Each push adds one to the badge: the one unread item at start plus two gives 3.
                // Both pushes also mark the inbox dirty.
                Assert.Contains("ImmortalUI/InboxMessageCountLabel/Count_Text: 3", session.Show());
                Assert.True(GameInfoManager.instance.PlayerInbox.IsInboxDirty);

                // Inserts a new item at the start of the inbox array, so the next fetch returns
                // it.
                server.Answer("event_GetInbox", server.Read("event_GetInbox").Replace("\"results_data_inbox\": [", "\"results_data_inbox\": [{\"_id\": {\"$oid\": \"inbox-0002\"}, "
                    + "\"itemId\": \"MATERIAL_ORC_BONE_BAG\", \"count\": 1, \"who\": \"Bo\", \"whoId\": \"player-0002\", \"when\": 1717240000000, \"title\": \"For you\"}, "));
                session.Execute("click ImmortalUIManager.InboxButton_Clicked");

                // A dirty inbox is fetched again when opened: one fetch at start and one now.
                Assert.Equal(2, GS.StandInSent.Count(s => s.Name == "event_GetInbox"));
                string screen = session.Show();
                Assert.Contains("InboxList_GO/InboxEntryIU_Prefab(Clone)/Title_Text: For you", screen);
                Assert.Contains("ImmortalUI/InboxMessageCountLabel/Count_Text: 2", screen);
            }
        }

        [Fact]
        public void TheInboxListsRateMeAndDailyRewardsFirst()
        {
            using (TestServer server = new TestServer())
            {
                // Raises xp from 0 to 50 and adds a daily staged reward with two stages claimed.
                // Together these make the badge count 2.
                server.Answer("event_GetPlayerDataOther", server.Read("event_GetPlayerDataOther").Replace("\"xp\": 0", "\"xp\": 50")
                        .Replace("\"dailyStagedRewards\": []", "\"dailyStagedRewards\": [{\"dailyStageRewardId\": \"SPRING_REWARDS\", \"endDate\": 1717500000000, \"lastDateClaimed\": 0, \"dayStagesClaimed\": 2}]"));
                Session session = Session.Start();
                Assert.Contains("ImmortalUI/InboxMessageCountLabel/Count_Text: 2", session.Show());
                session.Execute("click ImmortalUIManager.InboxButton_Clicked");

                // Enumerating a Transform yields its direct children in sibling order, so this
                // lists the inbox rows top to bottom by prefab name.
                string[] rows = ImmortalUIManager.instance.InboxPanel.InboxList_GO.transform.Cast<UnityEngine.Transform>().Select(t => t.name).ToArray();
                // Rate-me comes first, then daily rewards, messages and items, and the inventory
                // button comes last.
                Assert.Equal(new[] { "InboxRateMeEntryIU_Prefab(Clone)", "DialyStagedReward_Prefab(Clone)", "InboxMessageEntryIU_Prefab(Clone)", "InboxEntryIU_Prefab(Clone)", "InventoryButtonPrefab(Clone)" }, rows);
                Assert.Contains("DialyStagedReward_Prefab(Clone)/Title_Text: DailyStagedRewards/SPRING_REWARDS", session.Show());
            }
        }
    }
}
