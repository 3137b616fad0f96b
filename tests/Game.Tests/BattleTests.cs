/*
 * Plays campaign battles end to end through a scripted Session and checks the game's screen text,
 * its state and the events recorded in GS.StandInSent. A test that needs other data first opens a
 * TestServer and registers edited answers. Definitions and Player produce those answers by parsing
 * a default, editing its scriptData in place and reserialising it. Each test then reaches the
 * fight through ToBattle and drives it with clicks, simulated waits and direct BattleManager
 * calls. Enemy, Hero and Collect give exact access to cards and token collection without relying
 * on the moving rail. The xUnit "game" collection keeps these tests from running in parallel with
 * the others in it, since they share the game's static state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using GameSparks.Core;
using Host;
using UnityEngine;
using Xunit;

using static Game.Tests.TestServer;

namespace Game.Tests
{
    /// <summary>Job "a campaign mission": from the map to the battle, its two ends, and the rules the battle rests on.</summary>
    [Collection("game")]
    public class BattleTests
    {
        /// <summary>From the home panel through the campaign map and the team chooser into the battle of the given row.</summary>
        static Session ToBattle(string missionRow = "CampaignMissionEntryUI")
        {
            // The clicks follow the menus in order: home, quests, campaign map, mission row, then
            // the team chooser's battle button. The tests that pass "CampaignMissionEntryUI#2" go
            // on to finish mission id 1.
            Session session = Session.Start();
            session.Execute("click QuestsMenuManager.QuestsButton_Clicked");
            session.Execute("click QuestsMenuManager.CampaignButton_Clicked");
            session.Execute("click " + missionRow + ".ButtonClicked");
            session.Execute("click TeamChooserPanel.BattleButtonClicked");
            return session;
        }

        /// <summary>A player's tap: waits until a token of one of the heroes' colours is well under the needle, then taps.</summary>
        internal static void TapHeroToken(Session session)
        {
            // Polls at most 200 steps of 0.03 simulated seconds, about 6 seconds in all. If no
            // matching token's collider ever contains the needle's position, the tap still happens
            // after the loop.
            CombatRail rail = BattleManager.instance.CombatRail;
            for (int i = 0; i < 200 && !rail.RailElementsAttackTokensOnly.Any(e => IsHeroColour(e) && e.GetComponent<Collider2D>().bounds.Contains(rail.Needle.transform.position)); i++)
                session.Execute("wait 0.03");
            // One more step after the match, so the token sits well under the needle rather than
            // at the edge of its bounds.
            session.Execute("wait 0.03");
            session.Execute("click Needle.ButtonClicked");
        }

        static bool IsHeroColour(RailElement token)
        {
            // A token matches when its affinity equals that of any card in the chosen deck. Empty
            // slots (CARD_ID.NONE) are skipped, so they cannot match.
            return GameInfoManager.instance.SceneTransportData.ChoosenDeck.DeckCards.CardsList.Any(c => c.CardId != LegendaryGlobals.CARD_ID.NONE && c.CardDefinition.Affinity == token.CoreData.Affinity);
        }

        /// <summary>The default definitions with a change made to them.</summary>
        internal static string Definitions(TestServer server, Action<JsonNode> change)
        {
            // The lambda edits the parsed scriptData node in place. ToJsonString then serialises
            // the whole answer, so everything the lambda leaves alone stays as in the default.
            JsonNode definitions = JsonNode.Parse(server.Read("event_GetGameDefinitions"));
            change(definitions["scriptData"]);
            return definitions.ToJsonString();
        }

        /// <summary>The default player with a change made to the data the game keeps for it.</summary>
        static string Player(TestServer server, Action<JsonNode> change)
        {
            // Same scheme as Definitions, but the edits apply under scriptData.playerDataOther.
            JsonNode player = JsonNode.Parse(server.Read("event_GetPlayerDataOther"));
            change(player["scriptData"]["playerDataOther"]);
            return player.ToJsonString();
        }

        static EnemyBattleCardUI Enemy(string cardId)
        {
            // First throws when no enemy of that id is in the current wave. With two enemies of
            // the same id, the first in CardsList is taken.
            return BattleManager.instance.EnemyUISection.GetEnemyUI(BattleManager.instance.EnemyUISection.Enemies.CardsList.First(c => c.CardId.ToString() == cardId));
        }

        static PlayerBattleCardUI Hero(string cardId)
        {
            // Looks the hero up in the deck the team chooser passed to the battle scene. First
            // throws if the id is not in that deck.
            return BattleManager.instance.GetPlayerHeroUI(GameInfoManager.instance.SceneTransportData.ChoosenDeck.DeckCards.CardsList.First(c => c.CardId.ToString() == cardId));
        }

        static void Collect(LegendaryGlobals.RAIL_ELEMENT_TYPE token, int times)
        {
            // Calls the collection handler directly with that token type's data, once per time.
            // The count is then exact and does not depend on the needle or the rail's timing.
            for (int i = 0; i < times; i++)
                BattleManager.instance.OnRailElementCollected(BattleManager.instance.GetRailElementDataByType(token));
        }


        [Fact]
        public void TappingTheHeroesTokensWinsTheFirstMissionWithStarsAndRewards()
        {
            Session session = ToBattle();
            // The first row starts campaign 1, mission 0.
            Assert.Contains(GS.StandInSent, s => s.Name == "event_StartMission" && s.Json.Contains("\"campaignId\":1") && s.Json.Contains("\"missionId\":0"));
            // Starting costs one energy: 30 before (the refused start below keeps 30), 29 after.
            Assert.Equal(29, GameInfoManager.instance.PlayerCurrecy.GetVCBalance(LegendaryGlobals.VC_TYPE.ENERGY));
            Assert.Contains("BattleStatsUISection/Wave_Text: 1/1", session.Show());

            // Keeps tapping until the finish event is sent, giving up after 20 taps.
            for (int taps = 0; taps < 20 && Sent("event_MissionFinished") == 0; taps++)
                TapHeroToken(session);
            // Leaves time for the summary panel to appear before the screen is read.
            session.Execute("wait 4");

            // The record is read after the win, so its time and stars are the ones the summary and
            // the event must match.
            CampaignMissions.CampaignMission mission = GameInfoManager.instance.PlayerInfo.PlayerDataExtended.CampaignMissions.GetMissionById(1, 0);
            string screen = session.Show();
            Assert.Contains("Canvas_GO/Title_Text: TERM/VICTORY", screen);
            Assert.Contains("MissionStarGoals/MyTime_Text: " + mission.Time + "s", screen);
            Assert.Contains(GS.StandInSent, s => s.Name == "event_MissionFinished" && s.Json.Contains("\"time\":" + mission.Time));
            // The number of active big stars must equal the stars stored for the mission.
            Assert.Equal((int)mission.Stars, BattleManager.instance.BattleSummaryPanel.BigStars_GO.Count(star => star.activeInHierarchy));
            Assert.Contains("TreasureRewardsUIPrefab(Clone)/RewardsList_GO/RewardPrefab(Clone)/Name_Text: Items/GOLD", screen);
            Assert.Contains("RewardPrefab(Clone)/Reward_Amount_Text: 100", screen);
            // The balances shown include the 100 gold reward listed above.
            Assert.Contains("ImmortalUI/Gold_Label/Amount_Text: 2,600", screen);
            Assert.Contains("ImmortalUI/Gems_Label/Amount_Text: 110", screen);

            session.Execute("click BattleSummaryPanel.Close");
            session.Execute("click QuestsMenuManager.QuestsButton_Clicked");
            session.Execute("click QuestsMenuManager.CampaignButton_Clicked");
            Assert.Equal(LegendaryGlobals.SCENE_IDENTIFIER.MAIN_MENU_SCENE, ImmortalUIManager.instance.ActiveScene);
            Assert.True(mission.Time > 0);
            Assert.Equal(1, (int)GameInfoManager.instance.PlayerInfo.PlayerDataExtended.CampaignMissionsWon);
            // Counts lines of the map's screen text that carry a price, after returning from the
            // battle and reopening the map.
            Assert.Equal(2, session.Show().Split('\n').Count(l => l.Contains("PricePanel/Price_Text")));
        }

        [Fact]
        public void EnemiesTooStrongKillThePlayerWhoRevivesByAdThenForGemsThenLoses()
        {
            using (TestServer server = new TestServer())
            {
                // Every enemy ability fires every 1 to 2 units at speed 1 to 2 and deals about a
                // million damage, so each hit empties the player's health.
                server.Answer("event_GetGameDefinitions", Definitions(server, d =>
                {
                    foreach (JsonNode ability in d["enemyAbilities_data"].AsArray())
                    {
                        ability["frequencyMin"] = 1;
                        ability["frequencyMax"] = 2;
                        ability["speedMin"] = 1;
                        ability["speedMax"] = 2;
                        ability["damageMin"] = 1000000;
                        ability["damageMax"] = 1000001;
                    }
                }));
                Session session = ToBattle();
                DeathReviveOffer offer = BattleManager.instance.DeathReviveOffer;
                // Read before any damage: the revives must restore health to exactly this value.
                int max = BattleManager.instance.PlayerMaxHealth;
                List<int> health = new List<int>();
                // Records every health change from here on, for the sequence checked at the end.
                BattleManager.instance.OnPlayerCurrentHealthChanged += h => health.Add(h);
                // Waits up to 10 simulated seconds for the first death to open the offer.
                for (int i = 0; i < 10 && !offer.gameObject.activeInHierarchy; i++)
                    session.Execute("wait 1");
                Assert.Equal(0, (int)BattleManager.instance.PlayerCurrentHealth);
                Assert.Contains("DeathReviveOffer/ReviveForGems_Button/ReviveForAdPrice_Text: 20", session.Show());

                session.Execute("click DeathReviveOffer.WatchAdClicked");
                Assert.True(BattleManager.instance.AlreadyRevivedForWatchAd);
                // The second death reopens the offer, this time without the ad choice, since the
                // ad revive was used.
                for (int i = 0; i < 10 && !offer.gameObject.activeInHierarchy; i++)
                    session.Execute("wait 1");
                Assert.False(offer.WatchVideoAd_Button.transform.parent.gameObject.activeInHierarchy);
                session.Execute("click DeathReviveOffer.PlayGemsClicked");
                // Reviving for gems sends exactly one payment event and shows the lower gem
                // balance.
                Assert.Equal(1, Sent("event_PayForCampaignDeathRevive"));
                Assert.True(BattleManager.instance.AlreadyRevivedForGems);
                Assert.Contains("ImmortalUI/Gems_Label/Amount_Text: 80", session.Show());

                // After the third death no revive is left. The wait lasts until the battle drops
                // its CombatRail, then 2 more seconds for the defeat summary.
                for (int i = 0; i < 10 && BattleManager.instance.CombatRail != null; i++)
                    session.Execute("wait 1");
                session.Execute("wait 2");
                string screen = session.Show();
                Assert.False(offer.gameObject.activeInHierarchy);
                Assert.Contains("Canvas_GO/Title_Text: TERM/DEFEAT", screen);
                Assert.DoesNotContain("TreasureRewardsUIPrefab", screen);
                Assert.Equal(0, Sent("event_MissionFinished"));
                // Three deaths with two full revives between them: 0, max, 0, max, 0.
                Assert.Equal(new[] { 0, max, 0, max, 0 }, health);

                session.Execute("click BattleSummaryPanel.Close");
                Assert.Equal(LegendaryGlobals.SCENE_IDENTIFIER.MAIN_MENU_SCENE, ImmortalUIManager.instance.ActiveScene);
                // A defeat sends no finish event and leaves the mission marked as never played.
                Assert.True(GameInfoManager.instance.PlayerInfo.PlayerDataExtended.CampaignMissions.GetMissionById(1, 0).NeverPlayedThisMission);
            }
        }

        [Fact]
        public void DamageToAnEnemyFollowsTalentAffinityAndComboAndStopsAtItsHealth()
        {
            using (TestServer server = new TestServer())
            {
                // A priest with xp 18 fights one wave of two 1000-health enemies with no
                // abilities, so nothing hits back during the test.
                server.Answer("event_GetPlayerDataOther", Player(server, p => { p["heroClass"] = "PRIEST"; p["xp"] = 18; }))
                    .Answer("event_GetGameDefinitions", Definitions(server, d => d["campaignMissions_data"][0]["enemyWaves"] = JsonNode.Parse(
                        "[{\"id\": 1, \"enemies\": [{\"id\": \"GOBLIN\", \"health\": 1000, \"abilities\": []}, {\"id\": \"SKELETON\", \"health\": 1000, \"abilities\": []}]}]")));
                ToBattle();
                EnemyCardBattleBehavior goblin = Enemy("GOBLIN").BattleBehaviour, skeleton = Enemy("SKELETON").BattleBehaviour;

                // 7 from the giant removes 7 (1000 to 993). 7 from the dragon then removes 14 (993
                // to 979). The skeleton hero's 7 on the skeleton removes 7.
                BattleManager.instance.DealDamageToEnemy(7, Hero("GREEN_GIANT"), Enemy("GOBLIN"));
                Assert.Equal(993, (int)goblin.CurrentHealth);
                BattleManager.instance.DealDamageToEnemy(7, Hero("RED_DRAGON"), Enemy("GOBLIN"));
                Assert.Equal(979, (int)goblin.CurrentHealth);
                BattleManager.instance.DealDamageToEnemy(7, Hero("SKELETON"), Enemy("SKELETON"));
                Assert.Equal(993, (int)skeleton.CurrentHealth);

                // Ten yellow collections build a combo. Afterwards the giant's 9 removes 11 (979
                // to 968), where it removed 7 for 7 before.
                Collect(LegendaryGlobals.RAIL_ELEMENT_TYPE.TOKEN_YELLOW, 10);
                BattleManager.instance.DealDamageToEnemy(9, Hero("GREEN_GIANT"), Enemy("GOBLIN"));
                Assert.Equal(968, (int)goblin.CurrentHealth);

                // Overkill stops health at 0 and removes the skeleton from the wave. The goblin is
                // left alive, so no finish event is sent.
                BattleManager.instance.DealDamageToEnemy(100000, Hero("GREEN_GIANT"), Enemy("SKELETON"));
                Assert.Equal(0, (int)skeleton.CurrentHealth);
                Assert.Equal("GOBLIN", BattleManager.instance.EnemyUISection.Enemies.CardsList.Single().CardId.ToString());
                Assert.Equal(0, Sent("event_MissionFinished"));
            }
        }

        [Fact]
        public void TheEnemyBarFollowsTheWavesHealth()
        {
            ToBattle();
            EnergyBar bar = BattleManager.instance.BattlePanel.EnemyHealthbar;
            EnemyCardBattleBehavior skeleton = Enemy("SKELETON").BattleBehaviour;
            // The bar's maximum is set from the skeleton's maximum health in the default first
            // wave.
            Assert.Equal((int)skeleton.MaxHealth, bar.valueMax);

            BattleManager.instance.DealDamageToEnemy(7, Hero("RED_DRAGON"), Enemy("SKELETON"));
            Assert.True(skeleton.CurrentHealth < skeleton.MaxHealth);
            Assert.Equal((int)skeleton.CurrentHealth, bar.valueCurrent);
        }

        [Fact]
        public void EnemiesWithNoAbilityOrAnUnknownOneStillFight()
        {
            using (TestServer server = new TestServer())
            {
                // "NONE" adds no ability. The unknown "99" is skipped, and "ATTACK_RAIL_WEAK"
                // becomes the only behaviour, as Single checks.
                server.Answer("event_GetGameDefinitions", Definitions(server, d => d["campaignMissions_data"][0]["enemyWaves"] = JsonNode.Parse(
                    "[{\"id\": 1, \"enemies\": [{\"id\": \"GOBLIN\", \"health\": 100, \"abilities\": [\"NONE\"]}, {\"id\": \"SKELETON\", \"health\": 100, \"abilities\": [\"99\", \"ATTACK_RAIL_WEAK\"]}]}]")));
                Session session = ToBattle();
                Assert.Empty(Enemy("GOBLIN").BattleBehaviour.EnemyAbilityBehaviors);
                Assert.IsType<EnemyAbilityBehavior_RailAttack>(Enemy("SKELETON").BattleBehaviour.EnemyAbilityBehaviors.Single());

                BattleManager.instance.DealDamageToEnemy(100000, Hero("RED_DRAGON"), Enemy("GOBLIN"));
                BattleManager.instance.DealDamageToEnemy(100000, Hero("RED_DRAGON"), Enemy("SKELETON"));
                session.Execute("wait 1");
                // The odd abilities do not stop the mission from ending once both enemies die.
                Assert.Equal(1, Sent("event_MissionFinished"));
            }
        }

        [Fact]
        public void TwoHitsLandingTogetherOnTheWavesLastEnemyEndOnlyThatWave()
        {
            using (TestServer server = new TestServer())
            {
                // A stored result for mission 0 opens the second row. The second mission's first
                // wave then starts with a 1-health enemy.
                server.Answer("event_GetPlayerDataOther", Player(server, p => p["campaignMissions"] = JsonNode.Parse("[{\"campaignId\": 1, \"id\": 0, \"time\": 20}]")))
                    .Answer("event_GetGameDefinitions", Definitions(server, d => d["campaignMissions_data"][1]["enemyWaves"][0]["enemies"][0]["health"] = 1));
                Session session = ToBattle("CampaignMissionEntryUI#2");

                // One tap on two red tokens under the needle: the dragon's two attacks land in one frame.
                Collect(LegendaryGlobals.RAIL_ELEMENT_TYPE.TOKEN_RED, 2);
                session.Execute("wait 2");
                // The two hits killed the last enemy of wave 1 in the same frame. The battle moves
                // on exactly one wave and keeps both enemies of wave 2.
                Assert.Equal(2, (int)BattleManager.instance.WaveNumber);
                Assert.Contains("BattleStatsUISection/Wave_Text: 2/2", session.Show());
                Assert.Equal(2, BattleManager.instance.EnemyUISection.Enemies.CardsList.Count);
                Assert.Equal(0, Sent("event_MissionFinished"));
            }
        }

        [Fact]
        public void ARefusedStartLeavesTheBattleButtonOnForAnotherTry()
        {
            // The server refuses the start with an error for missionId.
            using (TestServer server = new TestServer().Answer("event_StartMission", "{\"error\": {\"missionId\": \"LOCKED\"}}"))
            {
                Session session = ToBattle();
                // After the refusal the game stays on the main menu, and the energy is still 30,
                // not spent.
                Assert.Equal(LegendaryGlobals.SCENE_IDENTIFIER.MAIN_MENU_SCENE, ImmortalUIManager.instance.ActiveScene);
                Assert.Equal(30, GameInfoManager.instance.PlayerCurrecy.GetVCBalance(LegendaryGlobals.VC_TYPE.ENERGY));

                // With an empty answer the same button now starts the battle; it is the second
                // start event sent.
                server.Answer("event_StartMission", "{}");
                session.Execute("click TeamChooserPanel.BattleButtonClicked");
                Assert.Equal(2, Sent("event_StartMission"));
                Assert.Contains("BattleStatsUISection/Wave_Text: 1/1", session.Show());
            }
        }

        [Fact]
        public void CombosClimbOneTierPerCollectionUpToTheRankAndLapseWhenTheMeterEmpties()
        {
            using (TestServer server = new TestServer())
            {
                // Only xp changes, and with it the combo level that 25 collections reach.
                server.Answer("event_GetPlayerDataOther", Player(server, p => p["xp"] = 18));
                Session session = ToBattle();
                ComboBar combo = BattleManager.instance.ComboBar;
                Needle needle = BattleManager.instance.CombatRail.Needle;

                // Four collections give no combo. The fifth gives level 1, and the needle's speed
                // goes from 1 to 1.1.
                Collect(LegendaryGlobals.RAIL_ELEMENT_TYPE.TOKEN_YELLOW, 4);
                Assert.Equal(0, (int)combo.ComboLevelActive);
                Collect(LegendaryGlobals.RAIL_ELEMENT_TYPE.TOKEN_YELLOW, 1);
                Assert.Equal(1, (int)combo.ComboLevelActive);
                Assert.Equal(1.1f, needle.Speed);
                // Twenty more collections stop at level 2: a 0.25 bonus, needle speed 1.25, and
                // "+25%" on screen.
                Collect(LegendaryGlobals.RAIL_ELEMENT_TYPE.TOKEN_YELLOW, 20);
                Assert.Equal(2, (int)combo.ComboLevelActive);
                Assert.Equal(0.25f, (float)combo.GetComboBonus());
                Assert.Equal(1.25f, needle.Speed);
                Assert.Contains("Battle/ComboBar/ComboUI_GO/ComboBonus_Text: +25%", session.Show());

                // The combo still holds after 3 seconds. After 6 it has lapsed to level 0, the
                // needle is back at speed 1, and the bonus text is gone.
                session.Execute("wait 3");
                Assert.Equal(2, (int)combo.ComboLevelActive);
                session.Execute("wait 3");
                Assert.Equal(0, (int)combo.ComboLevelActive);
                Assert.Equal(1f, needle.Speed);
                Assert.DoesNotContain("ComboBonus_Text", session.Show());
            }
        }

        [Fact]
        public void ManaFillsOnEveryFifthHitInARowAndAMissStartsTheCountAgain()
        {
            Session session = ToBattle();
            RailElement token = BattleManager.instance.CombatRail.RailElementsAttackTokensOnly[0];
            // Four hits, a miss, then four more hits: no run reaches five, so the mana is still 0.
            for (int i = 0; i < 4; i++)
                BattleManager.instance.PlayerHit(token);
            BattleManager.instance.PlayerMissed();
            for (int i = 0; i < 4; i++)
                BattleManager.instance.PlayerHit(token);
            Assert.Equal(0, (int)BattleManager.instance.ManaCounter.ManaPoints);

            BattleManager.instance.PlayerHit(token);
            // The fifth hit in a row fills mana by the deck's total recovery. The screen shows
            // that amount as formatted by Utils.FormatToKilos.
            int recovery = GameInfoManager.instance.SceneTransportData.ChoosenDeck.DeckCards.GetTotalRecoveryAfterBonuses(LegendaryGlobals.EVENT_GROUP_TYPE.NONE);
            Assert.Equal(recovery, (int)BattleManager.instance.ManaCounter.ManaPoints);
            Assert.Contains("Battle/ManaCounter/ManaPoints_Text: " + Utils.FormatToKilos(recovery), session.Show());
        }

        [Fact]
        public void ChargedSpellsHitAnEnemyAndSpendTheirManaAndTheEnemyStillAttacks()
        {
            Session session = ToBattle();
            // Five hits in a row charge the mana the spell needs.
            for (int i = 0; i < 5; i++)
                BattleManager.instance.PlayerHit(BattleManager.instance.CombatRail.RailElementsAttackTokensOnly[0]);
            PlayerBattleCardUI dragon = Hero("RED_DRAGON");
            EnemyCardBattleBehavior skeleton = Enemy("SKELETON").BattleBehaviour;
            int mana = BattleManager.instance.ManaCounter.ManaPoints, health = skeleton.CurrentHealth;

            // The checks use the dragon's spell amount and mana cost, so the clicked spell is
            // expected to be the dragon's.
            session.Execute("click PlayerCardSpellBattleUI.ButtonClicked");
            Assert.Equal(health - dragon.PlayerCard.TotalSpellEffectAmount, (int)skeleton.CurrentHealth);
            Assert.Equal(mana - dragon.PlayerCard.TotalSpellManaCost, (int)BattleManager.instance.ManaCounter.ManaPoints);

            // Twelve seconds later the player's health is below its maximum: the skeleton kept
            // attacking after the spell.
            session.Execute("wait 12");
            Assert.True(BattleManager.instance.PlayerCurrentHealth < BattleManager.instance.PlayerMaxHealth);
        }

        [Fact]
        public void EachWaveFollowsTheLastOneDefeatedAndTheLastWinsAndMastersTheCampaign()
        {
            using (TestServer server = new TestServer())
            {
                // A stored win of mission 0 opens the second row, whose first wave has only an imp
                // and whose second wave has two enemies.
                server.Answer("event_GetPlayerDataOther", Player(server, p => p["campaignMissions"] = JsonNode.Parse("[{\"campaignId\": 1, \"id\": 0, \"time\": 20}]")));
                Session session = ToBattle("CampaignMissionEntryUI#2");
                Assert.Contains("BattleStatsUISection/Wave_Text: 1/2", session.Show());

                BattleManager.instance.DealDamageToEnemy(100000, Hero("RED_DRAGON"), Enemy("IMP"));
                // The wave number changes at once when the imp dies, while the screen text catches
                // up only after the 1-second wait.
                Assert.Equal(2, (int)BattleManager.instance.WaveNumber);
                session.Execute("wait 1");
                Assert.Contains("BattleStatsUISection/Wave_Text: 2/2", session.Show());
                // Wave 2 starts at full health: goblin 350, imp 300.
                Assert.Equal(350, (int)Enemy("GOBLIN").BattleBehaviour.CurrentHealth);
                Assert.Equal(300, (int)Enemy("IMP").BattleBehaviour.CurrentHealth);
                Assert.Equal(0, Sent("event_MissionFinished"));

                BattleManager.instance.DealDamageToEnemy(100000, Hero("RED_DRAGON"), Enemy("IMP"));
                BattleManager.instance.DealDamageToEnemy(100000, Hero("RED_DRAGON"), Enemy("GOBLIN"));
                session.Execute("wait 1");
                // Killing both enemies of the last wave finishes mission 1 and claims campaign 1's
                // mastery reward.
                Assert.Contains(GS.StandInSent, s => s.Name == "event_MissionFinished" && s.Json.Contains("\"missionId\":1"));
                Assert.Contains(GS.StandInSent, s => s.Name == "event_ClaimCampaignMasteryReward" && s.Json.Contains("\"campaignId\":1"));
            }
        }
    }
}
