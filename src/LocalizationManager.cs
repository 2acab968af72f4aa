/*
 * Loads UI strings and a question set from StreamingAssets, choosing Spanish or English files by
 * system language, and shares them through one static instance. LoadLocalizedText fills the key
 * table, then reads the questions file named by the "questions_file" value, and only after that
 * does the ready flag turn true.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;


public class LocalizationManager : MonoBehaviour {

    /// <summary>
    /// Set by the first instance to run Awake; later instances destroy their GameObject.
    /// </summary>
    public static LocalizationManager instance;

    private Dictionary<string, string> localizedText;
    private bool isReady = false;

    private SPreguntas preguntas;

    private string missingTextString = "Localized text not found";

    void Awake()
    {
        if (instance == null)
        {
            //if we don't have an [_instance] set yet
            instance = this;
            // Every language other than Spanish falls back to the English file.
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Spanish:
                    getLocalizedText("localizedText_es.json");
                    break;
                default:
                    getLocalizedText("localizedText_en.json");
                    break;
            }
            
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        //Sets this to not be destroyed when reloading scene
        DontDestroyOnLoad(gameObject);
    }

    public void getLocalizedText(string fileName)
    {
        string dataAsJson = getStringFromFile(fileName);
        LoadLocalizedText(dataAsJson);
    }

    void LoadLocalizedText(string dataAsJson)
    {
        localizedText = new Dictionary<string, string>();
        LocalizationData loadedData = JsonUtility.FromJson<LocalizationData>(dataAsJson);

        for (int i = 0; i < loadedData.items.Length; i++)
        {
            // Dictionary.Add throws on a repeated key, so each key must appear once in the JSON.
            localizedText.Add(loadedData.items[i].key, loadedData.items[i].value);
        }

        // The questions file name comes from the strings just loaded, so each language can name
        // its own question set.
        LoadGameData(GetLocalizedValue("questions_file"));
    }

    string getStringFromFile(string fileName)
    {
        //Application.streamingAssetsPath is readonly in android so we have to use www instead of system.io 
        if (Application.platform == RuntimePlatform.Android)
        {
            string filePath = Application.streamingAssetsPath + "/" + fileName;
            WWW reader = new WWW(filePath);
            // Blocks until the request finishes, then drops three leading bytes before decoding.
            while (!reader.isDone){}

            missingTextString = filePath;
            return System.Text.Encoding.UTF8.GetString(reader.bytes, 3, reader.bytes.Length - 3);
        }

        string localFilePath = Path.Combine(Application.streamingAssetsPath, fileName);
        if (File.Exists(localFilePath))
        {
            return File.ReadAllText(localFilePath);
        }

        // Non-Android platforms return null when the file is absent.
        return null;
    }

    public void LoadGameData(string gameDataFileName)
    {
        string dataAsJson = getStringFromFile(gameDataFileName);

        preguntas = JsonUtility.FromJson<SPreguntas>(dataAsJson);

        isReady = true;
    }

    public SPreguntas GetPreguntas()
    {
        return preguntas;
    }

    public string GetLocalizedValue(string key)
    {
        // Unknown keys yield missingTextString instead of throwing.
        string result = missingTextString;
        if (localizedText.ContainsKey(key))
        {
            result = localizedText[key];
        }

        return result;
    }

    public bool GetIsReady()
    {
        return isReady;
    }
}
