/*
 * Drives the game from standard input: Main loads Menu, prints the HUD, then hands each line to
 * Run until input ends or Application.quitting sets quit. Run matches a line to a command and
 * turns it into input on Host and a number of 0.02 s frames; lines that fit no command are
 * reported and run no frame. The static constructor rebuilds a scene each time one loads, and Find
 * and Hud read only objects active in the hierarchy.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// The start: plays the engine's part on the stand-in engine. It loads the Menu scene, builds each
/// scene the game loads, and runs 0.02 s frames from commands typed one a line on standard input.
/// </summary>
public static class Program
{
    const float FrameTime = 0.02f;
    static bool quit;

    static Program()
    {
        // Any scene not named Game gets the menu, so every other name passed to Load builds it.
        SceneManager.sceneLoaded += scene =>
        {
            if (scene.name == "Game") GameScene.Build();
            else GameScene.BuildMenu();
        };
        Application.quitting += () => quit = true;
    }

    public static void Load(string scene) => SceneManager.LoadScene(scene);

    public static void Main()
    {
        Load("Menu");
        Console.WriteLine(Hud());
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Run(line);
            if (!quit) Console.WriteLine(Hud());
        }
    }

    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.FirstOrDefault(), arg = words.Skip(1).FirstOrDefault();
        float seconds = 0f;
        // timed holds only when there are exactly two words and the second is a finite number, as
        // in wait 1.5.
        bool timed = words.Length == 2 && Number(arg, out seconds);
        // Both searches see active objects only, so start and exit work only while the menu, win
        // or lose screen is up, and goto and aim only while the player's object is active.
        MenuButtons buttons = UnityEngine.Object.FindObjectOfType<MenuButtons>();
        PlayerController controller = UnityEngine.Object.FindObjectOfType<PlayerController>();

        if ((command == "start" || command == "exit") && words.Length == 1 && buttons != null)
        {
            if (command == "start") buttons.StartGame();
            else buttons.ExitGame();
            Frame();
        }
        else if (command == "press" && words.Length == 2 && Enum.GetNames<KeyCode>().Contains(arg))
        {
            KeyCode key = Enum.Parse<KeyCode>(arg);
            Host.Key(key, true);
            Frame();
            Host.Key(key, false);
            Frame();
        }
        else if (command == "click" && words.Length == 1)
        {
            Host.Mouse(0, true);
            Frame();
            Host.Mouse(0, false);
            Frame();
        }
        else if (command == "hold" && timed)
        {
            Host.Mouse(0, true);
            Wait(seconds);
            Host.Mouse(0, false);
            Frame();
        }
        else if (command == "charge" && timed)
        {
            // The right button is held for the given time, then the left is clicked while the
            // right is still held, then both are released.
            Host.Mouse(1, true);
            Wait(seconds);
            Host.Mouse(0, true);
            Frame();
            Host.Mouse(0, false);
            Host.Mouse(1, false);
            Frame();
        }
        else if (command == "wait" && timed)
        {
            Wait(seconds);
        }
        else if (command == "goto" && controller != null && words.Length == 3 && Number(words[1], out float x) && Number(words[2], out float z))
        {
            controller.MoveTo(new Vector3(x, 0f, z));
            Frame();
        }
        else if ((command == "goto" || command == "aim") && controller != null && words.Length == 2)
        {
            GameObject target = Find(arg);
            if (target == null)
            {
                Console.WriteLine("No active object is named " + arg + ".");
                return;
            }
            if (command == "goto") controller.MoveTo(target.transform.position);
            else controller.Face(target.transform);
            Frame();
        }
        else
        {
            Console.WriteLine("Unknown command here: " + line.Trim());
        }
    }

    /// <summary>The nearest active object to the player named NAME or NAME(Clone).</summary>
    public static GameObject Find(string name)
    {
        // Distance is measured from the player, or from the origin when no player is active;
        // OrderBy keeps scene order among equal distances.
        GameObject player = GameObject.FindWithTag("Player");
        Vector3 from = player != null ? player.transform.position : default;
        return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject)
            .Where(g => g.name == name || g.name == name + "(Clone)")
            .OrderBy(g => Vector3.Distance(g.transform.position, from)).FirstOrDefault();
    }

    /// <summary>Every active label and slider, as NAME=VALUE.</summary>
    public static string Hud() => "HUD: " + string.Join(" | ",
        UnityEngine.Object.FindObjectsOfType<TMP_Text>().Where(t => t.enabled).Select(t => t.gameObject.name + "=" + t.text).Concat(
        UnityEngine.Object.FindObjectsOfType<Slider>().Select(s => s.gameObject.name + "=" + s.value.ToString("0.##", CultureInfo.InvariantCulture))));

    static bool Number(string text, out float value) =>
        float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) && float.IsFinite(value);

    static void Frame() => Host.Frame(FrameTime);

    /// <summary>
    /// Frames are seconds / 0.02 rounded half to even: wait 1 runs 50 frames, and wait 0.01,
    /// exactly half a frame, rounds down to none.
    /// </summary>
    static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Frame();
    }
}
