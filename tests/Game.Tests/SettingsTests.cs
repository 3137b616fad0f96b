/*
 * Drives the settings panel, the Google Play link and reload, the rate-me reward, the share
 * buttons and the UI kit's character select. Each test runs inside its own TestServer scope with a
 * fresh Session, and Execute commands play the part of user input. Results are checked through
 * Show dumps, recorded requests, PlayerPrefs, the audio mixer, the opened-URL hook and
 * NativeShare.LastShared. These are all static, which is why the class sits in the "game"
 * collection.
 */
using System.Linq;
using DuloGames.UI;
using GameSparks.Core;
using Host;
using UnityEngine;
using Xunit;

using static Game.Tests.TestServer;

namespace Game.Tests
{
    /// <summary>Jobs "settings", "reload and link", "rate me", "share" and the UI kit's character select, through the host's scenes and loop.</summary>
    [Collection("game")]
    public class SettingsTests
    {

        [Fact]
        public void SettingsChangeTheSoundTheLanguageAndTheCombatEffects()
        {
            using (new TestServer())
            {
                Session session = Session.Start();
                session.Execute("click SettingsPanel.ShowPanel");
                // Dumped before any change, to check that the panel shows the player's id in its
                // input.
                string screen = session.Show();
                // The slider values are passed as command arguments and must reach the mixer
                // unchanged.
                session.Execute("click SettingsPanel.OnSoundValueChanged -80");
                session.Execute("click SettingsPanel.OnMusicValueChanged -20");
                session.Execute("click SettingsPanel.ToggleLowerQualityEffects true");
                session.Execute("click SettingsPanel.ChangeLanguageClicked");
                session.Execute("click CountryEntryUI#2.ButtonClicked");
                session.Execute("click SettingsPanel.BackButton_Clicked");

                Assert.Contains("SettingsPanel/Canvas_GO/PlayerId_Input [input]: player-0001", screen);
                // AudioMixer.GetFloat returns false when the exposed parameter is missing, so both
                // the lookup and the value must hold.
                Assert.True(AudioManager.instance.Mixer.GetFloat("VolumeSound", out float sound) && sound == -80);
                Assert.True(AudioManager.instance.Mixer.GetFloat("VolumeMusic", out float music) && music == -20);
                // The sound level is also written to PlayerPrefs under the same key, so it
                // persists beyond the session.
                Assert.Equal(-80, PlayerPrefs.GetFloat("VolumeSound"));
                // The lower-quality toggle is stored as 1 in the local player info.
                Assert.Equal(1, GameInfoManager.instance.PlayerInfo.PlayerInfoLocal.IsCombatSimplified);
                // In the language list, country entry #2 is expected to be CZ, applied to the
                // localization manager and saved in PlayerPrefs.
                Assert.Equal("CZ", I2.Loc.LocalizationManager.CurrentLanguage);
                Assert.Equal("CZ", PlayerPrefs.GetString("Language"));
                // Back leaves the store window as the active panel, the same panel a normal start
                // reaches.
                Assert.Same(MainMenuManager.instance.StoreWindow, ImmortalUIManager.instance.ActivePanel);
            }
        }

        [Fact]
        public void RedeemedCodeAndBetaPurchasesAreGiven()
        {
            using (new TestServer())
            {
                Session session = Session.Start();
                session.Execute("click SettingsPanel.ShowPanel");
                // Typing into RedeemInput is enough to send the claim; no button click follows.
                session.Execute("type SettingsPanel.RedeemInput WELCOME");
                string redeemed = session.Show();
                session.Execute("type SettingsPanel.ClaimBetaInappPurchases_Input beta-0001");
                string claimed = session.Show();

                Assert.Contains("\"codeId\":\"WELCOME\"", LastSent("event_ClaimRedeemCode"));
                // Gems are expected at 150 after the code, against 100 in the empty-code test.
                Assert.Contains("ImmortalUI/Gems_Label/Amount_Text: 150", redeemed);
                Assert.Contains("\"betaPlayerUID\":\"beta-0001\"", LastSent("event_ClaimBetaInappPurchases"));
                Assert.Contains("Message_Text: Beta purchases successfuly claimed!", claimed);
            }
        }

        [Fact]
        public void EmptyRedeemCodeIsRefusedAndGivesNothing()
        {
            using (new TestServer())
            {
                Session session = Session.Start();
                session.Execute("click SettingsPanel.ShowPanel");
                // A type command with no text submits an empty code.
                session.Execute("type SettingsPanel.RedeemInput");
                string screen = session.Show();

                // The refusal shows as a server error, gems stay at 100 and no reward window
                // opens.
                Assert.Contains("Message_Text: SERVER ERROR: code : UNKNOWN", screen);
                Assert.Contains("ImmortalUI/Gems_Label/Amount_Text: 100", screen);
                Assert.DoesNotContain("TreasureRewardsUI", screen);
            }
        }

