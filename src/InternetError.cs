/*
 * Uses OnGUI to show a bottom-centred box with either a localized internet error or a connecting
 * message. The error takes priority and hides itself after two seconds. The connecting message
 * stays until desactivarConexion or activarInternet is called.
 */
using UnityEngine;

public class InternetError : MonoBehaviour
{
  private float timeForMessage = 0;
  private bool internetActive = false;
  private bool conexionActive = false;

  void OnGUI()
  {
    if (internetActive)
    {
      string message = LocalizationManager.instance.GetLocalizedValue("internet_error");
      GUIContent content = new GUIContent(message);
      GUIStyle style = GUI.skin.box;
      style.alignment = TextAnchor.MiddleCenter;
      Vector2 messageSize = style.CalcSize(content);
      // Font size scales with screen width: 60 at 1920 pixels wide, 30 at 960.
      style.fontSize = (int)(60.0f * Screen.width / 1920);
      // The box is 1.2 times the measured text width and twice its height, centred horizontally,
      // with its top six text heights above the bottom of the screen.
      Rect rectMessage = new Rect(Screen.width / 2 - messageSize.x * 1.2f / 2, Screen.height - messageSize.y * 6f, 1.2f * messageSize.x, 2 * messageSize.y);
      GUI.Box(rectMessage, message);
    }
    else
    if (conexionActive)
    {
      string message = LocalizationManager.instance.GetLocalizedValue("conectando");
      GUIContent content = new GUIContent(message);
      GUIStyle style = GUI.skin.box;
      style.alignment = TextAnchor.MiddleCenter;
      Vector2 messageSize = style.CalcSize(content);
      style.fontSize = (int)(60.0f * Screen.width / 1920);
      Rect rectMessage = new Rect(Screen.width / 2 - messageSize.x * 1.2f / 2, Screen.height - messageSize.y * 6f, 1.2f * messageSize.x, 2 * messageSize.y);
      GUI.Box(rectMessage, message);
    }
  }

  // Update is called once per frame
  void Update()
  {
    if (internetActive)
    {
      
      timeForMessage+=Time.deltaTime;
      if (timeForMessage > 2)
      {
        internetActive = false;
        timeForMessage = 0;
      }

    }else
    if (conexionActive)
    {

      timeForMessage += Time.deltaTime;
      if (timeForMessage > 2)
      {
        internetActive = false;
        timeForMessage = 0;
      }

    }
  }

  /// <summary>
  /// Showing the error replaces the connecting message.
  /// </summary>
  public void activarInternet()
  {
    internetActive = true;
    conexionActive = false;
  }

  public void activarConexion()
  {
    conexionActive = true;
    internetActive = false;
  }
  public void desactivarConexion()
  {
    conexionActive = false;
  }

  

}
