// Stand-in for the GameSparks SDK's request classes: each Set* method fills the request's JSON, and Send
// hands it to the stand-in server, whose reply reaches the callback on the next frame.
using System;
using System.Collections.Generic;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api
{
    public class GSTypedRequest<TRequest, TResponse>
        where TRequest : GSTypedRequest<TRequest, TResponse>
        where TResponse : GSTypedResponse, new()
    {
        protected readonly GSRequestData request = new GSRequestData();

        protected GSTypedRequest() { request.AddString("@class", "." + GetType().Name); }

        protected TRequest Set(string key, object value)
        {
            request.BaseData[key] = value;
            return (TRequest)this;
        }

        /// <summary>The answer file's name, without ".json".</summary>
        protected virtual string StandInName => GetType().Name;

        public TRequest SetScriptData(GSRequestData scriptData) => Set("scriptData", scriptData.BaseData);

        public void Send(Action<TResponse> callback)
        {
            GSData answer = StandInServer.Answer(StandInName, request);
            StandInServer.Post(() => callback?.Invoke(new TResponse { response = answer }));
        }
    }

    public class GSTeamRequest<TRequest, TResponse> : GSTypedRequest<TRequest, TResponse>
        where TRequest : GSTeamRequest<TRequest, TResponse>
        where TResponse : GSTypedResponse, new()
    {
        public TRequest SetTeamId(string teamId) => Set("teamId", teamId);
        public TRequest SetTeamType(string teamType) => Set("teamType", teamType);
    }
}

namespace GameSparks.Api.Requests
{
    public class LogEventRequest : GSTypedRequest<LogEventRequest, LogEventResponse>
    {
        protected override string StandInName => request.GetString("eventKey");
        public LogEventRequest SetEventKey(string eventKey) => Set("eventKey", eventKey);
        public LogEventRequest SetEventAttribute(string key, string value) => Set(key, value);
        public LogEventRequest SetEventAttribute(string key, long value) => Set(key, value);
        public LogEventRequest SetEventAttribute(string key, GSData value) => Set(key, value?.BaseData);
    }

    public class DeviceAuthenticationRequest : GSTypedRequest<DeviceAuthenticationRequest, AuthenticationResponse>
    {
        public DeviceAuthenticationRequest SetDisplayName(string displayName) => Set("displayName", displayName);
    }

    public class AuthenticationRequest : GSTypedRequest<AuthenticationRequest, AuthenticationResponse>
    {
        public AuthenticationRequest SetUserName(string userName) => Set("userName", userName);
        public AuthenticationRequest SetPassword(string password) => Set("password", password);
    }

    public class GooglePlayConnectRequest : GSTypedRequest<GooglePlayConnectRequest, AuthenticationResponse>
    {
        public GooglePlayConnectRequest SetCode(string code) => Set("code", code);
        public GooglePlayConnectRequest SetDisplayName(string displayName) => Set("displayName", displayName);
        public GooglePlayConnectRequest SetRedirectUri(string redirectUri) => Set("redirectUri", redirectUri);
    }

    public class AccountDetailsRequest : GSTypedRequest<AccountDetailsRequest, AccountDetailsResponse> { }

    public class ChangeUserDetailsRequest : GSTypedRequest<ChangeUserDetailsRequest, ChangeUserDetailsResponse>
    {
        public ChangeUserDetailsRequest SetDisplayName(string displayName) => Set("displayName", displayName);
    }

    public class LeaderboardDataRequest : GSTypedRequest<LeaderboardDataRequest, LeaderboardDataResponse>
    {
        public LeaderboardDataRequest SetLeaderboardShortCode(string shortCode) => Set("leaderboardShortCode", shortCode);
        public LeaderboardDataRequest SetEntryCount(long entryCount) => Set("entryCount", entryCount);
    }

    public class GetLeaderboardEntriesRequest : GSTypedRequest<GetLeaderboardEntriesRequest, GetLeaderboardEntriesResponse>
    {
        public GetLeaderboardEntriesRequest SetLeaderboards(List<string> leaderboards) => Set("leaderboards", new List<object>(leaderboards));
    }

    public class GooglePlayBuyGoodsRequest : GSTypedRequest<GooglePlayBuyGoodsRequest, BuyVirtualGoodResponse>
    {
        public GooglePlayBuyGoodsRequest SetSignature(string signature) => Set("signature", signature);
        public GooglePlayBuyGoodsRequest SetSignedData(string signedData) => Set("signedData", signedData);
    }

    public class ListTeamsRequest : GSTypedRequest<ListTeamsRequest, ListTeamsResponse>
    {
        public ListTeamsRequest SetTeamTypeFilter(string teamTypeFilter) => Set("teamTypeFilter", teamTypeFilter);
        public ListTeamsRequest SetEntryCount(long entryCount) => Set("entryCount", entryCount);
    }

    public class GetTeamRequest : GSTeamRequest<GetTeamRequest, GetTeamResponse> { }
    public class JoinTeamRequest : GSTeamRequest<JoinTeamRequest, JoinTeamResponse> { }
    public class LeaveTeamRequest : GSTeamRequest<LeaveTeamRequest, LeaveTeamResponse> { }
    public class DropTeamRequest : GSTeamRequest<DropTeamRequest, DropTeamResponse> { }

    public class CreateTeamRequest : GSTeamRequest<CreateTeamRequest, CreateTeamResponse>
    {
        public CreateTeamRequest SetTeamName(string teamName) => Set("teamName", teamName);
    }

    public class ListTeamChatRequest : GSTeamRequest<ListTeamChatRequest, ListTeamChatResponse>
    {
        public ListTeamChatRequest SetEntryCount(long entryCount) => Set("entryCount", entryCount);
    }

    public class SendTeamChatMessageRequest : GSTeamRequest<SendTeamChatMessageRequest, SendTeamChatMessageResponse>
    {
        public SendTeamChatMessageRequest SetMessage(string message) => Set("message", message);
    }
}
