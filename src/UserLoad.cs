/*
 * Runs the account screen: it signs in to PlayFab by Android device id, Google Play Games or
 * Facebook, links Google or Facebook to the current PlayFab player, and shows the account data.
 * Each action starts activeLoading and makes async PlayFab calls. On success it reaches
 * SetUserData, which fetches account info; OnGetAccountInfoSuccess fills User.instance, and
 * updateData refreshes the panels and hides the loader. Failures hide the loader and show a toast
 * or a log line. KEY_CONEXION in PlayerPrefs remembers the provider, and at Start UpdateConexion
 * combines it with PlayFab's login state to reload or clear the data. _playFabPlayerIdCache
 * carries the PlayFab id from a login to the Photon auth values built afterwards.
 */
using Facebook.Unity;
using PlayFab;
using PlayFab.ClientModels;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class UserLoad : MonoBehaviour 
{
    /// <summary>
    /// These values are stored under KEY_CONEXION. UpdateConexion treats any value other than
    /// CONEXION_NONE (0) as a remembered login. Facebook login writes 1, Google login writes 2 and
    /// desconectar writes 0.
    /// </summary>
    public const int CONEXION_NONE = 0;
    public const int CONEXION_FACEBOOK = 1;
    public const int CONEXION_GOOGLE = 2;
    public const string KEY_CONEXION = "key_const";

    /// <summary>
    /// Holds the PlayFab id from the latest device or Google login. It is read as the "username"
    /// parameter for Photon, so it must be set before the token callback runs.
    /// </summary>
    string _playFabPlayerIdCache;

    public ToastScript toast;

    /// <summary>
    /// These sprites are swapped onto the link buttons: desactivado when that provider is already
    /// linked and the button is disabled, activado otherwise.
    /// </summary>
    public Sprite desactivado;
    public Sprite activado;
    /// <summary>
    /// Shown in iconoUser: On as soon as SetUserData starts, Off after RemoveUserData.
    /// </summary>
    public Sprite iconoUserOn;
    public Sprite iconoUserOff;


    public Animator datos_anim;
    public Animator conexion_anim;
    public Animator conectado_anim;
    public Button bfacebook;
    public Button bgoogle;
    public Button blinkfacebook;
    public Button blinkgoogle;
    /// <summary>
    /// Overlay shown while a login or link request is pending; while it is active, backable returns
    /// false.
    /// </summary>
    public GameObject loading;
    /// <summary>
    /// Dialog that offers a forced Facebook link after a 400 link error; notLink and back hide it.
    /// </summary>
    public GameObject linkMessage;
    public Image iconoUser;
    public Text id;
    public Text txtnick;
    public InputField inick;

    public Text facebook_txt_user;
    public Animator facebook_nam_anim;
    public Text google_txt_user;
    public Animator google_nam_anim;

    void Start()
    {
        // Only OnFacebookInitialized, the FB.Init callback, enables this button again.
        bfacebook.enabled = false;

        if (!FB.IsInitialized)
        {
            FB.Init(OnFacebookInitialized);
        }

        PlayFabSettings.TitleId = "YOUR_PLAYFAB_TITLE_ID";
        // Play Games must be activated before connectGoogle or connectForLinkGoogle call
        // Authenticate on PlayGamesPlatform.Instance.
        SetupGooglePlayGames();

        UpdateConexion();
    }
    
    public void UpdateConexion() 
    {
        // A missing key reads as CONEXION_NONE, so a first launch shows the signed-out screen.
        int estadoCon = PlayerPrefs.GetInt(KEY_CONEXION, CONEXION_NONE);


        // Both conditions are needed. A live PlayFab session with no stored provider, as after
        // device login, which never writes the key, still takes the signed-out branch.
        if (PlayFabClientAPI.IsClientLoggedIn() && estadoCon != CONEXION_NONE)
        {
            activeLoading();
            SetUserData();
            Debug.Log("cliente conectado");
        }
        else 
        {
            RemoveUserData();
            Debug.Log("cliente NO conectado");
        }
    }

    private void SetupGooglePlayGames()
    {
        // Asks for the profile scope, email and a server auth code; GetServerAuthCode later
        // returns that code for the PlayFab login and link requests.
        var config = new PlayGamesClientConfiguration.Builder()
         .AddOauthScope("profile")
         .RequestServerAuthCode(false)
         .RequestEmail().Build();

        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = false;
        PlayGamesPlatform.Activate();
    }

    /// <summary>
    /// Signs out of Facebook and Google and switches the panels to the connection view. It then
    /// clears user data and saves CONEXION_NONE, so the next UpdateConexion will not reload data.
    /// </summary>
    void desconectar() 
    {
        if (FB.IsLoggedIn)
        {
            FB.LogOut();
        }
        // If either the Unity social user or the Play Games instance reports authenticated, the
        // Play Games sign-out runs.
        if (Social.localUser.authenticated || PlayGamesPlatform.Instance.IsAuthenticated())
        {
            PlayGamesPlatform.Instance.SignOut();
        }

        datos_anim.SetBool("visible", false);
        conexion_anim.SetBool("visible", true);
        conectado_anim.SetBool("visible", false);

        
        RemoveUserData();
        PlayerPrefs.SetInt(KEY_CONEXION, CONEXION_NONE);
        PlayerPrefs.Save();
        unactiveLoading();
    }

    private void askForceLink()
    {
        linkMessage.SetActive(true);
    }

    public void notLink()
    {
        linkMessage.SetActive(false);
    }

    #region Dispositivo

    /// <summary>
    /// Device login: uses SystemInfo.deviceUniqueIdentifier and creates a PlayFab account if none
    /// exists; success continues in OnPlayfabDeviceAuthComplete.
    /// </summary>
    public void conectarDevice()
    {
        Debug.Log("Control briridor CONECTAR DEVICE");
        activeLoading();
        
        PlayFabClientAPI.LoginWithAndroidDeviceID(new LoginWithAndroidDeviceIDRequest
        {
            AndroidDeviceId = SystemInfo.deviceUniqueIdentifier,
            TitleId = PlayFabSettings.TitleId,
            CreateAccount = true
        }, OnPlayfabDeviceAuthComplete, OnPlayfabDeviceAuthFailed,
        null, null);
    }
    
    void OnPlayfabDeviceAuthComplete(LoginResult result)
    {
        // Cached before the token request because AuthenticateWithPhoton reads it for the
        // "username" parameter.
        _playFabPlayerIdCache = result.PlayFabId;
        
        // Requests a Photon token for the app id in PhotonServerSettings; on error OnPlayFabError
        // only hides the loader and logs.
        PlayFabClientAPI.GetPhotonAuthenticationToken(new GetPhotonAuthenticationTokenRequest()
        {
            PhotonApplicationId = PhotonNetwork.PhotonServerSettings.AppID
        }, AuthenticateWithPhoton, OnPlayFabError,
        null, null);
    }

    void OnPlayfabDeviceAuthFailed(PlayFabError error)
    {
        unactiveLoading();
        
        Debug.Log("device auth fail=" + error.ErrorMessage);
        showToast("Device Auth Failed");
    }

    /// <summary>
    /// Builds Custom-type Photon auth values from the cached PlayFab id and the returned token.
    /// </summary>
    private void AuthenticateWithPhoton(GetPhotonAuthenticationTokenResult obj)
    {
        AuthenticationValues authValues = new AuthenticationValues();
        authValues.AuthType = CustomAuthenticationType.Custom;
        authValues.AddAuthParameter("username", _playFabPlayerIdCache); // expected by PlayFab custom auth service
        authValues.AddAuthParameter("token", obj.PhotonCustomAuthenticationToken);

        // We finally tell Photon to use this authentication parameters throughout the entire application.
        PhotonNetwork.AuthValues = authValues;
        
        desconectar();
    }

    #endregion

    #region Google
    /// <summary>
    /// Google login: after Play Games sign-in, the server auth code is exchanged for a PlayFab
    /// login, creating the account if needed; OnPlayFabConnected continues.
    /// </summary>
    public void connectGoogle()
    {
        activeLoading();
        PlayGamesPlatform.Instance.Authenticate((bool success) =>
        {
            if (success)
            {
                string authCode = PlayGamesPlatform.Instance.GetServerAuthCode();

                // Logs only whether a code arrived, never the code itself.
                Debug.Log("server auth code received=" + !string.IsNullOrEmpty(authCode));

                PlayFabClientAPI.LoginWithGoogleAccount(new LoginWithGoogleAccountRequest
                {
                    TitleId = PlayFabSettings.TitleId,
                    ServerAuthCode = authCode,
                    CreateAccount = true
                }, OnPlayFabConnected, OnPlayFabError);
            }
            else
            {
                unactiveLoading();
                Debug.Log("Control briridor: SignIn not success=Google Failed to Authorize your login");
            }
        });
    }

    /// <summary>
    /// Runs the same Play Games sign-in as connectGoogle, but on success it links Google to the
    /// current PlayFab player instead of logging in.
    /// </summary>
    public void connectForLinkGoogle() 
    {
        activeLoading();
        PlayGamesPlatform.Instance.Authenticate((bool success) =>
        {
            if (success)
            {
                linkGoogle();
            }
            else
            {
                unactiveLoading();
                Debug.Log("Control briridor: SignIn not success=Google Failed to Authorize your login");
            }
        });
    }

    void linkGoogle() 
    {
        string authCode = PlayGamesPlatform.Instance.GetServerAuthCode();

        // With ForceLink false, a Google account already tied to another player is refused; the
        // error handler reports HTTP 400 as that case.
        LinkGoogleAccountRequest req = new LinkGoogleAccountRequest()
        {
            ForceLink = false,
            ServerAuthCode = authCode
        };
        PlayFabClientAPI.LinkGoogleAccount(req,
        OnGoogleAccountLinkSuccessed, OnPlayFabLinkGoogleError);
    }

    /// <summary>
    /// Reloads account info so the Google label and link button update; updateData hides the loader
    /// at the end of that chain.
    /// </summary>
    void OnGoogleAccountLinkSuccessed(LinkGoogleAccountResult obj)
    {

        SetUserData();
    }

	private void OnPlayFabLinkGoogleError(PlayFabError obj)
	{
        Debug.Log("force link google fail error=" + obj.HttpCode);

        unactiveLoading();
        
        // A 400 gets the already-linked message and any other code a generic one; unlike Facebook,
        // no force-link dialog is offered.
        if (obj.HttpCode == 400)
            showToast("Account already linked to another user.");
        else
        {
            showToast("Failed to link Google");
        }
    }
    #endregion

    #region Facebook
    void OnFacebookInitialized ()
    {
        bfacebook.enabled = true;
    }

    /// <summary>
    /// Facebook login: an existing FB session is reused directly; otherwise FB logs in with publish
    /// permissions (a null list) and OnFacebookLoggedIn continues.
    /// </summary>
    public void connectFacebook()
    {
        activeLoading();
        
        if (FB.IsLoggedIn)
        {
            connectPlayFabFacebook();
        }
        else
        {
            FB.LogInWithPublishPermissions(null, OnFacebookLoggedIn);
        }
    }

    void OnFacebookLoggedIn(ILoginResult result)
    {
        if (result == null || string.IsNullOrEmpty(result.Error))
        {
            connectPlayFabFacebook();
        }
        else
        {
            unactiveLoading();
            
            showToast("Facebook Auth Failed");
        }
    }

    /// <summary>
    /// Sends the current Facebook access token to PlayFab and creates an account if none exists;
    /// AccessToken.CurrentAccessToken must already be set by an FB login.
    /// </summary>
    void connectPlayFabFacebook()
    {
        PlayFabClientAPI.LoginWithFacebook(new LoginWithFacebookRequest
        {
            CreateAccount = true,
            AccessToken = AccessToken.CurrentAccessToken.TokenString
        }, OnPlayfabFacebookAuthComplete, OnPlayfabFacebookAuthFailed);

    }

    /// <summary>
    /// Records CONEXION_FACEBOOK before loading account data, so the next UpdateConexion reloads it
    /// while PlayFab stays logged in.
    /// </summary>
    private void OnPlayfabFacebookAuthComplete(LoginResult result)
    {
        PlayerPrefs.SetInt(KEY_CONEXION, CONEXION_FACEBOOK);
        PlayerPrefs.Save();

        SetUserData();
    }

    private void OnPlayfabFacebookAuthFailed(PlayFabError error)
    {
        unactiveLoading();
        
        showToast("Facebook Auth Failed");
    }

    /// <summary>
    /// Mirrors connectFacebook, but ends in linkFacebook, which adds the Facebook account to the
    /// current PlayFab player.
    /// </summary>
    public void connectForLinkFacebook() 
    {
        activeLoading();
        if (FB.IsLoggedIn)
        {
            linkFacebook();
        }
        else
        {
            FB.LogInWithPublishPermissions(null, OnFacebookLoggedInForLink);
        }
    }

    void OnFacebookLoggedInForLink(ILoginResult result)
    {
        if (result == null || string.IsNullOrEmpty(result.Error))
        {
            linkFacebook();
        }
        else
        {
            unactiveLoading();
            
            showToast("Facebook Auth Failed");
        }
    }

    /// <summary>
    /// Non-forced link; on HTTP 400 the failure handler opens linkMessage so the user can choose
    /// forceLinkFacebook.
    /// </summary>
    void linkFacebook() 
    {
        PlayFabClientAPI.LinkFacebookAccount(new LinkFacebookAccountRequest()
        {
            AccessToken = AccessToken.CurrentAccessToken.TokenString,
            ForceLink = false
        }, OnPlayFabFacebookLinkComplete, OnPlayFabFacebookLinkFailed);
    }

    /// <summary>
    /// Sends the same request with ForceLink true, from the linkMessage choice; both link requests
    /// share their callbacks.
    /// </summary>
    public void forceLinkFacebook()
    {
        PlayFabClientAPI.LinkFacebookAccount(new LinkFacebookAccountRequest()
        {
            AccessToken = AccessToken.CurrentAccessToken.TokenString,
            ForceLink = true
        }, OnPlayFabFacebookLinkComplete, OnPlayFabFacebookLinkFailed);
    }

    private void OnPlayFabFacebookLinkComplete(LinkFacebookAccountResult obj)
    {
        SetUserData();
    }

    /// <summary>
    /// Unlike the Google link, a 400 here asks the user whether to force the link instead of only
    /// showing a toast.
    /// </summary>
    private void OnPlayFabFacebookLinkFailed(PlayFabError obj)
    {
        unactiveLoading();
        
        if (obj.HttpCode == 400)
            askForceLink();
        else
        {
            showToast("Failed to link Facebook account");
        }
    }


    #endregion

    /// <summary>
    /// Success callback of the Google login only: it stores CONEXION_GOOGLE, caches the PlayFab id,
    /// then requests a Photon token for AuthenticateWithPhotonGoogle.
    /// </summary>
    void OnPlayFabConnected(LoginResult obj)
    {
        PlayerPrefs.SetInt(KEY_CONEXION, CONEXION_GOOGLE);
        PlayerPrefs.Save();

        _playFabPlayerIdCache = obj.PlayFabId;

        PlayFabClientAPI.GetPhotonAuthenticationToken(new GetPhotonAuthenticationTokenRequest(){
            PhotonApplicationId = PhotonNetwork.PhotonServerSettings.AppID
        }, AuthenticateWithPhotonGoogle, OnPlayFabError);

    }


    /// <summary>
    /// Same Photon auth setup as the device flow, but it then loads account data with SetUserData.
    /// </summary>
    private void AuthenticateWithPhotonGoogle(GetPhotonAuthenticationTokenResult obj)
    {
        AuthenticationValues authValues = new AuthenticationValues();
        authValues.AuthType = CustomAuthenticationType.Custom;
        authValues.AddAuthParameter("username", _playFabPlayerIdCache); // expected by PlayFab custom auth service
        authValues.AddAuthParameter("token", obj.PhotonCustomAuthenticationToken);

        // We finally tell Photon to use this authentication parameters throughout the entire application.
        PhotonNetwork.AuthValues = authValues;

        SetUserData();
    }

    /// <summary>
    /// Failure handler for the Google login and the Photon token requests: it hides the loader and
    /// logs the report, with no toast.
    /// </summary>
    void OnPlayFabError(PlayFabError obj)
    {
        unactiveLoading();
        Debug.Log("Control briridor: PlayFabError=" + obj.GenerateErrorReport());
    }

    
    
    /// <summary>
    /// Starts the async account info fetch; success continues in OnGetAccountInfoSuccess and
    /// failure in OnPlayFabCallbackError.
    /// </summary>
    void SetUserData()
    {
        GetAccountInfoRequest request = new GetAccountInfoRequest();

        PlayFabClientAPI.GetAccountInfo(request, 
            OnGetAccountInfoSuccess, OnPlayFabCallbackError);

        // Set right away, before the account info reply arrives.
        iconoUser.sprite = iconoUserOn;
    }

    /// <summary>
    /// Fills the signed-in panels from User.instance; it is called only from
    /// OnGetAccountInfoSuccess, so it reflects the latest fetch.
    /// </summary>
    private void updateData()
    {
        datos_anim.SetBool("visible", true);
        conexion_anim.SetBool("visible", false);
        conectado_anim.SetBool("visible", true);

        id.text = LocalizationManager.instance.GetLocalizedValue("Id") + " " + User.instance.getPFId();

        // A null or empty nick shows the input field instead of the label, so the player can
        // choose one.
        if (!object.Equals(User.instance.getPFNick(), null) && User.instance.getPFNick().Length > 0)
        {
            inick.gameObject.SetActive(false);
            txtnick.gameObject.SetActive(true);
            txtnick.text = LocalizationManager.instance.GetLocalizedValue("Nick") + " " + User.instance.getPFNick();
        }
        else
        {
            inick.gameObject.SetActive(true);

            // A new SubmitEvent replaces onEndEdit each time, so repeated refreshes never stack
            // SubmitNick listeners.
            InputField.SubmitEvent se = new InputField.SubmitEvent();
            se.AddListener(SubmitNick);
            inick.onEndEdit = se;

            txtnick.gameObject.SetActive(false);
        }

        // A non-null Google id counts as linked: the email is shown and the link button is
        // disabled with the desactivado sprite.
        if (!object.Equals(User.instance.getGId(), null))
        {
            google_txt_user.text = User.instance.getGEmail();
            google_nam_anim.SetBool("conectado", true);

            blinkgoogle.interactable = false;
            blinkgoogle.image.sprite = desactivado;
        }
        else 
        {
            blinkgoogle.interactable = true;
            blinkgoogle.image.sprite = activado;
        }
        // Same rule for Facebook, keyed on the Facebook id, with the full name as label.
        if (!object.Equals(User.instance.getFId(), null))
        {
            facebook_txt_user.text = User.instance.getFName();
            facebook_nam_anim.SetBool("conectado", true);

            blinkfacebook.interactable = false;
            blinkfacebook.image.sprite = desactivado;
        }
        else
        {
            blinkfacebook.interactable = true;
            blinkfacebook.image.sprite = activado;
        }

        // Ends the loading that the login or link action started.
        unactiveLoading();
    }

    /// <summary>
    /// Resets labels, icons and animators to the signed-out look and clears User.instance if one
    /// exists; UpdateConexion and desconectar call it.
    /// </summary>
    private void RemoveUserData()
    {
        id.text = LocalizationManager.instance.GetLocalizedValue("Id");

        inick.gameObject.SetActive(false);
        txtnick.gameObject.SetActive(true);
        txtnick.text = LocalizationManager.instance.GetLocalizedValue("Nick");

        google_txt_user.text = string.Empty;
        facebook_txt_user.text = string.Empty;

        google_nam_anim.SetBool("conectado", false);
        facebook_nam_anim.SetBool("conectado", false);
        iconoUser.sprite = iconoUserOff;

        if (!object.Equals(User.instance, null))
        {
            User.instance.clean();
        }


    }

    void OnPlayFabCallbackError(PlayFabError obj)
    {
        Debug.Log("error loading data=" + obj.ErrorMessage);
        unactiveLoading();
    }

    void AddEmail(string mail) 
    {
        AddOrUpdateContactEmailRequest update = new AddOrUpdateContactEmailRequest()
        {
            EmailAddress = mail
        };
        PlayFabClientAPI.AddOrUpdateContactEmail(update, delegate(AddOrUpdateContactEmailResult obj) { },
        delegate(PlayFabError obj) { });

    }

    /// <summary>
    /// Copies the PlayFab account info into User.instance, making a new User if none exists, passes
    /// it to User.Instanciar, then refreshes the screen.
    /// </summary>
    void OnGetAccountInfoSuccess(GetAccountInfoResult result)
    {
        UserAccountInfo account = result.AccountInfo;
        User user;

        if (object.Equals(User.instance, null))
        {
            user = new User();
        }
        else
        {
            user = User.instance;
        }

        user.setPFId(account.PlayFabId);
        user.setPFNick(account.TitleInfo.DisplayName);
        user.setPFAvatar(account.TitleInfo.AvatarUrl);
        user.setBanned(account.TitleInfo.isBanned);

        // Google and Facebook fields are set only when PlayFab returns that info; otherwise
        // updateData sees those ids as they were before.
        if (!object.Equals(account.GoogleInfo, null))
        {
            user.setGEmail(account.GoogleInfo.GoogleEmail);
            user.setGGender(account.GoogleInfo.GoogleGender);
            user.setGId(account.GoogleInfo.GoogleId);
            user.setGLocale(account.GoogleInfo.GoogleLocale);
        }
        if (!object.Equals(account.FacebookInfo, null))
        {
            user.setFId(account.FacebookInfo.FacebookId);
            user.setFName(account.FacebookInfo.FullName);
        }

        User.Instanciar(user);

        updateData();
    }

    /// <summary>
    /// The screen shows the new nickname before PlayFab replies, and the input again if it fails.
    /// </summary>
    void SubmitNick(string nick)
    {
        txtnick.gameObject.SetActive(true);
        txtnick.text = LocalizationManager.instance.GetLocalizedValue("Nick") + " " + nick;
        inick.gameObject.SetActive(false);

        UpdateUserTitleDisplayNameRequest req = new UpdateUserTitleDisplayNameRequest()
        {
            DisplayName = nick
        };
        // Success needs no step because the label already shows the nick; failure brings back only
        // the input, and the label text stays as it was.
        PlayFabClientAPI.UpdateUserTitleDisplayName(req, delegate (UpdateUserTitleDisplayNameResult obj) {}
        , (PlayFabError obj) => { txtnick.gameObject.SetActive(false); inick.gameObject.SetActive(true); });
    }

    private void OnLoginFailure(PlayFabError error)
    {
        unactiveLoading();
        
        Debug.LogWarning("Something went wrong with your first API call.  :(");
        Debug.LogError("Here's some debug information:");
        Debug.LogError(error.GenerateErrorReport());
    }

    /// <summary>
    /// Checks the current state first, so repeated calls from chained callbacks leave an active
    /// loader as it is.
    /// </summary>
    void activeLoading() 
    {
        if(!loading.GetActive())
            loading.SetActive(true);
    }
    void unactiveLoading() 
    {
        if (loading.GetActive())
            loading.SetActive(false);
    }

    void showToast(string v)
    {
        toast.showToast(v);
    }

    /// <summary>
    /// Back is allowed only when no request is pending and the link dialog is closed.
    /// </summary>
    internal bool backable()
    {
        return !loading.GetActive() && !linkMessage.GetActive();
    }

    /// <summary>
    /// Only closes the link dialog; with the dialog closed it does nothing.
    /// </summary>
    internal void back()
    {
        if (linkMessage.GetActive())
        {
            linkMessage.SetActive(false);
        }
    }
}
