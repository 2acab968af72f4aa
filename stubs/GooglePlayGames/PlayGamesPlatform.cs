// Stand-in for the Google Play Games plugin: sign-in and sign-out of the one stand-in Google user
// of this machine (named after the machine's user, <user>@gmail.com), answered at once. Sign-in
// fails while the internet is off. The server auth code it hands out is what PlayFab's stand-in
// knows that user by (TryGetUser, as PlayFab's server would ask Google).
using System;
using System.Globalization;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated
            {
                get { return signedIn; }
            }
        }

        static PlayGamesPlatform instance;
        static bool signedIn;

        public static bool DebugLogEnabled;

        readonly PlayGamesClientConfiguration config;
        readonly ILocalUser user = new LocalUser();

        PlayGamesPlatform(PlayGamesClientConfiguration configuration)
        {
            config = configuration;
        }

        static string UserName { get { return Environment.UserName; } }
        static string ServerAuthCode { get { return "gpg-code-" + UserName; } }

        public static void Reset()
        {
            instance = null;
            signedIn = false;
            DebugLogEnabled = false;
        }

        // The platform made with the configuration given to InitializeInstance, or with a default
        // one (no server auth code) when none was given.
        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null) instance = new PlayGamesPlatform(new PlayGamesClientConfiguration.Builder().Build());
                return instance;
            }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            instance = new PlayGamesPlatform(configuration);
        }

        // Makes the platform the one behind UnityEngine.Social.
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        public void Authenticate(Action<bool> callback)
        {
            bool online = Application.internetReachability != NetworkReachability.NotReachable;
            if (online) signedIn = true;
            if (callback != null) callback(online);
        }

        public bool IsAuthenticated()
        {
            return signedIn;
        }

        public void SignOut()
        {
            signedIn = false;
        }

        public string GetServerAuthCode()
        {
            return signedIn && config.RequestsServerAuthCode ? ServerAuthCode : null;
        }

        // How PlayFab's stand-in asks Google whose server auth code this is; an unknown code is refused.
        internal static bool TryGetUser(string serverAuthCode, out string googleId, out string email, out string locale)
        {
            bool known = serverAuthCode == ServerAuthCode;
            googleId = known ? "google-" + UserName : null;
            email = known ? UserName + "@gmail.com" : null;
            string culture = CultureInfo.CurrentCulture.Name;
            locale = known ? (culture.Length > 0 ? culture : "en") : null;
            return known;
        }
    }
}
