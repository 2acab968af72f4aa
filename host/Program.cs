// The start: plays the Unity player's part. It builds the game's scenes, loads scene 0 and takes one
// action a line from its input until the input ends or the game quits (the actions are in README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// The quit check runs before each read, so once an action quits the game no further input line
    /// is taken.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Act(line);
    }

    /// <summary>A fresh start of the player: the scenes are added and scene 0 is loaded.</summary>
    public static void Start()
    {
        // Scenes are added before the first load, since scene 0 is one of them.
        Scenes.Add();
        Engine.LoadScene(0);
    }

    public static void Act(string line)
    {
        // Splits into at most three words: the action, its target and the rest of the line kept
        // whole. For example, "type inick big red fox" sets the field to "big red fox". Runs of
        // spaces between the first words are dropped.
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "wait":
                // Seconds become whole frames by rounding. With a step of 0.1, "wait 0.25" rounds
                // 2.5 to 2, because Math.Round rounds halves to even. The loop stops early if a
                // frame quits the game.
                for (int i = (int)Math.Round(Number(arg) / Engine.Step); i > 0 && !Engine.quit; i--)
                    Engine.Frame();
                break;
            case "click":
                Click(arg);
                break;
            case "type":
                // Setting text alone does not end the edit, so onEndEdit is fired by hand with the
                // new text, as a player leaving the field would.
                InputField field = Usable<InputField>(arg);
                if (field != null)
                {
                    field.text = words.Length > 2 ? words[2] : "";
                    field.onEndEdit.Invoke(field.text);
                }
                break;
            case "slide":
                Slider slider = Usable<Slider>(arg);
                if (slider != null)
                    slider.value = Number(words.Length > 2 ? words[2] : "");
                break;
            // Escape is the only key handled here; any other key falls through to the
            // unknown-action line.
            case "key" when arg == "escape":
                Engine.PressKey(KeyCode.Escape);
                break;
            case "net" when arg == "off" || arg == "on":
                Application.internetReachability = arg == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            case "show":
                Console.Write(Show());
                break;
            default:
                Console.WriteLine("unknown action: " + line);
                break;
        }
    }

    static float Number(string s)
    {
        // The invariant culture makes a decimal point parse the same whatever the machine's
        // locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static void Click(string name)
    {
        GameObject go = GameObject.Find(name);
        // A Toggle is checked first because it has no onClick; a click flips isOn, which in turn
        // calls its onValueChanged listeners.
        if (go != null && go.GetComponent<Toggle>() != null)
        {
            Toggle toggle = Usable<Toggle>(name);
            if (toggle != null)
                toggle.isOn = !toggle.isOn;
        }
        else
        {
            // Anything else, including a name that matches no active object, is tried as a Button,
            // so a missing object still prints the can't-be-used line.
            Button button = Usable<Button>(name);
            if (button != null)
                button.onClick.Invoke();
        }
    }

    /// <summary>The active, enabled, interactable widget with that name, in no group that blocks it.</summary>
    static T Usable<T>(string name) where T : Selectable
    {
        GameObject go = GameObject.Find(name);
        T widget = go == null ? null : go.GetComponent<T>();
        // GetComponentsInParent includes the object itself, so a CanvasGroup on the widget's own
        // object blocks it just as an ancestor's does. For example, goMenu stays refused while
        // endcanvas's group has interactable false.
        if (widget != null && widget.enabled && widget.interactable && !go.GetComponentsInParent<CanvasGroup>().Any(g => !g.interactable))
            return widget;
        Console.WriteLine(name + " can't be used now");
        return null;
    }

    /// <summary>The active scene, then a line for each visible object that shows something.</summary>
    public static string Show()
    {
        StringBuilder s = new StringBuilder("scene: " + SceneManager.GetActiveScene().name + "\n");
        // FindObjectsOfType returns only active objects, so inactive ones such as a hidden toast
        // are left out.
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            GameObject go = t.gameObject;
            string shown = Shown(go);
            // An object under any CanvasGroup with alpha 0 counts as faded out and is skipped.
            if (shown != null && !go.GetComponentsInParent<CanvasGroup>().Any(g => g.alpha == 0))
                s.Append(go.name + ": " + shown + "\n");
        }
        if (Engine.guiBox != null)
            s.Append("box: " + Engine.guiBox + "\n");
        return s.ToString();
    }

    static string Shown(GameObject go)
    {
        Button button = go.GetComponent<Button>();
        Toggle toggle = go.GetComponent<Toggle>();
        Slider slider = go.GetComponent<Slider>();
        InputField field = go.GetComponent<InputField>();
        Text text = go.GetComponent<Text>();
        Image image = go.GetComponent<Image>();
        // The first matching kind wins, so a button's own Image appears inside the button's line
        // rather than as a line of its own. For example, b1 gives " (interactable, sprite normal)"
        // with a leading space, because its label is enabled but empty.
        if (button != null)
        {
            Text label = go.GetComponentInChildren<Text>();
            string sprite = image != null && image.sprite != null ? ", sprite " + image.sprite.name : "";
            return (label != null && label.enabled ? label.text + " " : "") + "(" + (button.interactable ? "" : "not ") + "interactable" + sprite + ")";
        }
        if (toggle != null)
            return toggle.isOn ? "on" : "off";
        if (slider != null)
            return slider.value.ToString("0.##", CultureInfo.InvariantCulture);
        if (field != null)
            return field.text;
        Transform parent = go.transform.parent;
        // A Text whose parent is a Selectable is a widget's label, which that widget's line
        // already shows; empty or disabled texts are left out too.
        if (text != null && text.enabled && text.text.Length > 0 && (parent == null || parent.GetComponent<Selectable>() == null))
            return text.text;
        if (image != null && image.enabled)
            return image.sprite != null ? "sprite " + image.sprite.name : "image";
        return null;
    }
}
