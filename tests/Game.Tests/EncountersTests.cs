/*
 * Walks the quests panel's encounters and the leaderboards behind them, asserting on the screen
 * text from Session.Show, the requests in GS.StandInSent and the game's singletons. Every test
 * begins with ToEncounters. The tests differ mainly in the TestServer they run under: either a
 * named world (server-guild, server-returning), or the default world with single answers rewritten
 * through Answer, Read and BattleTests.Definitions. Sent, imported statically from TestServer,
 * counts the requests of one name. That lets a test prove a request was made a set number of
 * times, or not at all.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using GameSparks.Core;
using Host;
using Xunit;

using static Game.Tests.TestServer;

namespace Game.Tests
{
    /// <summary>
    /// Jobs "encounters" and "leaderboards", from the quests panel's encounters: a new player finds, fights and
    /// claims a world boss; the guildmaster of Ravens (server-guild) rallies the guild to a boss and drops a failed
    /// one; both players see the event's leaderboards and their rewards.
    /// </summary>
    [Collection("game")]
    public class EncountersTests
    {
        /// <summary>
        /// Opening the encounters panel is what sends the requests for the player's encounters and
        /// for a new boss, as the first test's counts show.
        /// </summary>
        static Session ToEncounters()
        {
            Session session = Session.Start();
            session.Execute("click QuestsMenuManager.QuestsButton_Clicked");
            session.Execute("click QuestsMenuManager.EncountersButton_Clicked");
            return session;
        }



        [Fact]
        public void AFoundBossIsFoughtAndItsKillRewardsTheConditionsThePlayerMet()
        {
            // Points to a message file in the messages folder that sits beside GS.StandInFolder,
            // under that folder's parent directory.
            string killed = Path.Combine(Path.GetDirectoryName(GS.StandInFolder), "messages", "EncounterDamageInflictedMessage.json");
            Session session = ToEncounters();
            // Opening the panel fetched the player's encounters once and searched once for a new
            // boss, which shows at full health, 400.
            Assert.Equal(1, Sent("event_GetMyEncounters"));
            Assert.Equal(1, Sent("event_CreateEncounter"));
            Assert.Contains("EncountersList_GO/EncounterEntry_Prefab(Clone)/EnemyHealth_Text: 400", session.Show());
            // The search object still exists because the list is not full; in the full-list test
            // it is gone.
            Assert.True(QuestsMenuManager.instance.EncountersPanel.Search_GO != null);

            session.Execute("click EncounterBaseInfoUI.ButtonClicked");
            session.Execute("click EncounterFightPanel.AttackButtonClicked");
            // The encounter id and battle type must sit next to each other, in this order, in the
            // request body for the substring to match.
            Assert.Contains(GS.StandInSent, s => s.Name == "event_JoinEncounter" && s.Json.Contains("\"encounterId\":\"enc-0001\",\"battleType\":\"NORMAL\""));
            // A normal attack costs one of the three event keys: 3 - 1 = 2. The refused-join test
            // shows the starting three.
            Assert.Equal(2, StoreTests.Balance(LegendaryGlobals.VC_TYPE.EVENT_WORLD_KEYS));
            Assert.Equal(SceneTransportData.BATTLE_ORIGIN.BOSS, BattleManager.instance.BattleOrigin);
            // Taps until the player has dealt some damage, at most 10 times. The total is kept so
            // it can be compared with what is later submitted.
            for (int taps = 0; taps < 10 && GameInfoManager.instance.SceneTransportData.DamageDoneToEnemyByPlayer == 0; taps++)
                BattleTests.TapHeroToken(session);
            int damage = GameInfoManager.instance.SceneTransportData.DamageDoneToEnemyByPlayer;
            Assert.True(damage > 0);
            // No damage is submitted while the boss's clock is still running.
            Assert.Equal(0, Sent("event_EncounterSubmitDamage"));

            // The boss's clock runs out.
            session.Execute("wait 60");
            // Once the clock runs out, exactly the damage recorded above is submitted together
            // with the encounter id.
            Assert.Contains(GS.StandInSent, s => s.Name == "event_EncounterSubmitDamage" && s.Json.Contains("\"damage\":" + damage + ",\"encounterId\":\"enc-0001\""));
            session.Execute("click BattleSummaryPanel.Close");
            session.Execute("click QuestsMenuManager.QuestsButton_Clicked");
            session.Execute("click QuestsMenuManager.EncountersButton_Clicked");
            session.Execute("click EncounterBaseInfoUI.ButtonClicked");
            // Back on the encounter, one of ten member places is taken, by the player.
            Assert.Contains("EncounterInfoPrefab(Clone)/Members_Text: 1/10", session.Show());

            // The server tells every member of the hits on the boss: Bo's finished it.
            session.Execute("message " + killed);
            string rewards = session.Show();
            // Playing the message switches the active panel to the rewards panel without any
            // click.
            Assert.Same(QuestsMenuManager.instance.EncounterRewardsPanel, ImmortalUIManager.instance.ActivePanel);
            // Removing carriage returns lets the expected lines, joined with \n, match consecutive
            // screen lines whatever line endings Show produces. The player's 250 damage against
            // the boss's 400 health is 62.5%, shown as 62%.
            Assert.Contains("DamageDoneInfo_Prefab(Clone)/PlayerName_Text: Guest\n"
                + "MainMenu/EncounterRewardsPanel/Canvas_GO/DamageDoneInfoList_GO/DamageDoneInfo_Prefab(Clone)/DamageDone_Text: 250 (62%)", rewards.Replace("\r", ""));
            // The #2 rank text comes right before the finisher's name line, so the finisher ranks
            // second and the player first by damage.
            Assert.Contains("DamageDoneInfo_Prefab(Clone)/PlayerRank_Text: #2\n"
                + "MainMenu/EncounterRewardsPanel/Canvas_GO/DamageDoneInfoList_GO/DamageDoneInfo_Prefab(Clone)/PlayerName_Text: Bo", rewards.Replace("\r", ""));

            // Founder, participant and MVP, not the finisher: gold scaled by the boss's level, keys as they are.
            session.Execute("click EncounterRewardsPanel.ClaimButton_Clicked");
            // Claiming sends the encounter id and pays out: gold reaches 2700, keys go from 2 back
            // up to 3, gems read 120 and no event coins are paid. The claimed encounter then
            // leaves the game's list, which ends empty.
            Assert.Contains(GS.StandInSent, s => s.Name == "event_ClaimEncounterReward" && s.Json.Contains("\"enc-0001\""));
            Assert.Equal(2700, StoreTests.Balance(LegendaryGlobals.VC_TYPE.GOLD));
            Assert.Equal(120, StoreTests.Balance(LegendaryGlobals.VC_TYPE.GEMS));
            Assert.Equal(3, StoreTests.Balance(LegendaryGlobals.VC_TYPE.EVENT_WORLD_KEYS));
            Assert.Equal(0, StoreTests.Balance(LegendaryGlobals.VC_TYPE.EVENT_COINS));
            Assert.Empty(GameInfoManager.instance.EncountersInfo);
        }

        [Fact]
        public void AStrongAttackHitsTheBossFivefoldAndTheEventsSlayersTwiceMore()
        {
            using (TestServer server = new TestServer())
            {
                // The red dragon is a slayer of this event's (20) world bosses.
                server.Answer("event_GetGameDefinitions", BattleTests.Definitions(server, d => d["cards_data"][0]["event"] = 20));
                Session session = ToEncounters();
                session.Execute("click EncounterBaseInfoUI.ButtonClicked");
                session.Execute("click EncounterFightPanel.AttackStrongerButtonClicked");
                // A strong attack uses all three event keys: 3 - 3 = 0.
                Assert.Contains(GS.StandInSent, s => s.Name == "event_JoinEncounter" && s.Json.Contains("\"battleType\":\"STRONG\""));
                Assert.Equal(0, StoreTests.Balance(LegendaryGlobals.VC_TYPE.EVENT_WORLD_KEYS));

                EnemiesUISection enemies = BattleManager.instance.EnemyUISection;
                // The boss is the only card on the enemy side; Single fails the test if there is
                // any other.
                EnemyBattleCardUI boss = enemies.GetEnemyUI(enemies.Enemies.CardsList.Single());
                // Each hero hits through DealDamageToEnemy with a base of 4, so the totals don't
                // depend on taps or randomness in the battle.
                foreach (LegendaryGlobals.CARD_ID hero in new[] { LegendaryGlobals.CARD_ID.GREEN_GIANT, LegendaryGlobals.CARD_ID.RED_DRAGON })
                    BattleManager.instance.DealDamageToEnemy(4, BattleManager.instance.GetPlayerHeroUI(
                        GameInfoManager.instance.SceneTransportData.ChoosenDeck.DeckCards.CardsList.First(c => c.CardId == hero)), boss);

                // 4 x 5 from the giant; 4 x 5 x 2 (slayer) x 2 (red beats the green goblin) from the dragon.
                Assert.Equal(300, (int)boss.BattleBehaviour.CurrentHealth);
                // Together 20 + 80 = 100 damage is credited to the player, which takes the boss
                // from 400 to 300 health.
                Assert.Equal(100, (int)GameInfoManager.instance.SceneTransportData.DamageDoneToEnemyByPlayer);
                // The dragon's 80-point hit is shown with its x2 factor against the vulnerable
                // boss.
                Assert.Contains("Vulnerable_GO/Vulnerable_Damage_Text: 80(x2)", session.Show());
            }
        }

        [Fact]
        public void AJoinTheServerRefusesLeavesTheFightPanelUsableAndTheKeysKept()
        {
            // The join answer carries an error, so the game receives a refusal.
            using (new TestServer().Answer("event_JoinEncounter", "{\"error\": {\"encounterId\": \"FULL\"}}"))
            {
                Session session = ToEncounters();
                session.Execute("click EncounterBaseInfoUI.ButtonClicked");
                session.Execute("click EncounterFightPanel.AttackButtonClicked");

                // Exactly one join is sent, with no retry. Afterwards the loading overlay is off,
                // the fight panel stays active, and all three keys are kept.
                Assert.Equal(1, Sent("event_JoinEncounter"));
                Assert.False(ImmortalUIManager.instance.LoadingScreen.Loading_GO.activeInHierarchy);
                Assert.Same(QuestsMenuManager.instance.EncounterFightPanel, ImmortalUIManager.instance.ActivePanel);
                Assert.Equal(3, StoreTests.Balance(LegendaryGlobals.VC_TYPE.EVENT_WORLD_KEYS));
            }
        }

        [Fact]
        public void BetweenEventsThePanelWaitsForTheNextOneAndLooksForNoBoss()
        {
            using (TestServer server = new TestServer())
            {
                // A day after the event's end.
                server.Answer("event_GetServerTime", "{\"scriptData\": {\"results_Data\": 1717632000000}}");
                ToEncounters();

                EncountersPanel panel = QuestsMenuManager.instance.EncountersPanel;
                // With the server time past the event, the state is EVENT_IS_OVER. The panel shows
                // the wait banner instead of the promo banner and makes neither encounter request.
                Assert.Equal(EventInfo.EVENT_STATE.EVENT_IS_OVER, GameInfoManager.instance.EventInfo.EventState);
                Assert.True(panel.WaitForNextEvent_GO.activeInHierarchy);
                Assert.False(panel.PromoBanner_GO.activeInHierarchy);
                Assert.Equal(0, Sent("event_GetMyEncounters") + Sent("event_CreateEncounter"));
            }
        }

        [Fact]
        public void AFullListOfEncountersLooksForNoMoreBosses()
        {
            using (TestServer server = new TestServer())
            {
                // Takes the first encounter in the stored create answer as a template.
                JsonNode found = JsonNode.Parse(server.Read("event_CreateEncounter"))["scriptData"]["resultsData"][0];
                JsonArray mine = new JsonArray();
                for (int i = 0; i < 5; i++)
                {
                    // DeepClone is needed because a JSON node can belong to only one parent, so
                    // adding the same node five times would throw. The ids enc-0 to enc-4 keep the
                    // five entries apart.
                    JsonNode encounter = found.DeepClone();
                    encounter["_id"]["$oid"] = "enc-" + i;
                    mine.Add(encounter);
                }
                // The player's encounters answer is built from these five, under results_Data.
                server.Answer("event_GetMyEncounters", new JsonObject { ["scriptData"] = new JsonObject { ["results_Data"] = mine } }.ToJsonString());
                Session session = ToEncounters();
                // Gives the panel time in which a search would have been made, so the zero create
                // count below is meaningful.
                session.Execute("wait 20");

                // Five encounters fill the list: IsEncountersFull holds, no search is made, five
                // entries are drawn and the search object has been destroyed.
                Assert.True(GameInfoManager.instance.IsEncountersFull());
                Assert.Equal(0, Sent("event_CreateEncounter"));
                Assert.Equal(5, session.Show().Split('\n').Count(l => l.Contains("EncounterEntry_Prefab(Clone)/EnemyName_Text")));
                Assert.True(QuestsMenuManager.instance.EncountersPanel.Search_GO == null);
            }
        }

        [Fact]
        public void RallyingCallsTheGuildmatesToABossForACharge()
        {
            using (new TestServer("server-guild"))
            {
                Session session = ToEncounters();
                session.Execute("click EncounterBaseInfoUI.ButtonClicked");
                // Before any rally, the hint asks the player to rally allies.
                Assert.Contains("EncounterFightPanel/Canvas_GO/RallyHint_Text: RallyAlliesHint", session.Show());

                session.Execute("click EncounterFightPanel.RallyButtonClicked");
                string screen = session.Show();
                // isGuildRally is sent as the string True, immediately followed by the encounter
                // id.
                Assert.Contains(GS.StandInSent, s => s.Name == "event_RallyAllies" && s.Json.Contains("\"isGuildRally\":\"True\",\"encounterId\":\"enc-0002\""));
                Assert.Contains("allies has been rallied : <color=\"green\">Bo, Cid, </color>", screen);
                Assert.Contains("EncounterFightPanel/Canvas_GO/RallyHint_Text: RallyAllAlliesRalliedAlready", screen);
                Assert.Contains("EncounterFightPanel/Canvas_GO/RallyButton_Text: 1", screen);
                // After the rally, the encounter's rallies list the two guildmates ahead of the
                // player's own id, player-0001.
                Assert.Equal(new[] { "player-0002", "player-0003", "player-0001" }, QuestsMenuManager.instance.EncounterFightPanel.Encounter.Rallies);

                session.Execute("click EncounterFightPanel.CurseButtonClicked");
                // Casting a curse sends the same encounter's id.
                Assert.Contains(GS.StandInSent, s => s.Name == "event_EncounterCastCurse" && s.Json.Contains("\"enc-0002\""));
            }
        }

        [Fact]
        public void AnExpiredBossThePlayerNeverJoinedIsRemoved()
        {
            using (new TestServer("server-guild"))
            {
                Session session = ToEncounters();
                // The second entry is the expired boss: it is marked as failed and offers no
                // reward to claim.
                EncounterBaseInfoUI failed = QuestsMenuManager.instance.EncountersPanel.EncounterUIList[1];
                Assert.True(failed.EnemyFailed_GO.activeInHierarchy);
                Assert.False(failed.ClaimReward_GO.activeInHierarchy);

                // The #2 suffix picks the second EncounterBaseInfoUI, the same entry as index 1
                // above.
                session.Execute("click EncounterBaseInfoUI#2.RemoveFailedEncounterClicked");
                Assert.Contains(GS.StandInSent, s => s.Name == "event_RemoveFailedEncounter" && s.Json.Contains("\"enc-0003\""));
                // Only enc-0002 remains, and the removed boss's card name is gone from the screen.
                Assert.Equal("enc-0002", (string)GameInfoManager.instance.EncountersInfo.Single().Id);
                Assert.DoesNotContain("CardName/SKELETON", session.Show());
            }
        }

        [Fact]
        public void PlayerLeaderboardsShowTheRanksWithTheirRewardsAndOpenAPlayersProfile()
        {
            // In the returning player's world, where Bo's guild is known.
            using (new TestServer("server-returning"))
            {
                Session session = ToEncounters();
                string encounters = session.Show();
                // The encounters panel shows the player's solo position out of 100, plus the last
                // event's top player, top guild and title.
                Assert.Contains("EncountersPanel/Canvas_GO/LeaderboardSoloPosition_Text: 3/100", encounters);
                Assert.Contains("TopEntriesLastEventHighlightUI/TopPlayer_1: Dax", encounters);
                Assert.Contains("TopEntriesLastEventHighlightUI/TopGuild_1: Ravens", encounters);
                Assert.Contains("TopEntriesLastEventHighlightUI/Title_text: PromoName/19 Term/Results", encounters);

                session.Execute("click EncountersPanel.PlayerLeaderboards_Clicked");
                string division = session.Show().Replace("\r", "");
                // Opening the player leaderboards requests the player's division of the wooden
                // league for event 20.
                Assert.Contains(GS.StandInSent, s => s.Name == "LeaderboardDataRequest" && s.Json.Contains("WOODEN_LEAGUE_LEADERBOARDS.DIVISION.1.EVENT_NUMBER.20"));
                // Each reward band is drawn as a cell directly above the first row it covers,
                // which is why the band and a player's name appear on consecutive lines.
                Assert.Contains("Container/RankRewardCellPrefab(Clone)/Rank_Text: #2-#10\n"
                    + "MainMenu/LeaderboardsPlayerPanel/Canvas_GO/Scroller/myScroller/Container/PlayerNameCellPrefab(Clone)/PlayerName_Text: Ayla", division);
                Assert.Contains("Container/PlayerNameCellPrefab(Clone)/PlayerName_Text: Guest", division);

                // Showing all players adds the #11+ band and the rows it covers.
                session.Execute("click LeaderboardsPlayersPanel.ShowAllPlayersClicked");
                Assert.Contains("Container/RankRewardCellPrefab(Clone)/Rank_Text: #11+\n"
                    + "MainMenu/LeaderboardsPlayerPanel/Canvas_GO/Scroller/myScroller/Container/PlayerNameCellPrefab(Clone)/PlayerName_Text: Bo", session.Show().Replace("\r", ""));

                // Tapping a band opens the global rewards panel for #11+, which lists event coins
                // with 0 owned.
                session.Execute("click LeaderboardPlayers_RankReward_CellView.ButtonClicked");
                string rewards = session.Show().Replace("\r", "");
                Assert.Contains("LeaderboardsRewardPanel/Canvas_GO/Title_Text: Term/Global Term/Rewards", rewards);
                Assert.Contains("RankTitle/Rank_Text: #11+\n"
                    + "MainMenu/LeaderboardsRewardPanel/Canvas_GO/Scroller/myScroller/Container/LeaderboardRewardsPlayerRewards(Clone)/RewardsList/RewardsList_GO/RewardPrefab(Clone)/Owned_Amount_Text: 0\n"
                    + "MainMenu/LeaderboardsRewardPanel/Canvas_GO/Scroller/myScroller/Container/LeaderboardRewardsPlayerRewards(Clone)/RewardsList/RewardsList_GO/RewardPrefab(Clone)/Name_Text: Items/EVENT_COINS", rewards);

                session.Execute("click LeaderboardsRewardPanel.BackButton_Clicked");
                // Opening a row's profile asks for that player's info by user id. Last picks the
                // most recent such request.
                session.Execute("click LeaderboardsPlayersPlayerNameCellView.ButtonClicked");
                Assert.Contains("\"userId\":\"player-0002\"", GS.StandInSent.Last(s => s.Name == "event_GetPlayerInfo").Json);
                Assert.Contains("PlayerProfilePanel/Canvas_GO/PlayeName_Text: Bo", session.Show());
            }
        }

        [Fact]
        public void BeforeTheNextEventThePlayersLeaderboardOpensWithoutWaitingForARequest()
        {
            using (TestServer server = new TestServer())
            {
                // The next event has started, so the game waits for it.
                server.Answer("event_GetServerTime", "{\"scriptData\": {\"results_Data\": 1718200000000}}");
                Session session = ToEncounters();
                session.Execute("click EncountersPanel.PlayerLeaderboards_Clicked");

                // While the game waits for the next event, the panel opens without any leaderboard
                // request, and the screen fader is left off so the panel can be used.
                Assert.Equal(EventInfo.EVENT_STATE.WAITING_FOR_EVENT_TO_START, GameInfoManager.instance.EventInfo.EventState);
                Assert.Equal(0, Sent("LeaderboardDataRequest"));
                Assert.Same(QuestsMenuManager.instance.LeaderboardsPlayerPanel, ImmortalUIManager.instance.ActivePanel);
                Assert.False(ImmortalUIManager.instance.ScreenFader.FadeBlanket.enabled);
            }
        }

        [Fact]
        public void AFullDivisionMarksOnlyItsDemotedPlayersAndAProfileTheServerRefusesFreesTheScreen()
        {
            // One key serves for both reading the stored answer and replacing it. It is the
            // request name followed by the leaderboard code.
            const string division = "LeaderboardDataRequest.WOODEN_LEAGUE_LEADERBOARDS.DIVISION.1.EVENT_NUMBER.20";
            using (TestServer server = new TestServer())
            {
                // A bronze division of three, its last one demoted.
                server.Answer(division, server.Read(division).Replace("\"WOODEN\"", "\"BRONZE\""))
                    .Answer("event_GetGameDefinitions", BattleTests.Definitions(server, d =>
                    {
                        // A bronze division of 3 that demotes its bottom 1 means that, of the
                        // three rows, only the last one, the player's, shows the rank-down mark.
                        d["serverDefinitions_data"][0]["divisionSize_BRONZE"] = 3;
                        d["serverDefinitions_data"][0]["numberOfBottomPlayersDemotion_BRONZE"] = 1;
                    }));
                Session session = ToEncounters();
                session.Execute("click EncountersPanel.PlayerLeaderboards_Clicked");

                LeaderboardsPlayersPlayerNameCellView[] rows = QuestsMenuManager.instance.LeaderboardsPlayerPanel.GetComponentsInChildren<LeaderboardsPlayersPlayerNameCellView>();
                Assert.Equal(3, rows.Length);
                Assert.Equal(new[] { "Guest" }, rows.Where(r => r.RankDown_GO.activeInHierarchy).Select(r => r.Info.Name));

                // The profile request now fails. Afterwards the loading overlay must be off and
                // the leaderboard panel must still be active.
                server.Answer("event_GetPlayerInfo", "{\"error\": {\"userId\": \"UNKNOWN\"}}");
                session.Execute("click LeaderboardsPlayersPlayerNameCellView.ButtonClicked");
                Assert.False(ImmortalUIManager.instance.LoadingScreen.Loading_GO.activeInHierarchy);
                Assert.Same(QuestsMenuManager.instance.LeaderboardsPlayerPanel, ImmortalUIManager.instance.ActivePanel);
            }
        }

        [Fact]
        public void GuildLeaderboardsShowTheGuildsTheirBandsRewardsAndTheGuildsOwnPlayers()
        {
            using (new TestServer("server-guild"))
            {
                Session session = ToEncounters();
                // The guild's position, 1 of 3, comes from a single request that carries the guild
                // id.
                Assert.Contains("EncountersPanel/Canvas_GO/LeaderboardGuildPosition_Text: 1/3", session.Show());
                Assert.Contains("\"guildId\":\"Ravens\"", GS.StandInSent.Single(s => s.Name == "event_GetGuildPositionInLeaderboards").Json);

                // The guild list puts a band title, here #2+, directly above the first guild it
                // covers.
                session.Execute("click EncountersPanel.GuildLeaderboards_Clicked");
                Assert.Contains("LeaderboardsRewardTitleEntry_Prefab(Clone)/Rank_Text: #2+\n"
                    + "MainMenu/LeaderboardsGuildsPanel/Canvas_GO/LeaderboardsList_GO/LeaderboardsGuildsEntry_Prefab(Clone)/GuildName_Text: Ravens", session.Show().Replace("\r", ""));

                // Tapping a band's reward entry shows the rewards, including 5 for the guild
                // treasury.
                session.Execute("click LeaderboardPlayerRewardEntryUI.ButtonClicked");
                Assert.Contains("LeaderboardRewardsGuildTreasuryRewards(Clone)/RewardsList/RewardsList_GO/RewardPrefab(Clone)/Reward_Amount_Text: 5", session.Show());

                session.Execute("click LeaderboardsRewardPanel.BackButton_Clicked");
                // The trailing true is passed to the click handler as an argument. The guild's
                // solo list then shows a member row with the value 900.
                session.Execute("click LeaderboardsGuildsPanel.GuildSoloLeaderboards_Clicked true");
                Assert.Contains("LeaderboardsPlayersSoloEntry_Prefab(Clone)/PlayerName_Text: Bo\n"
                    + "MainMenu/LeaderboardsGuildsPanel/Canvas_GO/LeaderboardsList_GO/LeaderboardsPlayersSoloEntry_Prefab(Clone)/Value_Text: 900", session.Show().Replace("\r", ""));
            }
        }
    }
}
