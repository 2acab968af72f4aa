// Stand-in for the Facebook SDK for Unity: init, login and logout of the one stand-in Facebook
// user of this machine (named after the machine's user), answered at once. Login fails while the
// internet is off. The access token it hands out is what PlayFab's stand-in knows that user by
// (TryGetUser, as PlayFab's server would ask Facebook).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result);

    public interface ILoginResult
    {
        string Error { get; }
    }

    public class AccessToken
    {
        public string TokenString { get; private set; }
        public string UserId { get; private set; }

        internal AccessToken(string tokenString, string userId)
        {
            TokenString = tokenString;
            UserId = userId;
        }

        // The token of the logged-in user, null when nobody is logged in.
        public static AccessToken CurrentAccessToken
        {
            get { return FB.currentToken; }
        }
    }

    public static class FB
    {
        class LoginResult : ILoginResult
        {
            public string Error { get; set; }
        }

        internal static AccessToken currentToken;

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return currentToken != null; }
        }

        static string UserName { get { return Environment.UserName; } }
        static string UserId { get { return "fb-" + UserName; } }
        static string TokenString { get { return "fb-token-" + UserName; } }

        public static void Reset()
        {
            IsInitialized = false;
            currentToken = null;
        }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            LoginResult result = new LoginResult();
            if (!IsInitialized)
                result.Error = "FB.Init() has not been called";
            else if (Application.internetReachability == NetworkReachability.NotReachable)
                result.Error = "Facebook login failed: no internet connection";
            else
                currentToken = new AccessToken(TokenString, UserId);
            if (callback != null) callback(result);
        }

        public static void LogOut()
        {
            currentToken = null;
        }

        // How PlayFab's stand-in asks Facebook whose token this is; an unknown token is refused.
        internal static bool TryGetUser(string accessToken, out string userId, out string fullName)
        {
            bool known = accessToken == TokenString;
            userId = known ? UserId : null;
            fullName = known ? UserName : null;
            return known;
        }
    }
}
