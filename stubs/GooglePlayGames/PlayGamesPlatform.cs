// Stand-in for Google Play Games' PlayGamesPlatform: a plain sign-in stand-in (no Google services here).
// Signing in always succeeds as a fixed local test user (id "gp-standin-player", name from the setting
// GPG_STANDIN_PLAYER_NAME or "Player") and every server auth code asked for is a fresh non-empty one.
// Activate makes it UnityEngine.Social's active platform, so Social.localUser is this user.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;
        static int codes;

        public static bool DebugLogEnabled { get; set; }
        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

        readonly PlayGamesLocalUser user;

        PlayGamesPlatform() { user = new PlayGamesLocalUser(this); }

        /// <summary>
        /// The configuration is ignored in this stub, unlike Google Play Games, which uses it to
        /// set up what sign-in asks for.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration config) { instance = new PlayGamesPlatform(); }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return user; } }

        public bool IsAuthenticated() { return user.authenticated; }

        /// <summary>
        /// The callback runs before this returns, unlike Google Play Games, whose callback comes
        /// only after its sign-in flow ends.
        /// </summary>
        public void Authenticate(Action<bool, string> callback)
        {
            user.SignIn();
            callback?.Invoke(true, null);
        }

        public void Authenticate(ILocalUser who, Action<bool> callback)
        {
            user.SignIn();
            callback?.Invoke(true);
        }

        public string GetServerAuthCode() { return user.authenticated ? "gp-standin-auth-code-" + (++codes) : null; }

        public void GetAnotherServerAuthCode(bool reAuthenticateIfNeeded, Action<string> callback)
        {
            if (!user.authenticated && reAuthenticateIfNeeded)
                user.SignIn();
            callback?.Invoke(GetServerAuthCode());
        }
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        readonly PlayGamesPlatform platform;
        internal PlayGamesLocalUser(PlayGamesPlatform platform) { this.platform = platform; }

        public bool authenticated { get; private set; }
        public bool underage { get { return false; } }
        public string id { get { return authenticated ? "gp-standin-player" : string.Empty; } }
        public string userName
        {
            get
            {
                string name = Environment.GetEnvironmentVariable("GPG_STANDIN_PLAYER_NAME");
                return !authenticated ? string.Empty : string.IsNullOrEmpty(name) ? "Player" : name;
            }
        }

        internal void SignIn()
        {
            if (authenticated)
                return;
            authenticated = true;
            if (PlayGamesPlatform.DebugLogEnabled)
                Debug.Log("PlayGamesPlatform stand-in: signed in as " + userName);
        }

        public void Authenticate(Action<bool> callback) { platform.Authenticate(this, callback); }
    }
}
