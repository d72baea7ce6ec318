// Stand-in for the PlayFab Unity SDK (PlayFabClientAPI, PlayFabAdminAPI, PlayFabSettings, PlayFabError; PlayFab's
// web service, not available here): one in-memory service for the run. Login with a custom id succeeds, making the
// account on first login with a PlayFabId derived from the custom id. Each login sets the account's location to the
// country of PlayFabSettings.LoginCountry (none when unset). Display name, avatar url, user publisher data,
// title data and statistics are kept here, and leaderboards are built from the statistics written, so every answer
// comes from what the game itself wrote. Google sign-in never succeeds (no Google account is signed in). Each call
// answers through its callbacks on the next frame, as the real SDK does when its web request returns.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using PlayFab.AdminModels;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    public enum PlayFabErrorCode
    {
        ConnectionError, NotAuthenticated, AccountNotFound, InvalidGoogleToken, InvalidReceipt, StatisticNameConflict
    }

    public class PlayFabError
    {
        public PlayFabErrorCode Error;
        public string ErrorMessage, ApiEndpoint;
        public string GenerateErrorReport() => ApiEndpoint + ": " + ErrorMessage;
    }

    public static class PlayFabSettings
    {
        public static string TitleId { get; set; }
        // Stand-in only: the country this device logs in from, a CountryCode name such as "US"; null for none.
        // The service takes a player's location from the login, so this stands for where the device is.
        public static string LoginCountry;
    }

    // The service's state for the run; it answers calls on a later frame.
    internal static class PlayFabServer
    {
        internal class Account
        {
            public string Id, DisplayName, AvatarUrl;
            public CountryCode? Country;
            public DateTime Created = DateTime.UtcNow;
            public readonly Dictionary<string, string> PublisherData = new Dictionary<string, string>();
            public readonly Dictionary<string, int> Statistics = new Dictionary<string, int>();
        }

        static readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();   // by PlayFabId
        internal static readonly List<string> StatisticNames = new List<string>();
        internal static Account Player;   // the account logged in on this device
        internal static int EventCount;
        static PlayFabServer()
        {
            // A new app start has no session; the service keeps its data.
            Engine.Booted += () => Player = null;
        }

        internal static void Answer<T>(Func<object> handle, Action<T> ok, Action<PlayFabError> fail, bool login, string api) =>
            Engine.Later(() =>
            {
                object answer = Application.internetReachability == NetworkReachability.NotReachable
                    ? Error(PlayFabErrorCode.ConnectionError, "Cannot reach the PlayFab service")
                    : login && Player == null ? Error(PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method")
                    : handle();
                if (answer is PlayFabError error) { error.ApiEndpoint = api; fail?.Invoke(error); }
                else ok?.Invoke((T)answer);
            });

        internal static PlayFabError Error(PlayFabErrorCode code, string message) => new PlayFabError { Error = code, ErrorMessage = message };

        internal static object Login(string customId, bool create)
        {
            string id = string.Concat(SHA256.HashData(Encoding.UTF8.GetBytes(customId ?? "")).Take(8).Select(b => b.ToString("X2")));
            if (!accounts.TryGetValue(id, out var account))
            {
                if (!create) return Error(PlayFabErrorCode.AccountNotFound, "User not found");
                accounts[id] = account = new Account { Id = id };
            }
            Player = account;
            account.Country = Enum.TryParse(PlayFabSettings.LoginCountry, true, out CountryCode country) ? country : (CountryCode?)null;
            return new LoginResult { PlayFabId = id };
        }

        // Answers f(account) for the given PlayFabId (the player's own when null), or an error when there is none.
        internal static object With(string playFabId, Func<Account, object> f) =>
            (playFabId == null ? Player : accounts.GetValueOrDefault(playFabId)) is Account a ? f(a)
                : Error(PlayFabErrorCode.AccountNotFound, "Account not found");

        internal static PlayerProfileModel Profile(Account a) => new PlayerProfileModel
        {
            PlayerId = a.Id, DisplayName = a.DisplayName, AvatarUrl = a.AvatarUrl, Created = a.Created,
            Locations = a.Country == null ? new List<LocationModel>() : new List<LocationModel> { new LocationModel { CountryCode = a.Country } }
        };

        // Every account that has the statistic, highest value first.
        internal static List<PlayerLeaderboardEntry> Board(string statistic) => accounts.Values
            .Where(a => a.Statistics.ContainsKey(statistic)).OrderByDescending(a => a.Statistics[statistic])
            .Select((a, i) => new PlayerLeaderboardEntry
            {
                PlayFabId = a.Id, DisplayName = a.DisplayName, Position = i, StatValue = a.Statistics[statistic], Profile = Profile(a)
            }).ToList();
    }

    public static class PlayFabClientAPI
    {
        static void Call<T>(Func<object> handle, Action<T> ok, Action<PlayFabError> fail, bool login = true,
            [CallerMemberName] string api = null) => PlayFabServer.Answer(handle, ok, fail, login, "/Client/" + api);

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Call(() => PlayFabServer.Login(request.CustomId, request.CreateAccount == true), resultCallback, errorCallback, false);

        public static void LoginWithGoogleAccount(LoginWithGoogleAccountRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Call(() => PlayFabServer.Error(PlayFabErrorCode.InvalidGoogleToken, "No Google account is signed in"), resultCallback, errorCallback, false);

        public static void LinkGoogleAccount(LinkGoogleAccountRequest request, Action<LinkGoogleAccountResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Call(() => PlayFabServer.Error(PlayFabErrorCode.InvalidGoogleToken, "No Google account is signed in"), resultCallback, errorCallback);

        public static void GetPlayerProfile(GetPlayerProfileRequest request, Action<GetPlayerProfileResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Call(() => PlayFabServer.With(request.PlayFabId, a => new GetPlayerProfileResult { PlayerProfile = PlayFabServer.Profile(a) }), resultCallback, errorCallback);

        public static void GetAccountInfo(GetAccountInfoRequest request, Action<GetAccountInfoResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Call(() => PlayFabServer.With(request.PlayFabId, a => new GetAccountInfoResult { AccountInfo = new UserAccountInfo { Created = a.Created } }), resultCallback, errorCallback);

        public static void UpdateAvatarUrl(UpdateAvatarUrlRequest request, Action<EmptyResponse> resultCallback, Action<PlayFabError> errorCallback) =>
            Call(() => { PlayFabServer.Player.AvatarUrl = request.ImageUrl; return new EmptyResponse(); }, resultCallback, errorCallback);

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Call(() => new UpdateUserTitleDisplayNameResult { DisplayName = PlayFabServer.Player.DisplayName = request.DisplayName }, resultCallback, errorCallback);

        public static void UpdateUserPublisherData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Call(() =>
            {
                foreach (var pair in request.Data ?? new Dictionary<string, string>())
                    if (pair.Value == null) PlayFabServer.Player.PublisherData.Remove(pair.Key);
                    else PlayFabServer.Player.PublisherData[pair.Key] = pair.Value;
                return new UpdateUserDataResult();
            }, resultCallback, errorCallback);

        public static void GetUserPublisherData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Call(() => PlayFabServer.With(request.PlayFabId, a => new GetUserDataResult
            {
                Data = a.PublisherData.ToDictionary(p => p.Key, p => new UserDataRecord { Value = p.Value })
            }), resultCallback, errorCallback);

        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Call(() => new GetTitleDataResult
            {
                Data = new Dictionary<string, string>()
            }, resultCallback, errorCallback);

        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Call(() =>
            {
                foreach (var update in request.Statistics)
                {
                    PlayFabServer.Player.Statistics[update.StatisticName] = update.Value;
                    if (!PlayFabServer.StatisticNames.Contains(update.StatisticName)) PlayFabServer.StatisticNames.Add(update.StatisticName);
                }
                return new UpdatePlayerStatisticsResult();
            }, resultCallback, errorCallback);

        public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Call(() => new GetLeaderboardResult
            {
                Leaderboard = PlayFabServer.Board(request.StatisticName).Take(request.MaxResultsCount ?? 10).ToList()
            }, resultCallback, errorCallback);

        // The entries around the player's own (empty when the player has no value for the statistic).
        public static void GetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerRequest request, Action<GetLeaderboardAroundPlayerResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Call(() =>
            {
                var board = PlayFabServer.Board(request.StatisticName);
                int count = request.MaxResultsCount ?? 10, at = board.FindIndex(e => e.PlayFabId == (request.PlayFabId ?? PlayFabServer.Player.Id));
                int first = Math.Max(0, Math.Min(at - count / 2, board.Count - count));
                return new GetLeaderboardAroundPlayerResult { Leaderboard = at < 0 ? new List<PlayerLeaderboardEntry>() : board.Skip(first).Take(count).ToList() };
            }, resultCallback, errorCallback);

        public static void WriteTitleEvent(WriteTitleEventRequest request, Action<WriteEventResponse> resultCallback, Action<PlayFabError> errorCallback) =>
            Call(() => new WriteEventResponse { EventId = (++PlayFabServer.EventCount).ToString("X16") }, resultCallback, errorCallback);

        // No CloudScript is deployed to this service, so every function reports that it was not found.
        public static void ExecuteCloudScript(ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Call(() => new ExecuteCloudScriptResult { FunctionName = request.FunctionName, Error = new ScriptExecutionError { Error = "CloudScriptNotFound" } }, resultCallback, errorCallback);

        // Google Play receipts can't be verified without Google's service, so none validates.
        public static void ValidateGooglePlayPurchase(ValidateGooglePlayPurchaseRequest request, Action<ValidateGooglePlayPurchaseResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Call(() => PlayFabServer.Error(PlayFabErrorCode.InvalidReceipt, "The receipt could not be verified"), resultCallback, errorCallback);
    }

    // The admin calls act on the title's statistic definitions (a statistic written by a player defines itself).
    public static class PlayFabAdminAPI
    {
        public static void GetPlayerStatisticDefinitions(GetPlayerStatisticDefinitionsRequest request, Action<GetPlayerStatisticDefinitionsResult> resultCallback, Action<PlayFabError> errorCallback) =>
            PlayFabServer.Answer(() => new GetPlayerStatisticDefinitionsResult
            {
                Statistics = PlayFabServer.StatisticNames.Select(n => new PlayerStatisticDefinition { StatisticName = n }).ToList()
            }, resultCallback, errorCallback, false, "/Admin/GetPlayerStatisticDefinitions");

        public static void CreatePlayerStatisticDefinition(CreatePlayerStatisticDefinitionRequest request, Action<CreatePlayerStatisticDefinitionResult> resultCallback, Action<PlayFabError> errorCallback) =>
            PlayFabServer.Answer(() =>
            {
                if (PlayFabServer.StatisticNames.Contains(request.StatisticName))
                    return PlayFabServer.Error(PlayFabErrorCode.StatisticNameConflict, "Statistic name already in use");
                PlayFabServer.StatisticNames.Add(request.StatisticName);
                return new CreatePlayerStatisticDefinitionResult { Statistic = new PlayerStatisticDefinition { StatisticName = request.StatisticName } };
            }, resultCallback, errorCallback, false, "/Admin/CreatePlayerStatisticDefinition");
    }
}
