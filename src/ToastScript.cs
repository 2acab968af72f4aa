/*
 * Shows a message on this object for about one second and then hides it: showToast sets the text,
 * activates the object and resets the timer, and Update counts the timer down by frame time.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToastScript : MonoBehaviour {

    /// <summary>
    /// Seconds left before hiding; at 0 or below no countdown runs.
    /// </summary>
    private double time;
    public Text text;
    public void Update()
    {
        if (time > 0)
        {
            time -= Time.deltaTime;
            // The first frame that reaches 0 or below hides the object; a new showToast restarts
            // the timer at 1.
            if (time <= 0)
                gameObject.SetActive(false);
        }
    }

    public void showToast(string s)
    {
        time = 1;
        text.text = s;
        gameObject.SetActive(true);
        QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("graficos", 2));
    }

}