        [Fact]
        public void LinkingWithGooglePlayAndBackReloadsThePlayer()
        {
            using (TestServer server = new TestServer())
            {
                // With newPlayer false the start shows the link prompt that is captured next.
                server.Answer("DeviceAuthenticationRequest", server.Read("DeviceAuthenticationRequest").Replace("\"newPlayer\": true", "\"newPlayer\": false"));
                Session session = Session.Start();
                string prompt = session.Show();
                // Set after the start so the link reload gets replies that differ from the first
                // load: name Ayla, 700 gems and a new player id.
                server.Answer("AccountDetailsRequest", server.Read("AccountDetailsRequest").Replace("Guest", "Ayla").Replace("\"GEMS\": 100", "\"GEMS\": 700"));
                server.Answer("GooglePlayConnectRequest", server.Read("GooglePlayConnectRequest").Replace("player-0001", "player-0003"));
                session.Execute("click NotificationPanel.ActionButton_Clicked");
                string linked = session.Show();
                // Read here because the later settings click changes LOGGED_WITH.
                string loggedWith = PlayerPrefs.GetString("LOGGED_WITH");
                session.Execute("click SettingsPanel.ShowPanel");
                // From settings this click is expected to switch back to device login. That sends
                // a second DeviceAuthenticationRequest and sets LOGGED_WITH back to DEVICE_ID.
                session.Execute("click SettingsPanel.LinkGooglePlayClicked");

                Assert.Contains("Message_Text: Link your account to prevent loss of progress!", prompt);
                Assert.Contains(GS.StandInSent, s => s.Name == "GooglePlayConnectRequest");
                Assert.Equal("GOOGLE_PLAY", loggedWith);
                Assert.Contains("ImmortalUI/PlayerName_Text: Ayla", linked);
                Assert.Contains("ImmortalUI/Gems_Label/Amount_Text: 700", linked);
                Assert.Equal(2, GS.StandInSent.Count(s => s.Name == "DeviceAuthenticationRequest"));
                Assert.Equal("DEVICE_ID", PlayerPrefs.GetString("LOGGED_WITH"));
                Assert.Same(MainMenuManager.instance.StoreWindow, ImmortalUIManager.instance.ActivePanel);
            }
        }

        [Fact]
        public void RateMeGivesItsRewardAndAHighRatingOpensTheStorePage()
        {
            using (TestServer server = new TestServer())
            {
                // Raises xp from 0 to 50 for the rate-me flow, using the same edit as the class
                // test.
                server.Answer("event_GetPlayerDataOther", server.Read("event_GetPlayerDataOther").Replace("\"xp\": 0", "\"xp\": 50"));
                Session session = Session.Start();
                session.Execute("click ImmortalUIManager.InboxButton_Clicked");
                session.Execute("click InboxRateMeEntryUI.OpenClicked");
                session.Execute("click RateMeWindow.ClaimRewardClicked");
                string claimed = session.Show();
                session.Execute("click RateMeWindow.CloseClicked");
                session.Execute("click ImmortalUIManager.CardsButton_Clicked");
                // A two-star rating must open no URL, so the value is taken before the four-star
                // click.
                session.Execute("click RateMeStarsChooser.StarClicked 2");
                string lowRating = Application.StandInOpenedUrl;
                session.Execute("click RateMeStarsChooser.StarClicked 4");

                Assert.Contains(GS.StandInSent, s => s.Name == "event_RateMeClaimReward");
                Assert.Contains("ImmortalUI/Gems_Label/Amount_Text: 188", claimed);
                Assert.Contains("RateMeWindowPrefab(Clone)/ClaimButton_Text: RateMe/RewardClaimed", claimed);
                Assert.Null(lowRating);
                // Four stars record the rate click in the event and in the model, and open the
                // Play Store page for Application.identifier.
                Assert.Contains("\"rateButtonClicked\":1", LastSent("event_RateMeClicked"));
                Assert.Equal("https://play.google.com/store/apps/details?id=" + Application.identifier, Application.StandInOpenedUrl);
                Assert.Equal(1, (int)GameInfoManager.instance.PlayerInfo.PlayerDataExtended.RateMeRateButtonClicked);
            }
        }

        [Fact]
        public void ShareButtonsShareTheGameAndTheGuild()
        {
            using (new TestServer("server-returning"))
            {
                Session session = Session.Start();
                session.Execute("click ShareButton.Open");
                // The game's share text is taken before the guild share replaces
                // NativeShare.LastShared.
                string game = NativeShare.LastShared.Text;
                session.Execute("click ImmortalUIManager.GuildButton_Clicked");
                session.Execute("click GuildChatPanel.GuildInfoButtonClicked");
                session.Execute("click GuildProfilePanel.ShareButton_Clicked");

                Assert.Contains("my username is Ayla.", game);
                Assert.StartsWith("This game is awesome! Come join our guild G1! My username is Ayla.", NativeShare.LastShared.Text);
            }
        }

        [Fact]
        public void MouseDownSelectsACharacterWithInfoOnly()
        {
            using (new TestServer())
            {
                Session session = Session.Start();
                // Mouse-down on character #2 leaves Selected null; the unnumbered one, named
                // Character, becomes selected.
                session.Execute("click Demo_CharacterSelectChar#2.OnMouseDown");
                MonoBehaviour withoutInfo = Demo_CharacterSelectMgr.instance.Selected;
                session.Execute("click Demo_CharacterSelectChar.OnMouseDown");

                Assert.Null(withoutInfo);
                Assert.Equal("Character", Demo_CharacterSelectMgr.instance.Selected.name);
            }
        }
    }
}
