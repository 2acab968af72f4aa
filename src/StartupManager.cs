/*
 * Signs the player in at startup, then loads the menu scene behind a fade. Start waits for
 * localization and reads the saved sign-in kind from PlayerPrefs. When the device is online it
 * starts device, Facebook or Google Play Games sign-in with PlayFab; when offline it loads the
 * scene at once. Each successful PlayFab login stores the PlayFab id, requests a Photon token and
 * sets Photon custom authentication before loading the scene. Each failure path shows a toast and
 * still loads the scene, so sign-in never blocks startup.
 */
using System.Collections;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using Facebook.Unity;

using AccessToken = Facebook.Unity.AccessToken;
using CanvasGroup = UnityEngine.CanvasGroup;

public class StartupManager : MonoBehaviour
{
    /// <summary>
    /// LoadScene waits until this group's alpha is exactly 1 before it activates the menu scene.
    /// </summary>
    public CanvasGroup fadeimg;
    public Animator anim;
    public ToastScript toast;
    public Slider slider;
    public Text loadingtext;
    /// <summary>
    /// PlayFab id from the latest login. AuthenticateWithPhoton sends it as the Photon username, so
    /// each login callback sets it before it requests the Photon token.
    /// </summary>
    private string _playFabPlayerIdCache;

	// Use this for initialization
	IEnumerator Start () {
	    // Starts hidden; LoadScene sets "visible" to true once the scene is nearly loaded.
	    anim.SetBool("visible",false);
        PlayFabSettings.TitleId = "YOUR_TITLE_ID";

        // Polls once per frame, because the loading text and toasts below need localized values.
        while (!LocalizationManager.instance.GetIsReady())
	    {
	        yield return null;
	    }

	    loadingtext.text = LocalizationManager.instance.GetLocalizedValue("LoadingUser");
	    var conexion = PlayerPrefs.GetInt(UserLoad.KEY_CONEXION, UserLoad.CONEXION_NONE);
        Debug.Log("conexion="+conexion);
	    // The bar reads 0.2 during sign-in. LoadScene then moves it to 0.6, and after that to 0.5
	    // plus half the load progress.
	    slider.value = 0.2f;
        // CONEXION_NONE signs in with the device. Any value that is not one of UserLoad's kinds
        // matches no case, so neither sign-in nor scene loading starts.
        switch (conexion)
	    {
	        case UserLoad.CONEXION_NONE:
	            Debug.Log("none");
	            if (hasInternet())
	            {
	                conectarDevice();
	            }
	            else
	            {
	                StartCoroutine(LoadScene());
                }
	            break;

            case UserLoad.CONEXION_FACEBOOK:
	            Debug.Log("facebook");
	            if (hasInternet())
	            {
                    FB.Init(OnFacebookInitialized);
                }
	            else
                {
	                StartCoroutine(LoadScene());
	            }
                break;

            case UserLoad.CONEXION_GOOGLE:
	            Debug.Log("google");
                if (hasInternet())
	            {
                    SetupGooglePlayGames();
                }
	            else
                {
	                StartCoroutine(LoadScene());
                }
                break;
	    }
    }

