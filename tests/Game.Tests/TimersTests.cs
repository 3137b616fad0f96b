/*
 * Drives daily staged rewards, goodie timers, pooled energy, tutorial steps, pushed server
 * messages, forced restarts and GameSparksManager calls that no screen reaches. Player data is
 * varied by swapping exact text fragments of the default answer, held in the constants, through
 * PlayerData. Pushes go through TestServer.Push, which writes push.json and returns the screen
 * after it. Request counts come from the statically imported Sent, and other checks read
 * GS.StandInSent, singletons and the screen text.
 */
using System;
using System.IO;
using GameSparks.Core;
using Host;
using LegendaryGlobals;
using Xunit;

using static Game.Tests.TestServer;

namespace Game.Tests
{
    /// <summary>
    /// Jobs "daily staged rewards", "goodie timers", "pooled energy", "tutorial", "server messages" and the
    /// server calls no screen reaches. The server's time is 2024-06-01 12:00 UTC; the soft clock runs 10 s behind.
    /// </summary>
    [Collection("game")]
    public class TimersTests
    {
        /// <summary>
        /// These fragments must match the default player data character for character. Otherwise
        /// PlayerData replaces nothing and the test silently runs on the defaults.
        /// </summary>
        const string NoTimers = "\"goodieTimers\": []";
        const string NoTutorial = "\"tutorialParts\": []";
        const string NoDailyRewards = "\"dailyStagedRewards\": []";
        /// <summary>
        /// A single NEW_PLAYER_REWARDS entry with nothing claimed yet: lastDateClaimed and
        /// dayStagesClaimed are both zero.
        /// </summary>
        const string NewPlayerRewards = "\"dailyStagedRewards\": [{\"dailyStageRewardId\": \"NEW_PLAYER_REWARDS\", \"endDate\": 1717848000000, \"lastDateClaimed\": 0, \"dayStagesClaimed\": 0}]";

        /// <summary>
        /// Replaces only the one fragment given, and reads the current answer, so earlier overrides
        /// of this answer carry through.
        /// </summary>
        static string PlayerData(TestServer server, string from, string to)
        {
            return server.Read("event_GetPlayerDataOther").Replace(from, to);
        }

        [Fact]
        public void DailyRewardClaimedFromTheInboxGivesItsRewardsAndClosesTheDay()
        {
            using (TestServer server = new TestServer())
            {
                server.Answer("event_GetPlayerDataOther", PlayerData(server, NoDailyRewards, NewPlayerRewards));
                Session session = Session.Start();
                // The unclaimed daily reward counts as one of the two inbox entries. Claiming it
                // drops the count to 1, and the claims count goes to 1.
                Assert.Contains("InboxMessageCountLabel/Count_Text: 2", session.Show());
                session.Execute("click ImmortalUIManager.InboxButton_Clicked");
                session.Execute("click DailyStagedRewardEntryUI.ClaimButtonClicked");
                string screen = session.Show();

                Assert.Contains(GS.StandInSent, s => s.Name == "event_ClaimDailyStagedReward" && s.Json.Contains("\"id\":\"NEW_PLAYER_REWARDS\""));
                Assert.Contains("Gems_Label/Amount_Text: 120", screen);
                Assert.Contains("DialyStagedReward_Prefab(Clone)/YourClaimsCount_Text: 1", screen);
                Assert.Contains("InboxMessageCountLabel/Count_Text: 1", screen);
                // The button disables after the claim, which closes the day.
                Assert.False(((DailyStagedRewardEntryUI)Session.Find("DailyStagedRewardEntryUI")).Claim_Button.interactable);
            }
        }

