/*
 * Drives guild scenarios through Session, whose Execute takes "click Component.Method [arg]" or
 * "type Component.Field text" commands and whose Show renders the UI as "path: text" lines. Most
 * tests run against a TestServer opened on a named scenario. Each test walks the screens a player
 * would, then checks one of three things: GS.StandInSent entries by Name and Json substrings, Show
 * output, or live fields on the ImmortalUIManager, MainMenuManager and GameInfoManager singletons.
 * Where the server's state must change mid-flow, a test reads a scenario answer, edits it with
 * string Replace and registers it again with Answer before the action that re-requests it. The
 * shared [Collection("game")] keeps xUnit from running these tests in parallel with each other,
 * because they all share those singleton instances.
 */
using System.Linq;
using GameSparks.Core;
using Host;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Jobs "guild membership", "guild management" and "guild chat", through the host's scenes and player loop:
    /// a guildless player of rank 5 (server-veteran) and the guildmaster of Ravens (server-guild).
    /// </summary>
    [Collection("game")]
    public class GuildTests
    {
        /// <summary>
        /// A GUILD team chat push. Both chat tests use it so the same body text can be found in
        /// Show output and in GameInfoManager.GuildChatMessages.
        /// </summary>
        const string Chat = "{\"@class\": \".TeamChatMessage\", \"teamType\": \"GUILD\", \"message\": \"Boss at nine?\", \"who\": \"Bo\", \"fromId\": \"player-0002\"}";

        /// <summary>The guildmaster's own guild profile, then the profile of its second member row (Bo, a baron).</summary>
        static Session OpenMember(string row = "GuildmemberEntryUI#2")
        {
            // The guild button opens the guild chat window, its info button opens the guild
            // profile, and the row click opens that member's player profile. A "#n" suffix picks
            // the nth instance of a component, and callers pass another row such as
            // GuildmemberEntryUI#3.
            Session session = Session.Start();
            session.Execute("click ImmortalUIManager.GuildButton_Clicked");
            session.Execute("click GuildChatPanel.GuildInfoButtonClicked");
            session.Execute("click " + row + ".Button_Clicked");
            return session;
        }

        /// <summary>
        /// No TestServer is opened here, unlike the other tests. The check relies on the join
        /// window's rank label and on no line carrying the "_Input [input]" suffix Show gives input
        /// fields.
        /// </summary>
        [Fact]
        public void BelowTheJoinRankTheGuildWindowIsLockedWithoutItsInputs()
        {
            Session session = Session.Start();
            session.Execute("click ImmortalUIManager.GuildButton_Clicked");
            string screen = session.Show();

            Assert.Contains("JoinGuildWindow/Canvas_GO/RankNeeded_Text: RANK 3", screen);
            Assert.DoesNotContain("_Input [input]", screen);
        }

        [Fact]
        public void AnOpenGuildFoundInTheListIsJoinedThenLeft()
        {
            using (TestServer server = new TestServer("server-veteran"))
            {
                // Keeps the scenario's original account answer. It is restored before leaving, so
                // the reload after the leave again reports an empty Guild.
                string guildless = server.Read("AccountDetailsRequest");
                Session session = Session.Start();
                session.Execute("click ImmortalUIManager.GuildButton_Clicked");
                // The list must show a Wolves entry, yet the unsuffixed JoinGuildEntryUI click
                // below lands on the Dragons profile.
                Assert.Contains("OfferedGuildsToJoinList_GO/JoinGuild_Entry_Prefab(Clone)/GuildName_Text: Wolves", session.Show());
                session.Execute("click JoinGuildEntryUI.Button_Clicked");

                string screen = session.Show();
                Assert.Contains("GuildProfilePanel/Canvas_GO/Guild_Name: Dragons", screen);
                Assert.Contains("Guildmembers_List_GO/GuildmemberEntry_Prefab(Clone)/PlayeName_Text: Cid", screen);
                // A visible Join button means this guild takes direct joins. Compare the
                // apply-only guild later, where it stays hidden.
                Assert.True(ImmortalUIManager.instance.GuildProfilePanel.Join_Button.gameObject.activeInHierarchy);

                // Once it took the join, the server names the guild in the player's account.
                server.Answer("AccountDetailsRequest", guildless.Replace("\"Guild\": \"\"", "\"Guild\": \"Dragons\""));
                // The edited account answer must be registered before this click, because the
                // client reloads the account after the join.
                session.Execute("click GuildProfilePanel.JoinGuildButton_Clicked");
                Assert.Contains(GS.StandInSent, s => s.Name == "JoinTeamRequest" && s.Json.Contains("\"Dragons\""));
                // A successful join sends the player to the store panel rather than leaving the
                // profile open.
                Assert.Same(MainMenuManager.instance.StoreWindow, ImmortalUIManager.instance.ActivePanel);

                session.Execute("click ImmortalUIManager.GuildButton_Clicked");
                // With a guild name in the account, the guild button now opens
                // MainMenu/GuildWindow, the chat window, instead of the join window.
                Assert.Contains("MainMenu/GuildWindow/Canvas_GO/GuildName_Text: Dragons", session.Show());

                session.Execute("click GuildChatPanel.GuildInfoButtonClicked");
                // A plain member gets a Leave button; the guildmaster test checks the opposite.
                Assert.True(ImmortalUIManager.instance.GuildProfilePanel.Leave_Button.gameObject.activeInHierarchy);
                server.Answer("AccountDetailsRequest", guildless);
                session.Execute("click GuildProfilePanel.LeaveGuildButton_Clicked");
                // Leaving goes through a yes/no PromptWindow. LeaveTeamRequest is only sent after
                // the yes.
                session.Execute("click PromptWindow.YesButtonClicked");
                Assert.Contains(GS.StandInSent, s => s.Name == "LeaveTeamRequest" && s.Json.Contains("\"Dragons\""));
                // False only because the account restored at the earlier step reports no guild on
                // the reload.
                Assert.False(GameInfoManager.instance.PlayerInfo.IsInGuild);
            }
        }

        [Fact]
        public void AJoinTheServerRefusesLeavesTheProfileUsable()
        {
            // Answer returns the server, so the chained call still yields the TestServer that the
            // using block disposes. The join is answered with an error object keyed by teamId.
            using (new TestServer("server-veteran").Answer("JoinTeamRequest", "{\"error\": {\"teamId\": \"FULL\"}}"))
            {
                Session session = Session.Start();
                session.Execute("click ImmortalUIManager.GuildButton_Clicked");
                session.Execute("click JoinGuildEntryUI.Button_Clicked");
                session.Execute("click GuildProfilePanel.JoinGuildButton_Clicked");

                // TestServer.Sent counts requests by name. Exactly one means the refused join is
                // not retried.
                Assert.Equal(1, TestServer.Sent("JoinTeamRequest"));
                // The loading overlay shown for the request must be hidden again after the error,
                // or the profile would stay blocked.
                Assert.False(ImmortalUIManager.instance.LoadingScreen.Loading_GO.activeInHierarchy);
                Assert.Same(ImmortalUIManager.instance.GuildProfilePanel, ImmortalUIManager.instance.ActivePanel);
                Assert.False(GameInfoManager.instance.PlayerInfo.IsInGuild);
            }
        }

        [Fact]
        public void AGuildFoundByNameThatTakesApplicationsGetsOne()
        {
            using (new TestServer("server-veteran"))
            {
                Session session = Session.Start();
                session.Execute("click ImmortalUIManager.GuildButton_Clicked");
                session.Execute("type JoinGuildPanel.Search_Input Foxes");
                session.Execute("click JoinGuildPanel.SearchButton_Clicked");
                // The search opens the found guild's profile directly, so the panel is read only
                // after it.
                GuildProfilePanel profile = ImmortalUIManager.instance.GuildProfilePanel;
                Assert.Contains("GuildProfilePanel/Canvas_GO/Guild_Description_Text: Ask first.", session.Show());
                // An apply-only guild hides Join; the Apply button is the way in.
                Assert.False(profile.Join_Button.gameObject.activeInHierarchy);

                session.Execute("click GuildProfilePanel.ApplyToJoinButton_Clicked");
                session.Execute("type PromptWindowInputField.Message_Input Let me in");
                // The prompt's confirm sends the typed text as the application message.
                session.Execute("click PromptWindowInputField.ButtonClicked");

                // The inbox message must carry the message type, the typed text, the target guild
                // and the sender's own id, player-0001.
                Assert.Contains(GS.StandInSent, s => s.Name == "event_SendInboxMessage" && s.Json.Contains("\"GUILD_APPLY_TO_JOIN\"")
                    && s.Json.Contains("\"Let me in\"") && s.Json.Contains("\"Foxes\"") && s.Json.Contains("\"player-0001\""));
                // The Apply button hides after sending, so one profile view cannot send a second
                // application.
                Assert.False(profile.ApplyToJoin_Button.gameObject.activeInHierarchy);
                Assert.Contains("Message_Text: Application to Foxes sent!", session.Show());
            }
        }

        [Fact]
        public void AGuildIsCreatedWithItsNameRecruitmentAndCountry()
        {
            using (new TestServer("server-veteran"))
            {
                Session session = Session.Start();
                session.Execute("click ImmortalUIManager.GuildButton_Clicked");
                // With false, this shows the create form rather than the join list; the next line
                // checks the form is active.
                session.Execute("click JoinGuildPanel.ShowJoinGuildWindow false");
                Assert.True(MainMenuManager.instance.JoinGuildWindow.CreateGuildWindow.activeInHierarchy);
                session.Execute("type JoinGuildPanel.GuildName_Input Owls");
                // One forward step through the recruitment types from the form's starting value;
                // the request below shows it lands on INVITE_ONLY.
                session.Execute("click JoinGuildPanel.NextRecruitmentType_Clicked true");
                session.Execute("click JoinGuildPanel.Location_Clicked");
                // The second country row, which the request below carries as GB.
                session.Execute("click CountryEntryUI#2.ButtonClicked");
                session.Execute("click JoinGuildPanel.CreateButton_Clicked");

                // The Json patterns have no spaces after colons, so they only match the compact
                // serialization the client sends. No description was typed, so the request carries
                // "No guild description" as the description.
                Assert.Contains(GS.StandInSent, s => s.Name == "CreateTeamRequest" && s.Json.Contains("\"teamId\":\"Owls\"")
                    && s.Json.Contains("\"recruitmentType\":\"INVITE_ONLY\"") && s.Json.Contains("\"nationality\":\"GB\"") && s.Json.Contains("\"No guild description\""));
                Assert.Same(MainMenuManager.instance.StoreWindow, ImmortalUIManager.instance.ActivePanel);
            }
        }

        [Fact]
        public void AReopenedCreateWindowSendsTheOpenRecruitmentItShows()
        {
            using (new TestServer("server-veteran"))
            {
                Session session = Session.Start();
                session.Execute("click ImmortalUIManager.GuildButton_Clicked");
                session.Execute("click JoinGuildPanel.ShowJoinGuildWindow false");
                // A step made here is dropped when the window is left for the store and opened
                // again.
                session.Execute("click JoinGuildPanel.NextRecruitmentType_Clicked true");
                session.Execute("click ImmortalUIManager.StoreButton_Clicked");
                session.Execute("click ImmortalUIManager.GuildButton_Clicked");
                session.Execute("click JoinGuildPanel.ShowJoinGuildWindow false");
                session.Execute("type JoinGuildPanel.GuildName_Input Owls");
                // After reopening, the label shows OPEN. The request below must send that same
                // value rather than the step taken before leaving.
                Assert.Contains("JoinGuildWindow/Canvas_GO/RecruitmentType_Text: RecruitmentType/OPEN", session.Show());
                session.Execute("click JoinGuildPanel.CreateButton_Clicked");

                // TestServer.LastSent returns the body of the latest request of that name.
                Assert.Contains("\"recruitmentType\":\"OPEN\"", TestServer.LastSent("CreateTeamRequest"));
            }
        }

        [Fact]
        public void AGuildWithoutANameIsRefusedBeforeAnyRequest()
        {
            using (new TestServer("server-veteran"))
            {
                Session session = Session.Start();
                session.Execute("click ImmortalUIManager.GuildButton_Clicked");
                session.Execute("click JoinGuildPanel.ShowJoinGuildWindow false");
                // The name field is left empty.
                session.Execute("click JoinGuildPanel.CreateButton_Clicked");

                Assert.Contains("ImmortalUI/NotificationPanel/Message_Text: Enter Guild Name!", session.Show());
                // The empty name is caught on the client: a notification appears and no
                // CreateTeamRequest reaches GS.StandInSent.
                Assert.DoesNotContain(GS.StandInSent, s => s.Name == "CreateTeamRequest");
            }
        }

        [Fact]
        public void RankThreeMayJoinButNotCreate()
        {
            using (TestServer server = new TestServer("server-veteran"))
            {
                // Lowering xp from 50 to 18 drops the veteran from rank 5 to rank 3, which is
                // enough to join but not to create.
                server.Answer("event_GetPlayerDataOther", server.Read("event_GetPlayerDataOther").Replace("\"xp\": 50", "\"xp\": 18"));
                Session session = Session.Start();
                session.Execute("click ImmortalUIManager.GuildButton_Clicked");
                // Asking for the create form (false) at rank 3 keeps the join list active, keeps
                // the create form hidden and shows the rank message.
                session.Execute("click JoinGuildPanel.ShowJoinGuildWindow false");

                JoinGuildPanel panel = MainMenuManager.instance.JoinGuildWindow;
                Assert.True(panel.JoinGuildWindow.activeInHierarchy);
                Assert.False(panel.CreateGuildWindow.activeInHierarchy);
                Assert.Contains("Message_Text: You need to be at least Rank 5 to create new guild!", session.Show());
            }
        }

        [Fact]
        public void TheGuildmasterInvitesAnApplicantFromHisProfile()
        {
            using (new TestServer("server-guild"))
            {
                Session session = Session.Start();
                session.Execute("click ImmortalUIManager.InboxButton_Clicked");
                // The guildmaster opens an inbox message; its first prompt button opens the
                // sender's player profile.
                session.Execute("click InboxMessageEntryUI.OpenButtonClicked");
                session.Execute("click PromptWindowAdvanced.FirstButtonClicked");
                PlayerProfilePanel profile = ImmortalUIManager.instance.PlayerProfilePanel;
                // The invite control shows on the profile of a player outside the guild.
                Assert.True(profile.InviteToGuild_GO.activeInHierarchy);

                session.Execute("click PlayerProfilePanel.InviteToGuild_Clicked");
                // The prompt is confirmed without typing a message.
                session.Execute("click PromptWindowInputField.ButtonClicked");

                Assert.Contains(GS.StandInSent, s => s.Name == "event_SendInboxMessage" && s.Json.Contains("\"GUILD_INVITATION\"")
                    && s.Json.Contains("\"Ravens\"") && s.Json.Contains("\"player-0004\""));
                // The invite control hides after sending, so the same profile view cannot invite
                // twice.
                Assert.False(profile.InviteToGuild_GO.activeInHierarchy);
                Assert.Contains("Message_Text: Dee invited to your guild!", session.Show());
            }
        }

        [Fact]
        public void TheGuildmasterDisbandsTheGuild()
        {
            using (new TestServer("server-guild"))
            {
                Session session = Session.Start();
                session.Execute("click ImmortalUIManager.GuildButton_Clicked");
                session.Execute("click GuildChatPanel.GuildInfoButtonClicked");
                GuildProfilePanel profile = ImmortalUIManager.instance.GuildProfilePanel;
                // The guildmaster gets Drop instead of Leave.
                Assert.True(profile.DropGuild_Button.gameObject.activeInHierarchy);
                Assert.False(profile.Leave_Button.gameObject.activeInHierarchy);

                session.Execute("click GuildProfilePanel.DropGuildButton_Clicked");
                session.Execute("click PromptWindow.YesButtonClicked");

                Assert.Contains(GS.StandInSent, s => s.Name == "DropTeamRequest" && s.Json.Contains("\"Ravens\""));
                // After the drop is confirmed, the client returns to the store panel, as it does
                // after a join.
                Assert.Same(MainMenuManager.instance.StoreWindow, ImmortalUIManager.instance.ActivePanel);
            }
        }

        [Fact]
        public void TheGuildmastersEditIsSavedAndShownOnTheProfile()
        {
            using (new TestServer("server-guild"))
            {
                Session session = Session.Start();
                session.Execute("click ImmortalUIManager.GuildButton_Clicked");
                session.Execute("click GuildChatPanel.GuildInfoButtonClicked");
                session.Execute("click GuildProfilePanel.EditGuildButton_Clicked");
                session.Execute("type EditGuildProfileWindow.Description_Input Ravens fly at dawn.");
                // With false, the invite type steps backwards, which here gives APPLY_TO_JOIN.
                session.Execute("click EditGuildProfileWindow.NextGuildInviteType false");
                session.Execute("click EditGuildProfileWindow.SaveChangesClicked");

                // The nationality is not edited, so the saved profile carries the existing CZ
                // along with the new description and type.
                Assert.Contains(GS.StandInSent, s => s.Name == "event_SaveGuildProfile" && s.Json.Contains("\"Ravens fly at dawn.\"")
                    && s.Json.Contains("\"APPLY_TO_JOIN\"") && s.Json.Contains("\"CZ\""));
                string screen = session.Show();
                Assert.Contains("GuildProfilePanel/Canvas_GO/Guild_Description_Text: Ravens fly at dawn.", screen);
                Assert.Contains("GuildProfilePanel/Canvas_GO/Guild_InviteType_Text: RecruitmentType/APPLY_TO_JOIN", screen);
                // The edit window must be gone from the screen after saving, while the profile
                // already shows the new values without a reload step in the test.
                Assert.DoesNotContain("EditGuildWindowPrefab", screen);
            }
        }

        [Fact]
        public void APromotedMemberMovesUpAndHisRowWithHim()
        {
            using (new TestServer("server-guild"))
            {
                Session session = OpenMember();
                // The member starts as BARON.
                Assert.Contains("PlayerProfilePanel/Canvas_GO/GuildPromotion_Text: GuildPromotion/BARON", session.Show());
                session.Execute("click PlayerProfilePanel.PromoteButton_Clicked");

                // The request names the member, the old and new rank and the action type
                // PROMOTION.
                Assert.Contains(GS.StandInSent, s => s.Name == "event_GuildPromote" && s.Json.Contains("\"player-0002\"") && s.Json.Contains("\"promotionFrom\":\"BARON\"")
                    && s.Json.Contains("\"promotionTo\":\"JUDGE\"") && s.Json.Contains("\"PROMOTION\""));
                Assert.Contains("PlayerProfilePanel/Canvas_GO/GuildPromotion_Text: GuildPromotion/JUDGE", session.Show());
                // After one promotion the button is left non-interactable for this profile view.
                Assert.False(ImmortalUIManager.instance.PlayerProfilePanel.Promotion_Button.interactable);

                session.Execute("click ImmortalUIManager.GuildButton_Clicked");
                session.Execute("click GuildChatPanel.GuildInfoButtonClicked");
                // GetComponentsInChildren yields labels in hierarchy order. Keeping only the title
                // and name labels therefore gives one title, name pair per row, top to bottom.
                string[] rows = ImmortalUIManager.instance.GuildProfilePanel.Guildmembers_List_GO.GetComponentsInChildren<UnityEngine.UI.Text>()
                    .Where(t => t.name == "TitleName_Text" || t.name == "PlayeName_Text").Select(t => t.text).ToArray();
                // The rows are ordered by rank after the guild profile is reopened: guildmaster,
                // then the promoted JUDGE, then the SOLDIER.
                Assert.Equal(new[] { "GuildPromotion/GUILDMASTER", "Guest", "GuildPromotion/JUDGE", "Bo", "GuildPromotion/SOLDIER", "Cid" }, rows);
            }
        }

        [Fact]
        public void TheLowestRankCannotBeDemotedFurther()
        {
            using (TestServer server = new TestServer("server-guild"))
            {
                // Renaming SOLDIER to SLAVE in the team answer makes the third row hold the lowest
                // rank.
                server.Answer("GetTeamRequest", server.Read("GetTeamRequest").Replace("\"SOLDIER\"", "\"SLAVE\""));
                OpenMember("GuildmemberEntryUI#3");

                PlayerProfilePanel profile = ImmortalUIManager.instance.PlayerProfilePanel;
                Assert.Equal("GuildPromotion/SLAVE", profile.GuildPromotion_Text.text);
                // At the lowest rank, Demote is disabled while Promote stays enabled.
                Assert.False(profile.Demotion_Button.interactable);
                Assert.True(profile.Promotion_Button.interactable);
            }
        }

        [Fact]
        public void AKickedMemberLeavesTheGuild()
        {
            using (TestServer server = new TestServer("server-guild"))
            {
                Session session = OpenMember();
                session.Execute("click PlayerProfilePanel.KickButton_Clicked");
                session.Execute("click PromptWindow.YesButtonClicked");

                Assert.Contains(GS.StandInSent, s => s.Name == "event_KickPlayerFromGuild" && s.Json.Contains("\"player-0002\"") && s.Json.Contains("\"Ravens\""));
                // After the kick is confirmed, the guild window is active again.
                Assert.Same(MainMenuManager.instance.GuildWindow, ImmortalUIManager.instance.ActivePanel);

                // The server tells every member, the guildmaster too.
                server.Push(session, "{\"@class\": \".ScriptMessage\", \"extCode\": \"GuildKickedMessage\", \"data\": {\"playerId\": \"player-0002\", \"playerName\": \"Bo\"}}");
                Assert.Null(GameInfoManager.instance.PlayerInfo.GuildInfo.GetGuildMember("player-0002"));
                Assert.Contains("Message_Text: Bo have been kicked out of the Guild!", session.Show());
            }
        }

        [Fact]
        public void GrantingLeadershipAsksTheServerAndGoesHome()
        {
            using (new TestServer("server-guild"))
            {
                Session session = OpenMember();
                session.Execute("click PlayerProfilePanel.GrandLeadershipButton_Clicked");
                session.Execute("click PromptWindow.YesButtonClicked");

                Assert.Contains(GS.StandInSent, s => s.Name == "event_GrantGuildLeadership" && s.Json.Contains("\"player-0002\"") && s.Json.Contains("\"Ravens\""));
                Assert.Same(MainMenuManager.instance.StoreWindow, ImmortalUIManager.instance.ActivePanel);
                // Two account loads: one at start and one reload after leadership passes.
                Assert.Equal(2, GS.StandInSent.Count(s => s.Name == "AccountDetailsRequest"));

                // The reloaded account keeps the decks: the store fills its packs again.
                RewardPackButtonUI pack = MainMenuManager.instance.StoreWindow.GetComponentInChildren<RewardPackButtonUI>();
                session.Execute("click ImmortalUIManager.StoreButton_Clicked");
                // Assert.True(pack == null) uses Unity's overloaded ==, which is true for a
                // destroyed object. Assert.Null would only see the non-null C# reference.
                Assert.True(pack == null);
                // A new pack button exists, so the reloaded account still fills the store.
                Assert.NotNull(MainMenuManager.instance.StoreWindow.GetComponentInChildren<RewardPackButtonUI>());
            }
        }

        [Fact]
        public void TheChatShowsItsHistorySendsAndReceives()
        {
            using (TestServer server = new TestServer("server-guild"))
            {
                Session session = Session.Start();
                session.Execute("click ImmortalUIManager.GuildButton_Clicked");
                string screen = session.Show();
                // The history shows a system entry, rendered as its Term/PlayerJoined key, and a
                // player entry.
                Assert.Contains("myScroller/Container/SystemMessageEntryPrefab(Clone)/Body_Text: Term/PlayerJoined", screen);
                Assert.Contains("myScroller/Container/PlayerMessageEntryPrefab(Clone)/Body_Text: Welcome, Cid!", screen);

                session.Execute("type GuildChatPanel.ChatMessageInput Hello all");
                // Typing into the chat input sends straight away, with the text and the guild
                // name.
                Assert.Contains(GS.StandInSent, s => s.Name == "SendTeamChatMessageRequest" && s.Json.Contains("\"Hello all\"") && s.Json.Contains("\"Ravens\""));
                Assert.Equal("", MainMenuManager.instance.GuildWindow.ChatMessageInput.text);
                // Typing with no text must not send. The count stays at one.
                session.Execute("type GuildChatPanel.ChatMessageInput");
                Assert.Equal(1, TestServer.Sent("SendTeamChatMessageRequest"));

                server.Push(session, Chat);
                Assert.Contains("myScroller/Container/PlayerMessageEntryPrefab(Clone)/Body_Text: Boss at nine?", session.Show());
                // A pushed message is both rendered and appended to
                // GameInfoManager.GuildChatMessages.
                Assert.Equal("Boss at nine?", GameInfoManager.instance.GuildChatMessages.Last().Body);
            }
        }

        [Fact]
        public void MessagesArrivingElsewhereCountOnTheGuildButtonUntilTheChatOpens()
        {
            using (TestServer server = new TestServer("server-guild"))
            {
                Session session = Session.Start();
                // Two pushes arrive while the chat window is closed, so each adds to the guild
                // button's count label: 2.
                server.Push(session, Chat);
                server.Push(session, Chat);
                Assert.Contains("ImmortalUI/GuildMessageCountLabel/Count_Text: 2", session.Show());

                session.Execute("click ImmortalUIManager.GuildButton_Clicked");
                // Opening the chat removes the count label from the screen entirely.
                Assert.DoesNotContain("GuildMessageCountLabel", session.Show());
                // Both pushed messages show up in the chat, counted as Show lines with that body.
                Assert.Equal(2, session.Show().Split('\n').Count(l => l.Contains("Body_Text: Boss at nine?")));
            }
        }
    }
}
