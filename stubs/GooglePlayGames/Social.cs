// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms (Unity's social API, not available here): the active
// platform (Unity's own "Local" one until another, such as Play Games, is activated) and its local user. Nobody is
// signed in on any platform here, so a score report fails, on a later frame, and there is no UI to show.
using System;
using GooglePlayGames.OurUtils;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile { string userName { get; } }
    public interface ILocalUser : IUserProfile { bool authenticated { get; } }
    public interface ISocialPlatform { ILocalUser localUser { get; } }

    internal class SignedOutUser : ILocalUser
    {
        public bool authenticated => false;
        public string userName => "";
    }

    internal class SignedInUser : ILocalUser
    {
        public bool authenticated => true;
        public string userName => "Player";
    }

    internal class Local : ISocialPlatform { public ILocalUser localUser { get; } = new SignedOutUser(); }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new Local();
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => PlayGamesHelperObject.RunOnGameThread(() => callback?.Invoke(false));
        public static void ShowLeaderboardUI() { }
        public static void ShowAchievementsUI() { }
    }
}