        [Fact]
        public void DailyRewardClaimedEarlierTodayWaitsForTheNextDay()
        {
            using (TestServer server = new TestServer())
            {
                // lastDateClaimed is set to a value the test treats as earlier the same day, so
                // the reward cannot be claimed. The inbox count is 1 rather than the 2 seen when
                // the reward is claimable.
                server.Answer("event_GetPlayerDataOther", PlayerData(server, NoDailyRewards, NewPlayerRewards.Replace("\"lastDateClaimed\": 0", "\"lastDateClaimed\": 1717228800000")));
                Session session = Session.Start();
                session.Execute("click ImmortalUIManager.InboxButton_Clicked");

                DailyStagedRewardEntryUI row = (DailyStagedRewardEntryUI)Session.Find("DailyStagedRewardEntryUI");
                Assert.False(row.Claim_Button.interactable);
                Assert.True(row.TimeToNextDay_GO.activeInHierarchy);
                Assert.Contains("InboxMessageCountLabel/Count_Text: 1", session.Show());
            }
        }

        [Fact]
        public void PushedDailyRewardJoinsTheListAndTheInboxCount()
        {
            using (TestServer server = new TestServer())
            {
                Session session = Session.Start();
                // The pushed reward joins the list as claimable and raises the inbox count to 2.
                // The notification text names the sender from the message's data.
                string screen = server.Push(session, "{\"@class\": \".ScriptMessage\", \"extCode\": \"DailyStagedRewardSend\", "
                    + "\"data\": {\"who\": \"Bo\", \"dailyStagedRewardId\": \"SPRING_REWARDS\", \"endDate\": 1717675200000}}");

                Assert.Contains("Message_Text: Bo sent you a reward!", screen);
                Assert.Contains("InboxMessageCountLabel/Count_Text: 2", screen);
                Assert.True(GameInfoManager.instance.PlayerInfo.PlayerDataExtended.DailyStagedRewards.GetDailyStagedReward(DAILY_STAGED_REWARDS_ID.SPRING_REWARDS).CanClaim());
            }
        }

        [Fact]
        public void GoodieTimerStartedFromTheQuestsPanelIsPaidAndCountsDown()
        {
            using (new TestServer())
            {
                Session session = Session.Start();
                session.Execute("click QuestsMenuManager.QuestsButton_Clicked");
                session.Execute("click GoodieTimerEntryUI.ButtonClicked");
                string screen = session.Show();

                Assert.Contains(GS.StandInSent, s => s.Name == "event_StartGoodieTimer" && s.Json.Contains("\"goodieTimerId\":\"SEARCH_ESSENCES\""));
                // Gold drops from the default 2,500, the amount the refused-start test keeps, to
                // 2,400. Starting the timer therefore cost 100.
                Assert.Contains("Gold_Label/Amount_Text: 2,400", screen);
                Assert.Contains("GoodieTimerEntryPrefab(Clone)/Timer_Text: QUESTING: 59m", screen);
            }
        }

        [Fact]
        public void GoodieTimerRunOutIsCollectedAndCanStartAgain()
        {
            using (TestServer server = new TestServer())
            {
                // A startTime far enough in the past makes the timer show COLLECT REWARD! as soon
                // as the quests panel opens.
                server.Answer("event_GetPlayerDataOther", PlayerData(server, NoTimers, "\"goodieTimers\": [{\"timerId\": \"SEARCH_ESSENCES\", \"startTime\": 1717221600000}]"));
                Session session = Session.Start();
                session.Execute("click QuestsMenuManager.QuestsButton_Clicked");
                Assert.Contains("GoodieTimerEntryPrefab(Clone)/Timer_Text: COLLECT REWARD!", session.Show());

                session.Execute("click GoodieTimerEntryUI.ButtonClicked");
                string screen = session.Show();

                Assert.Contains(GS.StandInSent, s => s.Name == "event_CollectGoodieTimer" && s.Json.Contains("SEARCH_ESSENCES"));
                // Collecting raises gold from 2,500 to 2,800.
                Assert.Contains("Gold_Label/Amount_Text: 2,800", screen);
                Assert.DoesNotContain("COLLECT REWARD!", screen);
                // Splitting yields one more piece than there are matches, so subtracting one
                // counts the idle timers. The count of 2 equals the refused-start test, where none
                // runs, so the collected timer is idle again.
                Assert.Equal(2, screen.Split("Timer_Text: START QUESTING NOW!").Length - 1);
            }
        }

