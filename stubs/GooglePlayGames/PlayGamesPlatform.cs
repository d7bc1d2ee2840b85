// Plain stand-in for Google Play Games and Unity's Social API: the device has a signed-in player;
// silent sign-in succeeds until SignOut, after which only interactive sign-in succeeds. The
// sign-out lasts across launches (a file in the data folder) until an interactive sign-in.
// Achievements and leaderboards print what they would show.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser { bool authenticated { get; } string userName { get; } }
    public interface ISocialPlatform { ILocalUser localUser { get; } }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active;
        public static ILocalUser localUser { get { return Active?.localUser; } }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder { public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); } }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesLocalUser : ILocalUser
    {
        internal bool signedIn;
        public bool authenticated { get { return signedIn; } }
        /// <summary>
        /// The name is always the fixed "Player" while signed in, not the account's display name.
        /// </summary>
        public string userName { get { return signedIn ? "Player" : ""; } }
    }

    public class PlayGamesPlatform : ISocialPlatform
    {
        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance { get; private set; }
        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
        static string SignedOutFile { get { return Path.Combine(Application.persistentDataPath, "playgames-signed-out"); } }
        public ILocalUser localUser { get { return user; } }

        /// <summary>
        /// The configuration is ignored here.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { if (Instance == null) Instance = new PlayGamesPlatform(); }
        public static PlayGamesPlatform Activate() { InitializeInstance(null); Social.Active = Instance; return Instance; }

        public void Authenticate(Action<bool> callback, bool silent)
        {
            user.signedIn = !silent || !File.Exists(SignedOutFile);
            if (user.signedIn) File.Delete(SignedOutFile);
            Console.WriteLine("play games: " + (silent ? "silent " : "") + "sign-in " + (user.signedIn ? "succeeded" : "failed"));
            callback?.Invoke(user.signedIn);
        }
        public void SignOut() { user.signedIn = false; File.WriteAllText(SignedOutFile, ""); Console.WriteLine("play games: signed out"); }
        /// <summary>
        /// The progress value is ignored and the callback always gets true, with no server call as
        /// the library would make.
        /// </summary>
        public void ReportProgress(string id, double progress, Action<bool> callback)
        {
            Console.WriteLine("achievement: " + id);
            callback?.Invoke(true);
        }
        public void ShowAchievementsUI() { Console.WriteLine("play games: achievements screen"); }
        public void ShowLeaderboardUI() { Console.WriteLine("play games: leaderboards screen"); }
    }
}
