/*
 * Drives the name, profile-editing and other-player profile flows end to end. Each test opens a
 * TestServer scope and sometimes overrides canned replies with Answer, or edits a canned reply got
 * from Read. It then starts a Session, issues text commands through Execute and captures screen
 * dumps with Show. Assertions check request JSON from GS.StandInSent or LastSent, screen lines of
 * the form "path: text", and singleton state such as Me and TutorialManager. Every test reads and
 * writes the same static singletons, so the class joins the "game" xUnit collection, which keeps
 * its tests from running in parallel with the rest of that collection.
 */
using System.Linq;
using GameSparks.Core;
using Host;
using LegendaryGlobals;
using Xunit;

using static Game.Tests.TestServer;

namespace Game.Tests
{
    /// <summary>Jobs "choose a name", "edit the profile" and "view a player's profile", through the host's scenes and loop.</summary>
    [Collection("game")]
    public class ProfileTests
    {
        /// <summary>
        /// Shortcut to the local player's extended data; tests read it after a save to prove the
        /// in-memory model changed, not only the screen.
        /// </summary>
        static PlayerDataExtended Me => GameInfoManager.instance.PlayerInfo.PlayerDataExtended;


        [Fact]
        public void ChosenNameShowsOnTheTopBarAndTheProfile()
        {
            // ChooseNameWindow is already open after a fresh start, so the first command can type
            // into it straight away.
            using (new TestServer())
            {
                Session session = Session.Start();
                session.Execute("type ChooseNameWindow.PlayerName Robert");
                session.Execute("click ChooseNameWindow.OkButtonClicked");
                session.Execute("click ImmortalUIManager.PlayerProfileButton_Clicked");
                string named = session.Show();
                // The rename goes through the profile panel's own command with its argument, and
                // the second dump checks that the top bar and the panel both follow the new name.
                session.Execute("click PlayerProfilePanel.ChangeName Roberta");
                string renamed = session.Show();

                // First throws if no ChangeUserDetailsRequest was recorded, so this also fails
                // when the OK click sent nothing.
                Assert.Contains("\"displayName\":\"Robert\"", GS.StandInSent.First(s => s.Name == "ChangeUserDetailsRequest").Json);
                Assert.Contains("ImmortalUI/PlayerName_Text: Robert", named);
                Assert.Contains("PlayerProfilePanel/Canvas_GO/PlayeName_Text: Robert", named);
                // A dump with no ChooseNameWindow line means the window closed once the name was
                // accepted.
                Assert.DoesNotContain("ChooseNameWindow", named);
                Assert.True(TutorialManager.instance.IsPartFinished(TUTORIAL_PART_ID.CHOOSE_YOUR_NAME));
                Assert.Contains("ImmortalUI/PlayerName_Text: Roberta", renamed);
                Assert.Contains("PlayerProfilePanel/Canvas_GO/PlayeName_Text: Roberta", renamed);
            }
        }

        [Fact]
        public void RefusedNameSwitchesTheOkButtonOffAndSendsNothing()
        {
            using (new TestServer())
            {
                Session session = Session.Start();
                session.Execute("type ChooseNameWindow.PlayerName Admin");
                // Execute returns the report of that one command; for a refused name its last line
                // says the OK button is switched off.
                string refused = session.Execute("click ChooseNameWindow.OkButtonClicked");
                string screen = session.Show();

                Assert.EndsWith("ChooseNameWindow_Prefab(Clone)/Ok_Button is switched off\n", refused);
                // The typed name stays in the input, and the next assertion proves no name request
                // went out.
                Assert.Contains("ChooseNameWindow_Prefab(Clone)/PlayerName [input]: Admin", screen);
                Assert.DoesNotContain(GS.StandInSent, s => s.Name == "ChangeUserDetailsRequest");
            }
        }

        [Fact]
        public void NameTheServerRefusesIsNotTaken()
        {
            // Answer returns the server, so it chains inside the using; this error reply makes the
            // server refuse the name.
            using (new TestServer().Answer("ChangeUserDetailsRequest", "{\"error\": {\"DISPLAY_NAME\": \"TAKEN\"}}"))
            {
                Session session = Session.Start();
                session.Execute("type ChooseNameWindow.PlayerName Robert");
                session.Execute("click ChooseNameWindow.OkButtonClicked");
                string screen = session.Show();

                // Server errors surface as a message of the form "SERVER ERROR: key : value". The
                // top bar keeps the default Guest name, the window keeps the typed text and the
                // tutorial step stays unfinished.
                Assert.Contains("Message_Text: SERVER ERROR: DISPLAY_NAME : TAKEN", screen);
                Assert.Contains("ImmortalUI/PlayerName_Text: Guest", screen);
                Assert.Contains("ChooseNameWindow_Prefab(Clone)/PlayerName [input]: Robert", screen);
                Assert.False(TutorialManager.instance.IsPartFinished(TUTORIAL_PART_ID.CHOOSE_YOUR_NAME));
            }
        }

