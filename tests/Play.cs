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
}
