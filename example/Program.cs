// The start: plays Unity's part — builds the scenes in code (GameScenes), loads S1_MainMenu, steps frames
// at a fixed rate and passes on the user's clicks and keys, read from standard input one a line:
//   <button name>   a click on the active, interactable button of that name
//   key <KeyCode>   one press of a key (e.g. key Escape)
//   fire            mouse button 0 down for one frame
//   wait <seconds>  let the game run
// After each action it prints the screen: the active panels, the texts they show and the buttons.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    const float Frame = 1f / 30f;

    // The screen goes to standard output; the game's own log (Debug.Log, print) to standard error.
    static TextWriter Out;

    public static void Main()
    {
        Out = Console.Out;
        Console.SetOut(Console.Error);
        Host.Reset();
        GameScenes.AddAll();
        SceneManager.LoadScene("S1_MainMenu");
        Steps(15);
        PrintScreen();
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            Out.WriteLine("> " + line);
            try
            {
                Act(line);
            }
            catch (Exception e)
            {
                Out.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
                Console.Error.WriteLine(e);
            }
            PrintScreen();
        }
    }

    static void Act(string line)
    {
        string[] words = line.Split(' ', 2);
        if (words[0] == "wait" && words.Length == 2)
        {
            Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture), Frame);
        }
        else if (words[0] == "key" && words.Length == 2)
        {
            KeyCode key = Enum.Parse<KeyCode>(words[1], true);
            Input.SetKey(key, true);
            Host.Step(Frame);
            Input.SetKey(key, false);
            Steps(5);
        }
        else if (line == "fire")
        {
            Input.SetMouseButton(0, true);
            Host.Step(Frame);
            Input.SetMouseButton(0, false);
            Steps(5);
        }
        else
        {
            Click(line);
        }
    }

    static void Click(string name)
    {
        foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
        {
            if (button.name == name && button.isActiveAndEnabled && button.interactable)
            {
                UiManager before = UnityEngine.Object.FindObjectOfType<UiManager>();
                button.onClick.Invoke();
                Steps(15);
                // A new scene came up: watch its fade-in to the end, as a user would.
                if (UnityEngine.Object.FindObjectOfType<UiManager>() != before)
                {
                    Steps(60);
                }
                return;
            }
        }
        Out.WriteLine("(no button " + name + " to click here)");
    }

    static void Steps(int frames)
    {
        for (int i = 0; i < frames && !Host.QuitRequested; i++)
        {
            Host.Step(Frame);
        }
    }

    static void PrintScreen()
    {
        if (Host.QuitRequested)
        {
            Out.WriteLine("[quit]");
            return;
        }
        Out.WriteLine("[" + SceneManager.GetActiveScene().name + (Time.timeScale == 0 ? ", paused" : "") + "]");
        UiManager ui = UnityEngine.Object.FindObjectOfType<UiManager>();
        if (!ui)
        {
            return;
        }
        // The faders are overlays, not screens.
        List<string> panels = new List<string>();
        foreach (FieldInfo field in typeof(ClassPanels).GetFields())
        {
            GameObject panel = field.GetValue(ui.ClsUi.Panels) as GameObject;
            if (panel && panel.activeInHierarchy && field.Name != "Parent" && field.Name != "SceneFader" && field.Name != "ScreenTransitioner")
            {
                panels.Add(field.Name);
            }
        }
        Out.WriteLine("panels: " + string.Join(", ", panels));
        foreach (Text text in ui.GetComponentsInChildren<Text>())
        {
            if (text.isActiveAndEnabled && text.text.Trim().Length > 0)
            {
                Button button = text.GetComponentInParent<Button>();
                Out.WriteLine("  " + (button ? button.name : text.name) + ": " + text.text.Trim());
            }
        }
        List<string> buttons = new List<string>();
        foreach (Button button in ui.GetComponentsInChildren<Button>())
        {
            if (button.isActiveAndEnabled)
            {
                buttons.Add(button.name + (button.interactable ? "" : " [locked]"));
            }
        }
        Out.WriteLine("buttons: " + string.Join(", ", buttons));
    }
}
