// Stand-in for the PlayFab client SDK: the client calls the game makes, answered from player
// accounts kept in memory (device, Google and Facebook logins, Photon token, account info,
// display name, contact e-mail, account links). As from the real service, each answer comes on a
// later frame: it is queued and delivered by the Update of a hidden object, and only then is it
// decided whether the call succeeds. Google and Facebook identities are checked with the
// Google Play Games and Facebook stand-ins, as PlayFab's server would ask those services.
using System;
using System.Collections.Generic;
using Facebook.Unity;
using GooglePlayGames;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    public static class PlayFabClientAPI
    {
        class Account
        {
            public string PlayFabId, DeviceId, DisplayName, ContactEmail;
            public UserGoogleInfo Google;
            public UserFacebookInfo Facebook;
        }

        class Failure : Exception
        {
            public readonly int Code;
            public Failure(int code, string message) : base(message) { Code = code; }
        }

        class Pending
        {
            public int Frame;
            public Action Deliver;
        }

        // Delivers, each frame, the answers queued before that frame.
        class Runner : MonoBehaviour
        {
            void Update()
            {
                while (queue.Count > 0 && queue[0].Frame < Time.frameCount)
                {
                    Pending next = queue[0];
                    queue.RemoveAt(0);
                    next.Deliver();
                }
            }
        }

        static readonly List<Account> accounts = new List<Account>();
        static readonly List<Pending> queue = new List<Pending>();
        static Account session;
        static Runner runner;

        public static void Reset()
        {
            accounts.Clear();
            queue.Clear();
            session = null;
            if (runner != null) UnityEngine.Object.Destroy(runner.gameObject);
            runner = null;
        }

        public static bool IsClientLoggedIn()
        {
            return session != null;
        }

        public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            string device = request.AndroidDeviceId;
            // Here and in every call below, customData and extraHeaders are ignored. PlayFab hands
            // customData back on the result.
            Call("LoginWithAndroidDeviceID", false, s =>
            {
                if (string.IsNullOrEmpty(device)) throw new Failure(400, "Invalid input parameters: AndroidDeviceId is required");
                // Neither request.TitleId nor PlayFabSettings.TitleId is checked. PlayFab refuses
                // a login without a valid title id.
                return Login(request.CreateAccount, a => a.DeviceId == device, a => a.DeviceId = device);
            }, resultCallback, errorCallback);
        }

        public static void LoginWithGoogleAccount(LoginWithGoogleAccountRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("LoginWithGoogleAccount", false, s =>
            {
                UserGoogleInfo google = GoogleUser(request.ServerAuthCode);
                return Login(request.CreateAccount, a => a.Google != null && a.Google.GoogleId == google.GoogleId, a => a.Google = google);
            }, resultCallback, errorCallback);
        }

        public static void LoginWithFacebook(LoginWithFacebookRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("LoginWithFacebook", false, s =>
            {
                UserFacebookInfo facebook = FacebookUser(request.AccessToken);
                return Login(request.CreateAccount, a => a.Facebook != null && a.Facebook.FacebookId == facebook.FacebookId, a => a.Facebook = facebook);
            }, resultCallback, errorCallback);
        }

        public static void GetPhotonAuthenticationToken(GetPhotonAuthenticationTokenRequest request, Action<GetPhotonAuthenticationTokenResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            // The request's PhotonApplicationId is not read, so any logged-in caller gets a fresh
            // random token.
            Call("GetPhotonAuthenticationToken", true, s => new GetPhotonAuthenticationTokenResult
            {
                PhotonCustomAuthenticationToken = RandomHex(16)
            }, resultCallback, errorCallback);
        }

        public static void GetAccountInfo(GetAccountInfoRequest request, Action<GetAccountInfoResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            // isBanned is always false and AvatarUrl is never filled, whatever the account holds.
            Call("GetAccountInfo", true, s => new GetAccountInfoResult
            {
                AccountInfo = new UserAccountInfo
                {
                    PlayFabId = s.PlayFabId,
                    TitleInfo = new UserTitleInfo { DisplayName = s.DisplayName, isBanned = false },
                    GoogleInfo = s.Google == null ? null : new UserGoogleInfo
                    {
                        GoogleId = s.Google.GoogleId,
                        GoogleEmail = s.Google.GoogleEmail,
                        GoogleGender = s.Google.GoogleGender,
                        GoogleLocale = s.Google.GoogleLocale
                    },
                    FacebookInfo = s.Facebook == null ? null : new UserFacebookInfo
                    {
                        FacebookId = s.Facebook.FacebookId,
                        FullName = s.Facebook.FullName
                    }
                }
            }, resultCallback, errorCallback);
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("UpdateUserTitleDisplayName", true, s =>
            {
                // Any name is stored, null and empty included. PlayFab refuses names shorter than
                // 3 or longer than 25 characters, and names another player has taken.
                s.DisplayName = request.DisplayName;
                return new UpdateUserTitleDisplayNameResult { DisplayName = s.DisplayName };
            }, resultCallback, errorCallback);
        }

        public static void AddOrUpdateContactEmail(AddOrUpdateContactEmailRequest request, Action<AddOrUpdateContactEmailResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("AddOrUpdateContactEmail", true, s =>
            {
                // The address is stored unchecked. PlayFab refuses one that is not a valid e-mail
                // address.
                s.ContactEmail = request.EmailAddress;
                return new AddOrUpdateContactEmailResult();
            }, resultCallback, errorCallback);
        }

        public static void LinkGoogleAccount(LinkGoogleAccountRequest request, Action<LinkGoogleAccountResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("LinkGoogleAccount", true, s =>
            {
                UserGoogleInfo google = GoogleUser(request.ServerAuthCode);
                Link(s, request.ForceLink, a => a.Google != null && a.Google.GoogleId == google.GoogleId, a => a.Google = null);
                s.Google = google;
                return new LinkGoogleAccountResult();
            }, resultCallback, errorCallback);
        }

        public static void LinkFacebookAccount(LinkFacebookAccountRequest request, Action<LinkFacebookAccountResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("LinkFacebookAccount", true, s =>
            {
                UserFacebookInfo facebook = FacebookUser(request.AccessToken);
                Link(s, request.ForceLink, a => a.Facebook != null && a.Facebook.FacebookId == facebook.FacebookId, a => a.Facebook = null);
                s.Facebook = facebook;
                return new LinkFacebookAccountResult();
            }, resultCallback, errorCallback);
        }

        // Queues the answer; when it is delivered, answer runs on the session account of the
        // moment of the call (or fails) and the matching callback gets the outcome.
        static void Call<T>(string api, bool needsSession, Func<Account, T> answer, Action<T> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (runner == null)
            {
                GameObject host = new GameObject("PlayFabClientAPI");
                UnityEngine.Object.DontDestroyOnLoad(host);
                runner = host.AddComponent<Runner>();
            }
            Account caller = session;
            queue.Add(new Pending
            {
                Frame = Time.frameCount,
                Deliver = () =>
                {
                    T result = default(T);
                    PlayFabError error = null;
                    try
                    {
                        if (Application.internetReachability == NetworkReachability.NotReachable)
                            throw new Failure(503, "Cannot reach PlayFab: no internet connection");
                        if (needsSession && caller == null)
                            throw new Failure(401, "Must be logged in to call this method");
                        result = answer(caller);
                    }
                    catch (Failure f)
                    {
                        error = new PlayFabError { ApiEndpoint = "/Client/" + api, HttpCode = f.Code, ErrorMessage = f.Message };
                    }
                    if (error != null)
                    {
                        if (errorCallback != null) errorCallback(error);
                    }
                    else if (resultCallback != null)
                    {
                        resultCallback(result);
                    }
                }
            });
        }

        static LoginResult Login(bool? createAccount, Predicate<Account> holds, Action<Account> give)
        {
            Account account = accounts.Find(holds);
            if (account == null)
            {
                if (createAccount != true) throw new Failure(400, "User not found");
                account = new Account { PlayFabId = RandomHex(8) };
                give(account);
                accounts.Add(account);
            }
            session = account;
            return new LoginResult { PlayFabId = account.PlayFabId };
        }

        // Another player holding the identity refuses the link, unless forced: then it is taken away.
        static void Link(Account account, bool? forceLink, Predicate<Account> holds, Action<Account> takeAway)
        {
            Account holder = accounts.Find(holds);
            if (holder == null || holder == account) return;
            if (forceLink != true) throw new Failure(400, "The account is already linked to another player");
            takeAway(holder);
        }

        static UserGoogleInfo GoogleUser(string serverAuthCode)
        {
            string id, email, locale;
            if (!PlayGamesPlatform.TryGetUser(serverAuthCode, out id, out email, out locale))
                throw new Failure(400, "Invalid Google server auth code");
            return new UserGoogleInfo { GoogleId = id, GoogleEmail = email, GoogleLocale = locale };
        }

        static UserFacebookInfo FacebookUser(string accessToken)
        {
            string id, name;
            if (!FB.TryGetUser(accessToken, out id, out name))
                throw new Failure(400, "Invalid Facebook access token");
            return new UserFacebookInfo { FacebookId = id, FullName = name };
        }

        // Upper-case hex of that many random bytes: 8 make a PlayFab id.
        static string RandomHex(int bytes)
        {
            byte[] data = new byte[bytes];
            System.Random.Shared.NextBytes(data);
            return Convert.ToHexString(data);
        }
    }
}
