// Stand-in for the PlayFab Unity SDK's request and result models (PlayFab.ClientModels, PlayFab.AdminModels;
// PlayFab's web service, not available here): plain data classes with the fields the game sets and reads.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public class LoginWithCustomIDRequest { public string CustomId; public bool? CreateAccount; }
    public class LoginWithGoogleAccountRequest { public bool? CreateAccount; public string ServerAuthCode; public string TitleId; }
    public class LoginResult { public string PlayFabId; }
    public class LinkGoogleAccountRequest { public bool? ForceLink; public string ServerAuthCode; }
    public class LinkGoogleAccountResult { }

    /// <summary>
    /// The service in this stub fills every profile field whatever these flags say, whereas the
    /// real PlayFab service returns only the fields whose Show flag is set.
    /// </summary>
    public class PlayerProfileViewConstraints
    {
        public bool ShowAvatarUrl, ShowCreated, ShowDisplayName, ShowLastLogin, ShowLocations;
    }
    public class GetPlayerProfileRequest { public string PlayFabId; public PlayerProfileViewConstraints ProfileConstraints; }
    public class GetPlayerProfileResult { public PlayerProfileModel PlayerProfile; }
    public class PlayerProfileModel
    {
        public string PlayerId, DisplayName, AvatarUrl;
        public DateTime? Created;
        public List<LocationModel> Locations;
    }
    public class LocationModel { public CountryCode? CountryCode; }
    // ISO country codes in the real SDK; here the codes that the game's CountryCode table names.
    public enum CountryCode { US, CN, GB, DE, FR, JP, BR, IN }

    public class GetAccountInfoRequest { public string PlayFabId; }
    public class GetAccountInfoResult { public UserAccountInfo AccountInfo; }
    public class UserAccountInfo { public DateTime Created; public UserGoogleInfo GoogleInfo; }
    public class UserGoogleInfo { }

    public class UpdateAvatarUrlRequest { public string ImageUrl; }
    public class EmptyResponse { }
    public class UpdateUserTitleDisplayNameRequest { public string DisplayName; }
    public class UpdateUserTitleDisplayNameResult { public string DisplayName; }

    public enum UserDataPermission { Private, Public }
    public class UpdateUserDataRequest { public Dictionary<string, string> Data; public UserDataPermission? Permission; }
    public class UpdateUserDataResult { }
    public class GetUserDataRequest { public string PlayFabId; }
    public class GetUserDataResult { public Dictionary<string, UserDataRecord> Data; }
    public class UserDataRecord { public string Value; }

    public class StatisticUpdate { public string StatisticName; public int Value; }
    public class UpdatePlayerStatisticsRequest { public List<StatisticUpdate> Statistics; }
    public class UpdatePlayerStatisticsResult { }
    public class GetLeaderboardRequest
    {
        public string StatisticName;
        public int? MaxResultsCount;
        public PlayerProfileViewConstraints ProfileConstraints;
    }
    public class GetLeaderboardResult { public List<PlayerLeaderboardEntry> Leaderboard; }
    public class GetLeaderboardAroundPlayerRequest { public string StatisticName, PlayFabId; public int? MaxResultsCount; }
    public class GetLeaderboardAroundPlayerResult { public List<PlayerLeaderboardEntry> Leaderboard; }
    public class PlayerLeaderboardEntry
    {
        public string PlayFabId, DisplayName;
        public int Position, StatValue;
        public PlayerProfileModel Profile;
    }

    public class GetTitleDataRequest { public List<string> Keys; }
    public class GetTitleDataResult { public Dictionary<string, string> Data; }
    public class WriteTitleEventRequest { public string EventName; }
    public class WriteEventResponse { public string EventId; }
    public class ExecuteCloudScriptRequest { public string FunctionName; }
    public class ExecuteCloudScriptResult { public string FunctionName; public object FunctionResult; public ScriptExecutionError Error; }
    public class ScriptExecutionError { public string Error; }
    public class ValidateGooglePlayPurchaseRequest { public string ReceiptJson, Signature; }
    public class ValidateGooglePlayPurchaseResult { }
}

namespace PlayFab.AdminModels
{
    /// <summary>
    /// The real SDK's option also has Hour, Day, Week and Month; only Never exists in this stub.
    /// </summary>
    public enum StatisticResetIntervalOption { Never }
    /// <summary>
    /// The real SDK also offers Min, Max and Sum; only Last exists in this stub.
    /// </summary>
    public enum StatisticAggregationMethod { Last }
    public class PlayerStatisticDefinition { public string StatisticName; }
    public class GetPlayerStatisticDefinitionsRequest { }
    public class GetPlayerStatisticDefinitionsResult { public List<PlayerStatisticDefinition> Statistics; }
    public class CreatePlayerStatisticDefinitionRequest
    {
        public string StatisticName;
        public StatisticResetIntervalOption? VersionChangeInterval;
        public StatisticAggregationMethod? AggregationMethod;
    }
    public class CreatePlayerStatisticDefinitionResult { public PlayerStatisticDefinition Statistic; }
}