        [Fact]
        public void GoodieTimerStartTheServerRefusesCostsNothing()
        {
            // The start is refused, so gold stays at the default 2,500 and no timer starts.
            using (new TestServer().Answer("event_StartGoodieTimer", "{\"error\": {\"goodieTimerId\": \"ALREADY_STARTED\"}}"))
            {
                Session session = Session.Start();
                session.Execute("click QuestsMenuManager.QuestsButton_Clicked");
                session.Execute("click GoodieTimerEntryUI.ButtonClicked");
                string screen = session.Show();

                Assert.Contains("Gold_Label/Amount_Text: 2,500", screen);
                Assert.Equal(2, screen.Split("Timer_Text: START QUESTING NOW!").Length - 1);
            }
        }

        [Fact]
        public void EnergyDueAtLoginIsClaimedFromThePool()
        {
            // The authentication answer carries timePassedForNextEnergy. After the wait, exactly
            // one pooled-energy claim is sent and energy shows 35.
            using (new TestServer().Answer("DeviceAuthenticationRequest", "{\"userId\": \"player-0001\", \"newPlayer\": false, \"scriptData\": {\"timePassedForNextEnergy\": 300000}}"))
            {
                Session session = Session.Start();
                session.Execute("wait 5");

                Assert.Equal(1, Sent("event_ClaimPooledEnergy"));
                Assert.Contains("Energy_Label/Amount_Text: 35", session.Show());
            }
        }

        [Fact]
        public void TutorialStepFinishedIsSavedAndTheNextStepIsShown()
        {
            using (TestServer server = new TestServer())
            {
                // Marks the four earlier parts finished, so the first step shown at start is
                // CLICK_ON_QUESTS.
                server.Answer("event_GetPlayerDataOther", PlayerData(server, NoTutorial, "\"tutorialParts\": ["
                    + "{\"partId\": \"OPEN_STARTER_PACK\", \"isFinished\": true}, {\"partId\": \"EQUIP_CARD\", \"isFinished\": true}, "
                    + "{\"partId\": \"CLICK_ON_CARD_TO_EQUIP\", \"isFinished\": true}, {\"partId\": \"CHOOSE_YOUR_NAME\", \"isFinished\": true}]"));
                Session session = Session.Start();
                Assert.Contains("Message_Text: Tutorial/CLICK_ON_QUESTS", session.Show());

                session.Execute("click QuestsMenuManager.QuestsButton_Clicked");

                // The quests click both saves CLICK_ON_QUESTS to the server and moves the hint on
                // to CLICK_ON_CAMPAIGNS.
                Assert.Contains(GS.StandInSent, s => s.Name == "event_TutorialPartFinished" && s.Json.Contains("\"partId\":\"CLICK_ON_QUESTS\""));
                Assert.Contains("Message_Text: Tutorial/CLICK_ON_CAMPAIGNS", session.Show());

                session.Execute("click QuestsMenuManager.CampaignButton_Clicked");
                session.Execute("click CampaignPanel.BackButton_Clicked");
                // Going into the campaign panel and straight back leaves the CLICK_ON_CAMPAIGNS
                // step still available.
                Assert.True(TutorialManager.instance.GetTutorialPart(TUTORIAL_PART_ID.CLICK_ON_CAMPAIGNS).IsAvailable);
            }
        }

        [Fact]
        public void EvolveButtonFinishesItsTutorialStepSoTheEvolveOneOpens()
        {
            using (TestServer server = new TestServer())
            {
                // Parts are chosen by comparing enum values with <, and kept in PartsOrder's
                // order. Each becomes a finished tutorialParts entry, so CLICK_ON_EVOLVE is the
                // next open step.
                string parts = string.Join(", ", Array.ConvertAll(Array.FindAll(TutorialManager.PartsOrder, p => p < TUTORIAL_PART_ID.CLICK_ON_EVOLVE),
                    p => "{\"partId\": \"" + p + "\", \"isFinished\": true}"));
                server.Answer("event_GetPlayerDataOther", PlayerData(server, NoTutorial, "\"tutorialParts\": [" + parts + "]"));
                Session session = Session.Start();
                session.Execute("click HeroCardMediumUI.CardClicked");
                session.Execute("click CardInfoPanel.Evolve_Clicked");

                Assert.Contains(GS.StandInSent, s => s.Name == "event_TutorialPartFinished" && s.Json.Contains("CLICK_ON_EVOLVE"));
                // Finishing CLICK_ON_EVOLVE is what makes FINISH_EVOLVE available.
                Assert.True(TutorialManager.instance.GetTutorialPart(TUTORIAL_PART_ID.FINISH_EVOLVE).IsAvailable);
            }
        }

