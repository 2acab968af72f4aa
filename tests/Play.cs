// Runs the game in this process as the host does: a fresh start of the player (every stand-in back
// to its start), the host's actions, and what the game printed meanwhile.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Facebook.Unity;
using GooglePlayGames;
using PlayFab;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    static StringWriter output = new StringWriter();

    /// <summary>A new start; PlayerPrefs.txt stays only when asked, as between two runs of the host.</summary>
    public static void Start(bool keepPrefs = false, string lang = "C.UTF-8")
    {
        if (!keepPrefs)
            File.Delete("PlayerPrefs.txt");
        Environment.SetEnvironmentVariable("LANG", lang);
        Engine.Reset();
        PhotonCloud.Reset();
        PlayFabClientAPI.Reset();
        FB.Reset();
        PlayGamesPlatform.Reset();
        User.instance = null;
        typeof(GameManager).GetField("sinresponder", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        UnityEngine.Random.InitState(7);
        output = new StringWriter();
        Console.SetOut(output);
        Program.Start();
    }

    /// <summary>All that the game printed since the start.</summary>
    public static string Printed { get { return output.ToString(); } }

    /// <summary>Runs the actions; gives what was printed meanwhile.</summary>
    public static string Do(params string[] actions)
    {
        int mark = output.GetStringBuilder().Length;
        foreach (string action in actions)
            Program.Act(action);
        return output.ToString().Substring(mark);
    }

    /// <summary>The value of NAME's line in the last show, or null.</summary>
    public static string Shown(string show, string name)
    {
        return show.Split('\n').Where(l => l.StartsWith(name + ": ")).Select(l => l.Substring(name.Length + 2)).FirstOrDefault();
    }

    public static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault();
    }

    /// <summary>Runs frames until the condition holds, for at most that many seconds of game time.</summary>
    public static bool Until(Func<bool> condition, float seconds = 60)
    {
        for (int i = 0; i < seconds / Engine.Step && !condition(); i++)
            Engine.Frame();
        return condition();
    }

    /// <summary>Once the answers take a click, clicks the shown question's right answer, or a wrong one.</summary>
    public static void Answer(bool right)
    {
        Button b1 = GameObject.Find("b1").GetComponent<Button>();
        Assert.True(Until(() => b1.interactable), "no question to answer");
        // A click during the question's entry is ignored, so it is tried again each frame.
        Assert.True(Until(() =>
        {
            string pregunta = GameObject.Find("TextoPregunta").GetComponent<Text>().text;
            string correcta = LocalizationManager.instance.GetPreguntas().preguntas.First(p => p.pregunta == pregunta).respuesta1;
            Do("click " + new[] { "b1", "b2", "b3", "b4" }.First(b => (GameObject.Find(b).GetComponentInChildren<Text>().text == correcta) == right));
            return !b1.interactable;
        }, 5));
    }

    /// <summary>Waits until a question can be answered or the match has ended; true for a question.</summary>
    public static bool Asked()
    {
        Until(() => GameObject.Find("b1").GetComponent<Button>().interactable || GameObject.Find("txtfinal").GetComponent<Text>().text != "");
        return GameObject.Find("txtfinal").GetComponent<Text>().text == "";
    }
}
