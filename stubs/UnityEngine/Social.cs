// Stand-in for the Unity engine's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): sign-in is a
// plain stand-in. The default local user signs in at once with success; a platform stand-in (Google Play
// Games) plugs itself in through Social.Active.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
        bool underage { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void Authenticate(ILocalUser user, Action<bool> callback);
    }

    public class Local : ISocialPlatform
    {
        readonly LocalUser user = new LocalUser();
        public ILocalUser localUser { get { return user; } }
        public void Authenticate(ILocalUser user, Action<bool> callback) { user.Authenticate(callback); }
    }

    public class LocalUser : ILocalUser
    {
        public string userName { get { return "Player"; } }
        public string id { get { return "local-" + SystemInfo.deviceUniqueIdentifier; } }
        public bool underage { get { return false; } }
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback?.Invoke(true);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static SocialPlatforms.ISocialPlatform active;

        public static SocialPlatforms.ISocialPlatform Active
        {
            get { return active ??= new SocialPlatforms.Local(); }
            set { active = value; }
        }

        public static SocialPlatforms.ILocalUser localUser { get { return Active.localUser; } }
    }
}