        [Fact]
        public void ServerMessagesAreShownByWhatTheyAreHandedTo()
        {
            using (TestServer server = new TestServer())
            {
                Session session = Session.Start();

                // Each push kind reaches a different handler. An admin script message shows with
                // an ADMIN: prefix, and an inbox GUILD_PROMOTION message shows a promotion
                // notification.
                Assert.Contains("Message_Text: ADMIN: hi", server.Push(session, "{\"@class\": \".ScriptMessage\", \"extCode\": \"AdminMessage\", \"data\": {\"message\": \"hi\"}}"));
                Assert.Contains("Message_Text: You have been promoted!", server.Push(session, "{\"@class\": \".ScriptMessage\", \"extCode\": \"InboxMessageSent\", \"data\": {\"messageType\": \"GUILD_PROMOTION\", \"who\": \"Bo\"}}"));
                // The achievement message appears as its own prefab, with a GEMS reward in its
                // rewards list.
                string screen = server.Push(session, "{\"@class\": \".AchievementEarnedMessage\", \"title\": \"Achievement/FIRST_VICTORY\", \"currency6Earned\": \"25\"}");

                Assert.Contains("AchievementMessage_Prefab(Clone)/Title_Loc: Achievement/FIRST_VICTORY", screen);
                Assert.Contains("AchievementMessage_Prefab(Clone)/RewardsList_GO/GenericReward_Prefab(Clone)/Name_Text: Items/GEMS", screen);
            }
        }

        [Fact]
        public void ForceRestartReloadsOnlyForANewerDatabase()
        {
            using (TestServer server = new TestServer())
            {
                Session session = Session.Start();
                // The account answer now reports 500 gems. Only a fresh AccountDetailsRequest can
                // bring that value onto the screen.
                server.Answer("AccountDetailsRequest", server.Read("AccountDetailsRequest").Replace("\"GEMS\": 100", "\"GEMS\": 500"));

                server.Push(session, "{\"@class\": \".ScriptMessage\", \"extCode\": \"ForceRestartClient\", \"data\": {\"databaseVersion\": 1}}");
                // The count stays at 1, the request made at start, so databaseVersion 1 causes no
                // reload.
                Assert.Equal(1, Sent("AccountDetailsRequest"));

                string screen = server.Push(session, "{\"@class\": \".ScriptMessage\", \"extCode\": \"ForceRestartClient\", \"data\": {\"databaseVersion\": 2}}");
                // databaseVersion 2 triggers a second account request, and the screen then shows
                // the new 500 gems.
                Assert.Equal(2, Sent("AccountDetailsRequest"));
                Assert.Contains("Gems_Label/Amount_Text: 500", screen);
            }
        }

        [Fact]
        public void UnusedServerCallsRunFromClickAndLogTheAnswer()
        {
            using (new TestServer())
            {
                Session session = Session.Start();
                TextWriter console = Console.Out;
                StringWriter log = new StringWriter();
                // Console output is captured so the log lines these calls write can be asserted.
                // The finally block restores the previous writer even if a click throws.
                Console.SetOut(log);
                try
                {
                    session.Execute("click GameSparksManager.SaveDataNow");
                    session.Execute("click GameSparksManager.LoadHonorPoints");
                    session.Execute("click GameSparksManager.GetGuilds");
                }
                finally
                {
                    Console.SetOut(console);
                }

                Assert.Contains("Player Saved To GameSparks...", log.ToString());
                Assert.Contains("Rank:1 Name:Guest", log.ToString());
                // Each call's answer is checked through its own logged line: the save
                // confirmation, a rank line, and a guild line.
                Assert.Contains("Guild: G1 Guildmaster - Bo", log.ToString());
            }
        }
    }
}
