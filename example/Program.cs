// The start: plays the engine's part. It builds the placeholder scene, runs the frame loop and
// reads typed commands, one a line, printing after each what a player would see.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Program
{
    private const string COMMANDS = "commands: tap NAME, drag DX, run N, pause, resume";

    private static readonly string[] PANELS = { "coverBg", "bestGo", "completedGo", "gameOver", "revival", "nextLevelBack", "settingWindow", "musicChoosed", "soundChoosed" };

    /// <summary>
    /// The optional argument names the PlayerPrefs file; by default it lies beside the program.
    /// </summary>
    public static void Main(string[] args)
    {
        Engine.PrefsFile = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        Boot();
        Console.WriteLine(COMMANDS);
        Console.WriteLine(Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ');
            float number;
            if (words[0] == "tap" && words.Length == 2)
            {
                Tap(words[1]);
            }
            else if (words[0] == "drag" && words.Length == 2 && float.TryParse(words[1], out number))
            {
                Drag(number);
            }
            else if (words[0] == "run" && words.Length == 2 && float.TryParse(words[1], out number))
            {
                Run((int)number);
            }
            else if (words[0] == "pause" || words[0] == "resume")
            {
                Engine.Pause(words[0] == "pause");
            }
            else
            {
                Console.WriteLine(COMMANDS);
                continue;
            }
            Console.WriteLine(Screen());
        }
    }

    /// <summary>
    /// Builds the scene and runs the first frame, in which the game starts.
    /// </summary>
    public static void Boot()
    {
        Placeholder.Build();
        Engine.Step();
    }

    /// <summary>
    /// A toggle is switched on; any other object gets the OnClick message, as NGUI sends it.
    /// </summary>
    public static void Tap(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null)
        {
            Console.WriteLine("nothing to tap: " + name);
        }
        else if (go.GetComponent<UIToggle>() != null)
        {
            go.GetComponent<UIToggle>().value = true;
        }
        else
        {
            go.SendMessage("OnClick");
        }
    }

    /// <summary>
    /// A mouse-down, then a drag of dx pixels, handled in the next frame's OnGUI.
    /// </summary>
    public static void Drag(float dx)
    {
        Engine.Post(new UnityEngine.Event { type = EventType.MouseDown, mousePosition = new Vector2(400, 300) });
        Engine.Post(new UnityEngine.Event { type = EventType.MouseDrag, mousePosition = new Vector2(400 + dx, 300) });
        Engine.Step();
    }

    public static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Step();
        }
    }

    /// <summary>
    /// The visible labels, the progress bar, the panels that are up, and the tower and ball.
    /// </summary>
    public static string Screen()
    {
        List<string> labels = new List<string>();
        foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
        {
            TweenAlpha fade = label.GetComponent<TweenAlpha>();
            if (label.text != string.Empty && (fade == null || fade.value > 0))
            {
                labels.Add(label.name + ": " + label.text);
            }
        }
        List<string> panels = new List<string>(Array.FindAll(PANELS, name => GameObject.Find(name) != null));
        Transform tower = UnityEngine.Object.FindObjectsOfType<Tower>()[0].trans;
        return "| " + string.Join(" | ", labels) + "\n| progress: " + UnityEngine.Object.FindObjectsOfType<UISprite>()[0].fillAmount.ToString("0.00")
            + " | panels: " + string.Join(", ", panels)
            + string.Format("\n| tower turned {0:0.#} degrees and risen {1:0.00}, ball at height {2:0.00}", tower.localEulerAngles.y, tower.localPosition.y - 10.5f, GameObject.Find("Battle/Ball").transform.localPosition.y);
    }
}
