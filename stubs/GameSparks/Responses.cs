// Stand-in for the GameSparks SDK's response classes: typed views over the reply's JSON, read under the
// GameSparks key names ("error", "scriptData", "userId", "teams", ...).
using System;
using System.Collections.Generic;
using System.Linq;
using GameSparks.Core;

namespace GameSparks.Api
{
    public class GSTypedResponse
    {
        internal GSData response;

        public GSData BaseData => response;
        public string JSONString => response.JSON;
        public bool HasErrors => response.ContainsKey("error");
        public GSData Errors => response.GetGSData("error");
        public GSData ScriptData => response.GetGSData("scriptData");

        internal static IEnumerable<T> List<T>(GSData data, string key, Func<GSData, T> make) =>
            (data.GetGSDataList(key) ?? new List<GSData>()).Select(make).ToList();
    }
}

namespace GameSparks.Api.Responses
{
    public class LogEventResponse : GSTypedResponse { }
    public class ChangeUserDetailsResponse : GSTypedResponse { }
    public class GetLeaderboardEntriesResponse : GSTypedResponse { }
    public class BuyVirtualGoodResponse : GSTypedResponse { }
    public class JoinTeamResponse : GSTypedResponse { }
    public class LeaveTeamResponse : GSTypedResponse { }
    public class DropTeamResponse : GSTypedResponse { }
    public class CreateTeamResponse : GSTypedResponse { }
    public class SendTeamChatMessageResponse : GSTypedResponse { }

    public class AuthenticationResponse : GSTypedResponse
    {
        public string UserId => response.GetString("userId");
        public bool? NewPlayer => response.GetBoolean("newPlayer");
    }

    public class AccountDetailsResponse : GSTypedResponse
    {
        public string UserId => response.GetString("userId");
        public string DisplayName => response.GetString("displayName");
        public GSData Currencies => response.GetGSData("currencies");
    }

    public class LeaderboardDataResponse : GSTypedResponse
    {
        public IEnumerable<_LeaderboardData> Data => List(response, "data", d => new _LeaderboardData(d));

        public class _LeaderboardData
        {
            readonly GSData data;
            internal _LeaderboardData(GSData data) { this.data = data; }
            public long? Rank => data.GetLong("rank");
            public string UserId => data.GetString("userId");
            public string UserName => data.GetString("userName");
            public string Country => data.GetString("country");
            public IDictionary<string, object> JSONData => data.BaseData;
            public string GetStringValue(string key) => data.GetString(key);
        }
    }

    /// <summary>Also stands in for ListTeamsResponse, whose reply has the same "teams" shape.</summary>
    public class GetTeamResponse : GSTypedResponse
    {
        public IEnumerable<_Team> Teams => List(response, "teams", d => new _Team(d));

        public class _Team
        {
            readonly GSData data;
            internal _Team(GSData data) { this.data = data; }
            public string TeamId => data.GetString("teamId");
            public string TeamName => data.GetString("teamName");
            public string TeamType => data.GetString("teamType");
            public _Player Owner => new _Player(data.GetGSData("owner"));
            public IEnumerable<_Player> Members => List(data, "members", d => new _Player(d));

            public class _Player
            {
                readonly GSData data;
                internal _Player(GSData data) { this.data = data; }
                public string Id => data.GetString("id");
                public string DisplayName => data.GetString("displayName");
                public bool? Online => data.GetBoolean("online");
                public GSData ScriptData => data.GetGSData("scriptData");
            }
        }
    }

    public class ListTeamsResponse : GetTeamResponse { }

    public class ListTeamChatResponse : GSTypedResponse
    {
        public IEnumerable<_ChatMessage> Messages => List(response, "messages", d => new _ChatMessage(d));

        public class _ChatMessage
        {
            internal _ChatMessage(GSData data) { BaseData = data; }
            public GSData BaseData { get; }
            public string Message => BaseData.GetString("message");
            public string Who => BaseData.GetString("who");
            public string FromId => BaseData.GetString("fromId");
        }
    }
}
