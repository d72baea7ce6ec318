// Stand-in for the Google Play Games plugin 0.9.x API types (GooglePlayGames.BasicApi and its SavedGame and
// Multiplayer namespaces; Google's game services, not available here): the client configuration builder, the
// saved-game client's interface and values, and the real-time multiplayer types the game names (nothing connects).
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Declares the plugin's configuration, saved-game and multiplayer types with no behavior of
    /// their own. Each Builder method ignores its argument and returns the same builder, and Build
    /// gives a default configuration, unlike the plugin, whose builder keeps its settings; a
    /// Participant's name, id and status are never set, so they read null, null and NotInvitedYet.
    /// </summary>
    public enum DataSource { ReadCacheOrNetwork }
    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);

    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder AddOauthScope(string scope) => this;
            public Builder RequestServerAuthCode(bool forceRefresh) => this;
            public Builder WithMatchDelegate(MatchDelegate matchDelegate) => this;
            public Builder WithInvitationDelegate(InvitationReceivedDelegate invitationDelegate) => this;
            public Builder EnableSavedGames() => this;
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus { Success = 1, AuthenticationError = -3 }
    public enum ConflictResolutionStrategy { UseLongestPlaytime }
    public interface ISavedGameMetadata { }

    public struct SavedGameMetadataUpdate
    {
        public struct Builder { public SavedGameMetadataUpdate Build() => new SavedGameMetadataUpdate(); }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class TurnBasedMatch { }
    public class Invitation { }

    public class Participant
    {
        public enum ParticipantStatus { NotInvitedYet, Invited, Joined, Declined, Left, Finished, Unresponsive }
        public string DisplayName { get; }
        public string ParticipantId { get; }
        public ParticipantStatus Status { get; }
    }

    public interface RealTimeMultiplayerListener
    {
        void OnRoomSetupProgress(float percent);
        void OnRoomConnected(bool success);
        void OnLeftRoom();
        void OnParticipantLeft(Participant participant);
        void OnPeersConnected(string[] participantIds);
        void OnPeersDisconnected(string[] participantIds);
        void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
    }

    public interface IRealTimeMultiplayerClient
    {
        void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener);
        List<Participant> GetConnectedParticipants();
        Participant GetSelf();
        Participant GetParticipant(string participantId);
        void SendMessage(bool reliable, string participantId, byte[] data);
        void SendMessageToAll(bool reliable, byte[] data);
        void LeaveRoom();
    }
}
