/*
 * Animates the localized "looking_for_game" label by appending up to three dots, rebuilt every
 * half second.
 */
using UnityEngine;
using UnityEngine.UI;

public class looking_game : MonoBehaviour {

    public Text looking;
    int dots;
    float time;

	// Use this for initialization
	void Start () {
        looking.text = LocalizationManager.instance.GetLocalizedValue("looking_for_game");
	}
	
	// Update is called once per frame
	void Update () {
        time += Time.deltaTime;
        if (time > 0.5)
        {
            time = 0;
            dots++;
            // Dots cycle 0,1,2,3,0, so after four ticks, about two seconds, the label shows no
            // dots again.
            if (dots > 3)
                dots = 0;
            string msg = LocalizationManager.instance.GetLocalizedValue("looking_for_game");
            for (int i = 0; i < dots; i++)
                msg += ".";
            looking.text = msg;
        }
	}
}
