// Stand-in for the PlayFab client SDK: the request, result and model types of the client calls
// that the game makes. Plain data, filled by PlayFabClientAPI's in-memory stand-in.
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public class LoginWithAndroidDeviceIDRequest
    {
        public string AndroidDeviceId;
        public string TitleId;
        public bool? CreateAccount;
    }

    public class LoginWithGoogleAccountRequest
    {
        public string ServerAuthCode;
        public string TitleId;
        public bool? CreateAccount;
    }

    public class LoginWithFacebookRequest
    {
        public string AccessToken;
        public bool? CreateAccount;
    }

    public class LoginResult
    {
        public string PlayFabId;
    }

    public class GetPhotonAuthenticationTokenRequest
    {
        public string PhotonApplicationId;
    }

    public class GetPhotonAuthenticationTokenResult
    {
        public string PhotonCustomAuthenticationToken;
    }

    /// <summary>
    /// This request is empty, so the stub always answers with the caller's own account. PlayFab's
    /// request can name another player by PlayFab id, username, e-mail or display name.
    /// </summary>
    public class GetAccountInfoRequest
    {
    }

    public class GetAccountInfoResult
    {
        public UserAccountInfo AccountInfo;
    }

    public class UserAccountInfo
    {
        public string PlayFabId;
        public UserTitleInfo TitleInfo;
        public UserGoogleInfo GoogleInfo;
        public UserFacebookInfo FacebookInfo;
    }

    public class UserTitleInfo
    {
        public string DisplayName;
        public string AvatarUrl;
        public bool? isBanned;
    }

    public class UserGoogleInfo
    {
        public string GoogleId;
        public string GoogleEmail;
        public string GoogleGender;
        public string GoogleLocale;
    }

    public class UserFacebookInfo
    {
        public string FacebookId;
        public string FullName;
    }

    public class UpdateUserTitleDisplayNameRequest
    {
        public string DisplayName;
    }

    public class UpdateUserTitleDisplayNameResult
    {
        public string DisplayName;
    }

    public class AddOrUpdateContactEmailRequest
    {
        public string EmailAddress;
    }

    public class AddOrUpdateContactEmailResult
    {
    }

    public class ContactEmailInfoModel
    {
        public string EmailAddress;
    }

    public class LinkGoogleAccountRequest
    {
        public string ServerAuthCode;
        public bool? ForceLink;
    }

    public class LinkGoogleAccountResult
    {
    }

    public class LinkFacebookAccountRequest
    {
        public string AccessToken;
        public bool? ForceLink;
    }

    public class LinkFacebookAccountResult
    {
    }
}
