/*
 * Serializable list of key and value pairs holding localized strings.
 */
using UnityEngine;

[System.Serializable]
public class LocalizationData {
    public LocalizationItem[] items;
}

[System.Serializable]
public class LocalizationItem
{
    public string key;
    public string value;
}
