/*
 * Drives the game through Session commands from the home panel into the quests panel's dungeons.
 * It checks each outcome three ways: the screen text Session.Show returns, the requests recorded
 * in GS.StandInSent, and the game's own singletons and balances. OpenFirstDungeon, Floors and
 * ListedDungeons are shared helpers. Floors and ListedDungeons read panels that
 * QuestsMenuManager.instance holds, so they only make sense after a session has opened those
 * panels. Tests that change a server answer wrap the whole session in a using block over
 * TestServer, so the change is in force from the start and is disposed at the end.
 */
using System.Linq;
using GameSparks.Core;
using Host;
using LegendaryGlobals;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job "a dungeon mission": from the quests panel's dungeons through a floor's battle to its rewards, and the gates before it.</summary>
    [Collection("game")]
    public class DungeonTests
    {
        /// <summary>From the home panel to the first listed dungeon's floors.</summary>
        static Session OpenFirstDungeon()
        {
            Session session = Session.Start();
            session.Execute("click QuestsMenuManager.QuestsButton_Clicked");
            session.Execute("click DungeonEntryUI.ButtonClicked");
            return session;
        }

        /// <summary>
        /// Returns the floors in the order GetComponentsInChildren yields them, which is hierarchy
        /// order, so index 0 is the first floor and index 1 the second.
        /// </summary>
        static DungeonMissionEntryUI[] Floors()
        {
            return QuestsMenuManager.instance.DungeonMissionsPanel.DungeonMissions_GO.GetComponentsInChildren<DungeonMissionEntryUI>();
        }

        static string[] ListedDungeons()
        {
            // Turns each listed dungeon's id into a string in listing order, so tests can compare
            // the list against a plain string array.
            return QuestsMenuManager.instance.DungeonsList_GO.GetComponentsInChildren<DungeonEntryUI>().Select(d => d.Dungeon.DungeonId.ToString()).ToArray();
        }

        [Fact]
        public void TappingWinsTheFirstFloorWhichGivesItsRewardsAndOpensTheNext()
        {
            Session session = OpenFirstDungeon();
            Assert.Contains("DungeonMissionsPanel/Canvas_GO/Title_Text: DUNGEONS/FIRE_DUNGEON", session.Show());
            // Before any win, the second floor is locked.
            Assert.True(Floors()[1].Lock_GO.activeInHierarchy);
            session.Execute("click DungeonMissionEntryUI.ButtonClicked");
            session.Execute("click TeamChooserPanel.BattleButtonClicked");
            // The request body is matched as compact JSON text, so the quoting and absence of
            // spaces in these substrings must match how the game writes it.
            Assert.Contains(GS.StandInSent, s => s.Name == "event_StartDungeon" && s.Json.Contains("\"dungeonId\":\"FIRE_DUNGEON\"") && s.Json.Contains("\"missionId\":0"));
            // The stored account data starts the player with two keys, and starting a floor takes
            // one: 2 - 1 = 1.
            Assert.Equal(1, StoreTests.Balance(VC_TYPE.DUNGEON_KEYS));

            // Taps until the finish request is recorded. The cap of 20 makes a battle that never
            // ends fail the asserts below instead of looping forever.
            for (int taps = 0; taps < 20 && !GS.StandInSent.Any(s => s.Name == "event_DungeonFinished"); taps++)
                BattleTests.TapHeroToken(session);
            // Lets the session run on, so the summary panel is on screen when the screen is read.
            session.Execute("wait 4");

            string screen = session.Show();
            Assert.Contains(GS.StandInSent, s => s.Name == "event_DungeonFinished" && s.Json.Contains("\"dungeonId\":\"FIRE_DUNGEON\"") && s.Json.Contains("\"missionId\":0"));
            Assert.Contains("BattleSummaryPanel/Canvas_GO/Title_Text: TERM/VICTORY", screen);
            Assert.Contains("TreasureRewardsUIPrefab(Clone)/RewardsList_GO/RewardPrefab(Clone)/Name_Text: Items/DUNGEON_COINS", screen);
            Assert.Contains("ImmortalUI/Gems_Label/Amount_Text: 120", screen);
            Assert.Equal(150, StoreTests.Balance(VC_TYPE.DUNGEON_COINS));
            Assert.True(GameInfoManager.instance.PlayerInfo.PlayerDataExtended.DungeonMissions.GetMissionById(DUNGEON_ID.FIRE_DUNGEON, 0).IsFinished);

            // Closing the summary and reopening the dungeon rebuilds the floor entries, so
            // Floors() is read afresh and shows the finished first floor with its checkmark and
            // the second one unlocked.
            session.Execute("click BattleSummaryPanel.Close");
            session.Execute("click QuestsMenuManager.QuestsButton_Clicked");
            session.Execute("click DungeonEntryUI.ButtonClicked");
            Assert.True(Floors()[0].Checkmark_GO.activeInHierarchy);
            Assert.False(Floors()[1].Lock_GO.activeInHierarchy);
            Assert.True(Floors()[1].MissionButton.interactable);
        }

        [Fact]
        public void ARefusedStartLeavesTheBattleButtonOnForAnotherTry()
        {
            // The first answer refuses the start. The same server is answered again below, so one
            // session sees both the refusal and the success.
            using (TestServer server = new TestServer().Answer("event_StartDungeon", "{\"error\": {\"dungeonId\": \"CLOSED\"}}"))
            {
                Session session = OpenFirstDungeon();
                session.Execute("click DungeonMissionEntryUI.ButtonClicked");
                session.Execute("click TeamChooserPanel.BattleButtonClicked");
                // A refused start takes no key, so the balance stays at the starting 2.
                Assert.Equal(2, StoreTests.Balance(VC_TYPE.DUNGEON_KEYS));

                // With an empty answer the second press goes through: two start requests in all,
                // and one key spent, 2 - 1 = 1.
                server.Answer("event_StartDungeon", "{}");
                session.Execute("click TeamChooserPanel.BattleButtonClicked");
                Assert.Equal(2, TestServer.Sent("event_StartDungeon"));
                Assert.Equal(1, StoreTests.Balance(VC_TYPE.DUNGEON_KEYS));
            }
        }

        [Fact]
        public void OnlyDungeonsOpenTodayForThePlayersRankAndTheEventAreListed()
        {
            Session session = Session.Start();
            session.Execute("click QuestsMenuManager.QuestsButton_Clicked");
            // On Saturday 1 June, in an event: the dark dungeon opens on the 10th, the light one between events, the earth one at rank 5.
            Assert.Equal(new[] { "FIRE_DUNGEON", "WATER_DUNGEON" }, ListedDungeons());
            Assert.Contains("DungeonsList_GO/DungeonEntryPrefab(Clone)/DungeonTimeLeft_Text: Term/Ends 12h 0m", session.Show());

            // Under server-veteran a fresh session is started, so the list is built from that
            // server's answers, and the rank-gated earth dungeon is listed as well.
            using (new TestServer("server-veteran"))
            {
                Session.Start().Execute("click QuestsMenuManager.QuestsButton_Clicked");
                Assert.Equal(new[] { "FIRE_DUNGEON", "WATER_DUNGEON", "EARTH_DUNGEON" }, ListedDungeons());
            }
        }

        [Fact]
        public void AFloorBeyondTheKeysIsRefusedAndTheNextFloorStaysLocked()
        {
            using (TestServer server = new TestServer())
            {
                // Rewrites the stored account answer so the player starts with no keys. Replace
                // needs the text exactly as stored, spaces included, or it changes nothing.
                server.Answer("AccountDetailsRequest", server.Read("AccountDetailsRequest").Replace("\"DUNGEON_KEYS\": 2", "\"DUNGEON_KEYS\": 0"));
                Session session = OpenFirstDungeon();
                Assert.True(Floors()[1].Lock_GO.activeInHierarchy);
                Assert.False(Floors()[1].MissionButton.interactable);

                session.Execute("click DungeonMissionEntryUI.ButtonClicked");
                // With no keys the team chooser's battle button is off, and the session turns the
                // press away with a message, so no start request is recorded.
                Assert.False(QuestsMenuManager.instance.TeamChooserPanel.Battle_Button.interactable);
                Assert.Contains("Battle_Button is switched off", session.Execute("click TeamChooserPanel.BattleButtonClicked"));
                Assert.DoesNotContain(GS.StandInSent, s => s.Name == "event_StartDungeon");
            }
        }
    }
}