        [Fact]
        public void EditedProfileIsSavedAndShown()
        {
            // The inventory reply lists two portraits, which gives the portrait chooser entries to
            // pick from; PortraitEntryUI#2 is expected to yield PORTRAIT_COMMON_2.
            using (new TestServer().Answer("event_GetItems", "{\"scriptData\": {\"results_data\": [{\"items\": [{\"itemId\": \"PORTRAIT_COMMON_1\", \"count\": 1}, {\"itemId\": \"PORTRAIT_COMMON_2\", \"count\": 1}]}]}}"))
            {
                Session session = Session.Start();
                session.Execute("click ImmortalUIManager.PlayerProfileButton_Clicked");
                session.Execute("click PlayerProfilePanel.EditPlayerProfileClicked");
                // Read before the edits: at the default xp the class chooser inside the edit
                // window is expected to be inactive.
                bool classOffered = ImmortalUIManager.instance.PlayerProfilePanel.EditPlayerProfileWindow_Temp.ChooseClass_GO.activeInHierarchy;
                session.Execute("click EditPlayerProfileWindow.ChangePortraitClicked");
                session.Execute("click PortraitEntryUI#2.ButtonClicked");
                session.Execute("click EditPlayerProfileWindow.ChangeCountryClicked");
                // Country entry #2 is expected to be CZ, shown on the panel as Czech Republic.
                session.Execute("click CountryEntryUI#2.ButtonClicked");
                session.Execute("type EditPlayerProfileWindow.Bio_Input Dragons beware.");
                // One step of the invite type from its default is expected to give
                // NO_GUILD_INVITES.
                session.Execute("click EditPlayerProfileWindow.NextGuildInviteType true");
                session.Execute("click EditPlayerProfileWindow.SaveChangesClicked");
                string screen = session.Show();

                Assert.False(classOffered);
                // EndsWith pins the field order of the saved event, and it also checks that
                // heroClass stays NONE when no class was offered.
                Assert.EndsWith("\"eventKey\":\"event_SavePlayerProfile\",\"playerPortrait\":\"PORTRAIT_COMMON_2\",\"playerBio\":\"Dragons beware.\","
                    + "\"playerCountry\":\"CZ\",\"guildInviteType\":\"NO_GUILD_INVITES\",\"heroClass\":\"NONE\"}", LastSent("event_SavePlayerProfile"));
                Assert.Contains("PlayerProfilePanel/Canvas_GO/PlayerBio_Text: Dragons beware.", screen);
                Assert.Contains("PlayerProfilePanel/Canvas_GO/PlayerCountry_Text: Czech Republic", screen);
                Assert.Contains("PlayerProfilePanel/Canvas_GO/GuildInvites_Text: NO_GUILD_INVITES", screen);
                Assert.DoesNotContain("EditPlayerWindowPrefab", screen);
                // The panel's portrait sprite is named after the item id, and the model's
                // PlayerPortraitId must match it too.
                Assert.Equal("PORTRAIT_COMMON_2", ImmortalUIManager.instance.PlayerProfilePanel.PlayerPortrait_Image.sprite.name);
                Assert.Equal(ITEM_ID.PORTRAIT_COMMON_2, Me.PlayerPortraitId);
            }
        }

        [Fact]
        public void ClassTeaserOpensTheClassChoiceOnceTheRankIsReached()
        {
            using (TestServer server = new TestServer())
            {
                // Read returns the canned reply text, and the edit raises xp from 0 to 50.
                // string.Replace changes nothing when the exact text is missing, so a reformatted
                // canned reply would silently leave xp at 0.
                server.Answer("event_GetPlayerDataOther", server.Read("event_GetPlayerDataOther").Replace("\"xp\": 0", "\"xp\": 50"));
                Session session = Session.Start();
                // The class teaser shows on start with no click needed.
                string teaser = session.Show();
                session.Execute("click ChooseClassTeaserWindow.ContinueClicked");
                bool classOffered = ImmortalUIManager.instance.PlayerProfilePanel.EditPlayerProfileWindow_Temp.ChooseClass_GO.activeInHierarchy;
                // Class entry #3 is expected to be MAGE; saving sends it and updates both the
                // panel and Me.
                session.Execute("click HeroClassEntryUI#3.ButtonClicked");
                session.Execute("click EditPlayerProfileWindow.SaveChangesClicked");
                string screen = session.Show();

                Assert.Contains("ChooseClassTeaserWindow/Description_Text: Choose Class!", teaser);
                Assert.True(classOffered);
                Assert.Contains("\"heroClass\":\"MAGE\"", LastSent("event_SavePlayerProfile"));
                // The class text is the term key HeroClass/MAGE rather than a translated word.
                Assert.Contains("PlayerProfilePanel/Canvas_GO/HeroClass_Text: HeroClass/MAGE", screen);
                Assert.Equal(HERO_CLASS.MAGE, Me.HeroClass);
            }
        }

