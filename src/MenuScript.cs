using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The menu: the Play button starts an online game, and Escape goes back on the account screen or
/// quits.
/// </summary>
public class MenuScript : MonoBehaviour {

    public InternetError internetError;
    public UserLoad userLoad;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // While a request is pending or the link prompt is open, Escape only goes back there.
            if (!userLoad.backable())
                userLoad.back();
            else
                Application.Quit();
        }
    }

    public void jugar()
    {
        GameSoundsScript.instance.reproducirBoton();
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            internetError.activarInternet();
        }
        else
        {
            internetError.activarConexion();
            SceneManager.LoadScene(2);
        }
    }
}
