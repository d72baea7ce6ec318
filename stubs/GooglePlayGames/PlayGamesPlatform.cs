// Stand-in for the Google Play Games plugin 0.9.x (GooglePlayGames, GooglePlayGames.OurUtils; Google's game services,
// not available here): no Google account is signed in on this device. Authenticate answers false on a later frame,
// the local user is never authenticated, there is no server auth code or picture, and the saved-game client answers
// every request with an authentication error (a read of no save throws, as the plugin's does). Activate makes the
// platform Unity's active Social platform. Only a test may sign an account in (SignInForTest): Authenticate then
// answers true and the local user is authenticated.
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.OurUtils;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;
        // A new app start has Unity's own Social platform active again.
        static PlayGamesPlatform() => Engine.Booted += () => { instance = null; signedInForTest = false; Social.Active = new Local(); };
        static bool signedInForTest;
        public static void SignInForTest() => signedInForTest = true;

        public static bool DebugLogEnabled { get; set; }
        public static PlayGamesPlatform Instance => instance ?? (instance = new PlayGamesPlatform());

        // Nothing in the configuration changes what a signed-out platform answers.
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => instance = new PlayGamesPlatform();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => signedInForTest ? (ILocalUser)new SignedInUser() : new SignedOutUser();
        public ISavedGameClient SavedGame { get; } = new SignedOutSavedGameClient();
        // Real-time multiplayer needs a signed-in player (and Google has since shut it down): nothing connects.
        public IRealTimeMultiplayerClient RealTime => null;

        public void Authenticate(Action<bool, string> callback, bool silent) =>
            PlayGamesHelperObject.RunOnGameThread(() => callback(signedInForTest, signedInForTest ? "" : "No Google account is signed in"));

        public string GetServerAuthCode() => null;
        public string GetUserImageUrl() => null;
        public void SignOut() { }

        class SignedOutSavedGameClient : ISavedGameClient
        {
            static void Fail<T>(Action<SavedGameRequestStatus, T> callback) =>
                PlayGamesHelperObject.RunOnGameThread(() => callback(SavedGameRequestStatus.AuthenticationError, default(T)));

            public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback) => Fail(callback);
            public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
            {
                if (metadata == null) throw new ArgumentNullException(nameof(metadata));
                Fail(completedCallback);
            }
            public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback) => Fail(callback);
        }
    }
}

namespace GooglePlayGames.OurUtils
{
    // Runs the plugin's callbacks on the game's thread, on a later frame than the call that asked.
    public static class PlayGamesHelperObject
    {
        public static void RunOnGameThread(Action action) => Engine.Later(action);
    }
}
