// Stand-in for the GameSparks SDK's GS connection class. The Unity player's connection is replaced by
// StandInConnect (the host calls it once the first scene is loaded); the StandIn* members also let the
// host and tests choose the stand-in server's folder, see what was sent and push messages.
using System;
using System.Collections.Generic;
using GameSparks.Api.Messages;

namespace GameSparks.Core
{
    public static class GS
    {
        public static event Action<bool> GameSparksAvailable;

        /// <summary>The stand-in server's folder of answer files; null goes back to the default.</summary>
        public static string StandInFolder
        {
            get => StandInServer.Folder;
            set => StandInServer.folder = value;
        }

        /// <summary>Every request sent, in order: (event key or request type, request JSON).</summary>
        public static List<(string Name, string Json)> StandInSent => StandInServer.Sent;

        public static void StandInConnect() => GameSparksAvailable?.Invoke(true);

        /// <summary>Delivers, next frame, the push message in a JSON file: {"@class": ".ScriptMessage", ...}.</summary>
        public static void StandInDeliverMessage(string file) => GSMessage.Deliver(file);

        /// <summary>Forgets connection handlers, message listeners and sent requests (a fresh start for a test).</summary>
        public static void StandInReset()
        {
            GameSparksAvailable = null;
            ScriptMessage.Listener = null;
            TeamChatMessage.Listener = null;
            AchievementEarnedMessage.Listener = null;
            GlobalRankChangedMessage.Listener = null;
            StandInServer.Sent.Clear();
        }
    }
}