        [Fact]
        public void ClassTeaserBelowTheRankOnlyCloses()
        {
            using (new TestServer())
            {
                Session session = Session.Start();
                string teaser = session.Show();
                session.Execute("click ChooseClassTeaserWindow.ContinueClicked");
                string screen = session.Show();

                // With xp left at 0 the teaser shows its term-key description, and Continue only
                // closes it: no class chooser and no profile panel appear.
                Assert.Contains("ChooseClassTeaserWindow/Description_Text: Term/ClassTeaserDesc", teaser);
                Assert.DoesNotContain("ChooseClassTeaserWindow", screen);
                Assert.DoesNotContain("HeroClassChooserWindow", screen);
                Assert.DoesNotContain("PlayerProfilePanel", screen);
            }
        }

        [Fact]
        public void GuildMembersRowShowsThatPlayersProfile()
        {
            // The server-returning reply set starts the player in guild G1, whose member row here
            // leads to player-0002, Bo.
            using (new TestServer("server-returning"))
            {
                Session session = Session.Start();
                session.Execute("click ImmortalUIManager.GuildButton_Clicked");
                session.Execute("click GuildChatPanel.GuildInfoButtonClicked");
                session.Execute("click GuildmemberEntryUI.Button_Clicked");
                string screen = session.Show();

                // The profile request names the clicked member, and every panel field checked
                // below comes from that player's reply, not from the local player.
                Assert.Contains("\"playerID\":\"player-0002\"", LastSent("event_GetPlayerDataOther"));
                Assert.Contains("PlayerProfilePanel/Canvas_GO/PlayeName_Text: Bo", screen);
                Assert.Contains("PlayerProfilePanel/Canvas_GO/PlayerBio_Text: Night owl.", screen);
                Assert.Contains("PlayerProfilePanel/Canvas_GO/PlayerRank_Text: RANK 10", screen);
                Assert.Contains("PlayerProfilePanel/Canvas_GO/PlayerCountry_Text: United Kingdom", screen);
                Assert.Contains("PlayerProfilePanel/Canvas_GO/HeroClass_Text: HeroClass/WARRIOR", screen);
                Assert.Contains("PlayerProfilePanel/Canvas_GO/GuildName_Text: G1", screen);
                Assert.Contains("PlayerProfilePanel/Canvas_GO/GuildPromotion_Text: GuildPromotion/SOLDIER", screen);
                Assert.Equal("PORTRAIT_COMMON_2", ImmortalUIManager.instance.PlayerProfilePanel.PlayerPortrait_Image.sprite.name);
            }
        }

        [Fact]
        public void AnotherPlayersSwipedDeckKeepsItsNameAndPowerWhenTheProfileShowsAgain()
        {
            using (TestServer server = new TestServer("server-returning"))
            {
                // An Answer keyed with a player id overrides the reply for player-0002 only. The
                // Replace closes Bo's first deck and appends a second deck, id 1, named Bo's
                // spare, with five empty cards, so its power should be 0.
                server.Answer("event_GetPlayerDataOther.player-0002", server.Read("event_GetPlayerDataOther.player-0002")
                    .Replace("\"card5\": \"\"}]", "\"card5\": \"\"}, {\"id\": 1, \"deckName\": \"Bo's spare\", \"card1\": \"\", \"card2\": \"\", \"card3\": \"\", \"card4\": \"\", \"card5\": \"\"}]"));
                Session session = Session.Start();
                session.Execute("click ImmortalUIManager.GuildButton_Clicked");
                session.Execute("click GuildChatPanel.GuildInfoButtonClicked");
                session.Execute("click GuildmemberEntryUI.Button_Clicked");
                // Swiping left moves the deck list to the second deck.
                session.Execute("click SwipePanel.Swipe LEFT");
                string swiped = session.Show();
                session.Execute("click PlayerProfilePanel.ViewGuildButton_Clicked");
                session.Execute("click GuildProfilePanel.BackButton_Clicked");
                string back = session.Show();

                // The swiped screen and the screen after the guild profile round trip must both
                // still show Bo's spare, so showing the profile again must not reset the deck.
                foreach (string screen in new[] { swiped, back })
                {
                    Assert.Contains("PlayerProfilePanel/Canvas_GO/DecksListUI/DeckName_Text: Bo's spare", screen);
                    Assert.Contains("PlayerProfilePanel/Canvas_GO/DecksListUI/DeckTotalPower_Text: Term/Power 0", screen);
                }
            }
        }
    }
}