    /// <summary>
    /// Checks reachability only, not a working connection. When the device is unreachable it shows
    /// the localized internet error toast itself.
    /// </summary>
    private bool hasInternet()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			return true;
		}
		else
		{
			showToast(LocalizationManager.instance.GetLocalizedValue("internet_error"));
			return false;
		}
	}

    IEnumerator LoadScene()
	{
        slider.value = 0.6f;
	    loadingtext.text = LocalizationManager.instance.GetLocalizedValue("LoadingResources");
        // Loads build index 1 without activating it. The steps below look the scene up by the name
        // "Menu".
        var operation = SceneManager.LoadSceneAsync(1);
        operation.allowSceneActivation = false;
        // Unity holds progress at 0.9 while activation is off, so the loop ends there. Progress
        // from 0 to 0.9 maps onto 0.5 to 0.95 on the bar; for example, 0.4 gives 0.7.
        while (operation.progress < .9f)
        {
            slider.value = 0.5f+ operation.progress/2;
            yield return null;
        }
        anim.SetBool("visible",true);

        // The exact comparison means the fade must bring alpha to exactly 1 before activation goes
        // ahead.
        yield return new WaitUntil(() => fadeimg.alpha == 1);
        operation.allowSceneActivation = true;
        // SetActiveScene needs a loaded scene, so the code waits for Menu to finish loading first.
        yield return new WaitUntil(() => SceneManager.GetSceneByName("Menu").isLoaded);
        SceneManager.SetActiveScene(SceneManager.GetSceneByName("Menu"));
    }

    public void conectarDevice()
    {
        // Uses the device's unique identifier as the Android device id. CreateAccount makes the
        // first sign-in create the PlayFab account.
        PlayFabClientAPI.LoginWithAndroidDeviceID(new LoginWithAndroidDeviceIDRequest()
        {
            AndroidDeviceId = SystemInfo.deviceUniqueIdentifier,
            TitleId = PlayFabSettings.TitleId,
            CreateAccount = true
        }, OnPlayfabDeviceAuthComplete, OnPlayfabDeviceAuthFailed);
    }
    private void OnPlayfabDeviceAuthComplete(LoginResult result)
    {
        _playFabPlayerIdCache = result.PlayFabId;
        // The token request is keyed to the app id in Photon's server settings.
        PlayFabClientAPI.GetPhotonAuthenticationToken(new GetPhotonAuthenticationTokenRequest()
         {
             PhotonApplicationId = PhotonNetwork.PhotonServerSettings.AppID
         },AuthenticateWithPhoton,OnPlayFabError);
    }

    private void OnPlayfabDeviceAuthFailed(PlayFabError error)
    {
        StartCoroutine(LoadScene());
        Debug.Log("device Auth Failed="+error.ErrorMessage);
        showToast("Device Auth Failed");
    }

    private void AuthenticateWithPhoton(GetPhotonAuthenticationTokenResult obj)
    {
        // Custom authentication sends the cached PlayFab id and the PlayFab-issued token as the
        // username and token parameters.
        AuthenticationValues customAuth = new AuthenticationValues
        {
            AuthType = CustomAuthenticationType.Custom
        };
        customAuth.AddAuthParameter("username", _playFabPlayerIdCache);
        customAuth.AddAuthParameter("token", obj.PhotonCustomAuthenticationToken);

        // Later Photon connections read their credentials from AuthValues.
        PhotonNetwork.AuthValues = customAuth;

        StartCoroutine(LoadScene());
    }

    //Code For Google
    private void SetupGooglePlayGames()
    {
        // Asks for the profile scope, the email and a server auth code; connectGoogle passes the
        // code to PlayFab.
        var config = 
            new PlayGamesClientConfiguration.Builder()
            .AddOauthScope("profile")
            .RequestServerAuthCode(false)
            .RequestEmail()
            .Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = false;
        // The instance must be initialized and activated before connectGoogle calls Authenticate
        // on it.
        PlayGamesPlatform.Activate();
        connectGoogle();
    }


    public void connectGoogle()
    {
        PlayGamesPlatform.Instance.Authenticate(success =>
        {
            if (success)
            {
                var serverAuthCode = PlayGamesPlatform.Instance.GetServerAuthCode();
                PlayFabClientAPI.LoginWithGoogleAccount(new LoginWithGoogleAccountRequest()
                {

                    TitleId = PlayFabSettings.TitleId, 
                    ServerAuthCode = serverAuthCode, 
                    CreateAccount = true
                }, OnPlayFabConnected, OnPlayFabError);

            }
            else
            {
                showToast("Google connection error");
                StartCoroutine(LoadScene());
            }
        });
    }

    private void OnPlayFabConnected(LoginResult obj)
    {
        _playFabPlayerIdCache = obj.PlayFabId;
        PlayFabClientAPI.GetPhotonAuthenticationToken(new GetPhotonAuthenticationTokenRequest()
        {
            PhotonApplicationId = PhotonNetwork.PhotonServerSettings.AppID
        }, AuthenticateWithPhoton, OnPlayFabError);


    }

    /// <summary>
    /// Shared failure handler for all three Photon token requests and for the Google PlayFab login.
    /// It shows its toast and loads the scene.
    /// </summary>
    private void OnPlayFabError(PlayFabError obj)
    {
        StartCoroutine(LoadScene());
        showToast("Google connection error");

    }

    //Code For Facebook
    private void OnFacebookInitialized()
    {
        connectFacebook();
    }

    public void connectFacebook()
    {
        // Reuses an existing Facebook session. Otherwise it asks for publish permissions with no
        // named permissions.
        if (FB.IsLoggedIn)
        {
            connectPlayFabFacebook();
        }
        else
        {
            FB.LogInWithPublishPermissions(null,OnFacebookLoggedIn);
        }

    }

    private void OnFacebookLoggedIn(ILoginResult result)
    {
        // A null result or an empty error string takes the PlayFab path; only a non-empty error
        // ends in the toast and the scene load.
        if (result == null || string.IsNullOrEmpty(result.Error))
        {
            connectPlayFabFacebook();
        }
        else
        {
            showToast("Facebook connection error");
            StartCoroutine(LoadScene());
        }
    }

    private void connectPlayFabFacebook()
    {
        // Reads the current Facebook access token, so this call assumes FB is already logged in.
        PlayFabClientAPI.LoginWithFacebook(new LoginWithFacebookRequest {  CreateAccount = true,AccessToken = AccessToken.CurrentAccessToken.TokenString},OnPlayfabFacebookAuthComplete,OnPlayfabFacebookAuthFailed);
    }
    private void OnPlayfabFacebookAuthComplete(LoginResult result)
    {
        _playFabPlayerIdCache = result.PlayFabId;
        PlayFabClientAPI.GetPhotonAuthenticationToken(new GetPhotonAuthenticationTokenRequest()
        {
            PhotonApplicationId = PhotonNetwork.PhotonServerSettings.AppID
        }, AuthenticateWithPhoton, OnPlayFabError);
    }

    void OnPlayfabFacebookAuthFailed(PlayFabError error)
    {
        showToast("Facebook connection error");
        StartCoroutine(LoadScene());

    }

    /// <summary>
    /// Passes the message to the toast component.
    /// </summary>
    private void showToast(string v)
    {
        toast.showToast(v);
    }
}
