/*
 * Checks the login routes at start-up and what each one loads: device, Google Play and password
 * login, guild loading, and refused or failed logins. Each test sets canned replies on a
 * TestServer and runs Session.Start. It then checks the screen dump, GameInfoManager's loaded
 * flags, the recorded requests and the PlayerPrefs keys that pick and remember the login route.
 * Session.Start takes an optional callback that seeds PlayerPrefs, and that is how the Google Play
 * route is chosen.
 */
using GameSparks.Core;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job "log in and load": the start, through the host's scenes and player loop.</summary>
    [Collection("game")]
    public class StartTests
    {
        /// <summary>
        /// Canned AccountDetailsRequest reply with a distinct value for each currency, so each
        /// label can be matched. Guild is empty here, and the guild tests swap in "G1" with
        /// Replace.
        /// </summary>
        const string Account = "{\"userId\": \"player-0001\", \"displayName\": \"Ayla\", \"currencies\": {\"GEMS\": 123, \"GOLD\": 4567, \"ENERGY\": 8}, "
            + "\"scriptData\": {\"LastLoginDate\": 1717243200000, \"XP\": 0, \"League\": \"WOODEN\", \"Division\": 1, \"RecordBattleLog\": 0, \"Guild\": \"\"}}";

        [Fact]
        public void DeviceLoginReachesTheHomePanelWithTheServersPlayer()
        {
            using (new TestServer().Answer("AccountDetailsRequest", Account))
            {
                string screen = Session.Start().Show();

                Assert.Contains("ImmortalUI/PlayerName_Text: Ayla", screen);
                Assert.Contains("ImmortalUI/Gems_Label/Amount_Text: 123", screen);
                // Gold is shown with a thousands separator.
                Assert.Contains("ImmortalUI/Gold_Label/Amount_Text: 4,567", screen);
                Assert.Contains("ImmortalUI/Energy_Label/Amount_Text: 8", screen);
                Assert.True(GameInfoManager.instance.AllDataLoaded);
                Assert.Same(MainMenuManager.instance.StoreWindow, ImmortalUIManager.instance.ActivePanel);
                // A device login records its route and the server's userId in PlayerPrefs.
                Assert.Equal("DEVICE_ID", PlayerPrefs.GetString("LOGGED_WITH"));
                Assert.Equal("player-0001", PlayerPrefs.GetString("DEVICE_PLAYER_ID"));
            }
        }

        [Fact]
        public void GooglePlayLoginTakesItsOwnRouteToTheHomePanel()
        {
            using (TestServer server = new TestServer())
            {
                // The Google Play connect is answered with the device-auth reply, so the rest of
                // the load runs as after a device login.
                server.Answer("GooglePlayConnectRequest", server.Read("DeviceAuthenticationRequest"));
                Session.Start(() =>
                {
                    PlayerPrefs.SetString("LOGGED_WITH", "GOOGLE_PLAY");
                    PlayerPrefs.SetString("DEVICE_PLAYER_ID", "device-player");
                    PlayerPrefs.SetString("GOOGLE_PLAY_PLAYER_ID", "player-0001");
                });

                // With LOGGED_WITH set to GOOGLE_PLAY only the Google Play request goes out, and
                // the route stays recorded.
                Assert.Contains(GS.StandInSent, s => s.Name == "GooglePlayConnectRequest");
                Assert.DoesNotContain(GS.StandInSent, s => s.Name == "DeviceAuthenticationRequest");
                Assert.True(GameInfoManager.instance.AllDataLoaded);
                Assert.Equal("GOOGLE_PLAY", PlayerPrefs.GetString("LOGGED_WITH"));
            }
        }

        [Fact]
        public void PlayerInAGuildAlsoLoadsTheGuildAndItsChat()
        {
            // Member scriptData shared by the owner and the one other member.
            const string member = "\"scriptData\": {\"LastLoginDate\": 1717243200000, \"PlayerPortraitId\": \"PORTRAIT_COMMON_1\", \"HeroClass\": \"NONE\"}";
            using (new TestServer()
                .Answer("AccountDetailsRequest", Account.Replace("\"Guild\": \"\"", "\"Guild\": \"G1\""))
                .Answer("GetTeamRequest", "{\"teams\": [{\"teamId\": \"G1\", \"owner\": {\"id\": \"player-0001\", \"displayName\": \"Ayla\", \"online\": true, " + member + "}, "
                    + "\"members\": [{\"id\": \"p2\", \"displayName\": \"Bo\", \"online\": false, " + member + "}]}], "
                    + "\"scriptData\": {\"results_Data\": {\"recruitmentType\": \"OPEN\", \"description\": \"\", \"nationality\": \"CZ\", \"promotions\": [{\"id\": \"p2\", \"promotion\": \"JUDGE\"}]}}}")
                .Answer("ListTeamChatRequest", "{\"messages\": [{\"message\": \"hi\", \"who\": \"Bo\", \"fromId\": \"p2\", \"when\": 1717243100000}]}"))
            {
                Session.Start();

                GuildInfo guild = GameInfoManager.instance.PlayerInfo.GuildInfo;
                Assert.True(GameInfoManager.instance.AllDataLoaded);
                Assert.Equal("G1", guild.GuildID);
                // The promotions list in the team reply sets p2 to JUDGE on the loaded member.
                Assert.Equal(LegendaryGlobals.GUILD_PROMOTION.JUDGE, guild.GetGuildMember("p2").Promotion);
                // Assert.Single fails unless the chat holds exactly one message, and returns that
                // message.
                Assert.Equal("hi", Assert.Single(GameInfoManager.instance.GuildChatMessages).Body);
            }
        }

        [Fact]
        public void EachLoginRouteSendsADottedAppVersion()
        {
            // Application.version is global, so it is saved here and restored in finally for the
            // other tests.
            string version = Application.version;
            Application.version = "1.2.3";
            try
            {
                using (TestServer server = new TestServer())
                {
                    Session session = Session.Start();
                    Assert.True(GameInfoManager.instance.AllDataLoaded);
                    Assert.Contains("\"clientVersionAndroid\":\"1.2.3\"", TestServer.LastSent("DeviceAuthenticationRequest"));
                    // The password login command sends an AuthenticationRequest that must carry
                    // the same version.
                    session.Execute("click GameSparksManager.AuthenticatePlayerWithPass ayla secret");
                    Assert.Contains("\"clientVersionAndroid\":\"1.2.3\"", TestServer.LastSent("AuthenticationRequest"));

                    server.Answer("GooglePlayConnectRequest", server.Read("DeviceAuthenticationRequest"));
                    // A second start in the same server scope, seeded for Google Play, covers the
                    // third route.
                    Session.Start(() =>
                    {
                        PlayerPrefs.SetString("LOGGED_WITH", "GOOGLE_PLAY");
                        PlayerPrefs.SetString("GOOGLE_PLAY_PLAYER_ID", "player-0001");
                    });
                    Assert.True(GameInfoManager.instance.AllDataLoaded);
                    Assert.Contains("\"clientVersionAndroid\":\"1.2.3\"", TestServer.LastSent("GooglePlayConnectRequest"));
                }
            }
            finally
            {
                Application.version = version;
            }
        }

        [Fact]
        public void AGuildThatIsGoneLoadsAsNoGuild()
        {
            // The guild id points at a team the server reports as not found.
            using (new TestServer()
                .Answer("AccountDetailsRequest", Account.Replace("\"Guild\": \"\"", "\"Guild\": \"G1\""))
                .Answer("GetTeamRequest", "{\"error\": {\"teamId\": \"NOT_FOUND\"}}"))
            {
                Session.Start();

                Assert.True(GameInfoManager.instance.AllDataLoaded);
                Assert.False(GameInfoManager.instance.PlayerInfo.IsInGuild);
                // With no guild loaded, no chat is requested.
                Assert.Equal(0, TestServer.Sent("ListTeamChatRequest"));
            }
        }

        [Fact]
        public void AReloadThatFindsNoGuildForgetsTheOldOne()
        {
            using (TestServer server = new TestServer("server-returning"))
            {
                Session session = Session.Start();
                Assert.True(GameInfoManager.instance.PlayerInfo.IsInGuild);

                // The guild dropped the player; a pack's card reloads the player's data.
                server.Answer("event_GetPlayerDataOther", server.Read("event_GetPlayerDataOther").Replace("\"guild\": \"G1\"", "\"guild\": \"\""));
                // Opening a pack reloads the player's data, which now carries an empty guild.
                session.Execute("click RewardPackButtonUI.ButtonClicked");
                session.Execute("click PackInfoPanel.OpenButton_Clicked");

                Assert.False(GameInfoManager.instance.PlayerInfo.IsInGuild);
            }
        }

        [Fact]
        public void DeniedLoginShowsTheReasonAndThePlayerId()
        {
            using (new TestServer().Answer("DeviceAuthenticationRequest", "{\"error\": {\"loginDenied\": \"MAINTENANCE\", \"playerId\": \"player-0001\"}}"))
            {
                string screen = Session.Start().Show();

                // A denied login shows the reason as a term key and the player id in an input, and
                // loading stops.
                Assert.Contains("LoginDeniedMessagePrefab(Clone)/Description_Text: MM_LoginFailed_Maintenance", screen);
                Assert.Contains("LoginDeniedMessagePrefab(Clone)/PlayerId_Input [input]: player-0001", screen);
                Assert.False(GameInfoManager.instance.AllDataLoaded);
            }
        }

        [Fact]
        public void FailedLoginShowsTheServerErrorAndLoadsNothing()
        {
            using (new TestServer().Answer("DeviceAuthenticationRequest", "{\"error\": {\"DETAILS\": \"UNRECOGNISED\"}}"))
            {
                string screen = Session.Start().Show();

                // A plain error shows as a server error message, no top bar appears and no panel
                // becomes active.
                Assert.Contains("Message_Text: SERVER ERROR: DETAILS : UNRECOGNISED", screen);
                Assert.DoesNotContain("PlayerName_Text", screen);
                Assert.False(GameInfoManager.instance.AllDataLoaded);
                Assert.Null(ImmortalUIManager.instance.ActivePanel);
            }
        }
    }
}
