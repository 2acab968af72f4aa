/*
 * Sets the attached Text to its key's localized value once, at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedText : MonoBehaviour {

	public string key;

	// Use this for initialization
	void Start () {
        Text text = GetComponent<Text>();
        text.text = LocalizationManager.instance.GetLocalizedValue(key);
	}
}
