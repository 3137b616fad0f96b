// Stand-in for the GameSparks SDK's push message classes, each with the static Listener the game subscribes
// to. Deliver reads a message file ({"@class": ".ScriptMessage", "extCode": ..., "data": {...}}) and hands
// the message to its class's Listener on the next frame.
using System;
using System.IO;
using GameSparks.Core;
using UnityEngine;

namespace GameSparks.Api.Messages
{
    public class GSMessage
    {
        internal GSData data;

        public string JSONString => data.JSON;
        public GSData ScriptData => data.GetGSData("scriptData");
        public string Summary => data.GetString("summary");

        internal static void Deliver(string file)
        {
            GSData d = new GSRequestData(File.ReadAllText(file));
            switch (d.GetString("@class"))
            {
                case ".ScriptMessage": Post(ScriptMessage.Listener, d); break;
                case ".TeamChatMessage": Post(TeamChatMessage.Listener, d); break;
                case ".AchievementEarnedMessage": Post(AchievementEarnedMessage.Listener, d); break;
                case ".GlobalRankChangedMessage": Post(GlobalRankChangedMessage.Listener, d); break;
                default: Debug.LogError("Unknown message class " + d.GetString("@class") + " in " + file); break;
            }
        }

        static void Post<T>(Action<T> listener, GSData d) where T : GSMessage, new()
        {
            StandInServer.Post(() => listener?.Invoke(new T { data = d }));
        }
    }

    public class ScriptMessage : GSMessage
    {
        public static Action<ScriptMessage> Listener;
        public string ExtCode => data.GetString("extCode");
        public GSData Data => data.GetGSData("data");
    }

    public class TeamChatMessage : GSMessage
    {
        public static Action<TeamChatMessage> Listener;
        public string TeamType => data.GetString("teamType");
        public string Message => data.GetString("message");
        public string Who => data.GetString("who");
        public string FromId => data.GetString("fromId");
    }

    public class AchievementEarnedMessage : GSMessage
    {
        public static Action<AchievementEarnedMessage> Listener;
        public string AchievementName => data.GetString("achievementName");
        public string Title => data.GetString("title");
        public string SubTitle => data.GetString("subTitle");
        public string Currency6Earned => data.GetString("currency6Earned");
    }

    public class GlobalRankChangedMessage : GSMessage
    {
        public static Action<GlobalRankChangedMessage> Listener;
        public string LeaderboardName => data.GetString("leaderboardName");
        public _Score Them => new _Score(data.GetGSData("them"));

        public class _Score
        {
            readonly GSData data;
            internal _Score(GSData data) { this.data = data; }
            public string UserName => data.GetString("userName");
        }
    }
}
