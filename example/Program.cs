// The host's part, done by Unity for the game: the scene setups in build order, then input a line at a time, each
// run as frames and followed by what the screen shows, the scene's state and what the game asked of the stand-ins.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Seconds per frame, so one second is 16 frames and three seconds are 48.
    /// </summary>
    public const float Step = 1f / 16;
    const string Usage = "lines: click X Y | press KEY | hold NAME | release NAME | axis NAME VALUE | wait SECONDS | gameover";

    /// <summary>
    /// Build order: Load(int) and Application.LoadLevel pick a setup by its index here, and the
    /// setup builds that scene's objects after Engine.Load has cleared the previous ones.
    /// </summary>
    public static readonly List<(string name, Action setup)> Scenes = new List<(string, Action)>
    {
        ("SplashScene", () => new GameObject("Splash").AddComponent<GameSplash>().splash = Blank("splash")),
        ("MainMenuScene", () =>
        {
            MainMenu menu = new GameObject("Menu").AddComponent<MainMenu>();
            menu.guiSkin = Skin();
            menu.menuTex = Blank("menu");
            menu.popup = Blank("popup");
            menu.gameObject.AddComponent<ShowChartBoostAds>();
        }),
        ("GameScene", () =>
        {
            new GameObject("GameManager").AddComponent<GameManager>();
            GameUI ui = new GameObject("GameUI").AddComponent<GameUI>();
            ui.skin = Skin();
            ui.control = new GameObject("TouchControls");
            GameObject player = new GameObject("Player");
            player.AddComponent<PlayerController>();
            player.AddComponent<FlightSystem>();
            player.AddComponent<WeaponController>();
        }),
    };

    static Texture2D Blank(string name) => new Texture2D { name = name };
    /// <summary>
    /// Six custom styles named style 0 to style 5, so a drawn button names the style it was given,
    /// as in button "" style 3.
    /// </summary>
    static GUISkin Skin() => new GUISkin { customStyles = Enumerable.Range(0, 6).Select(i => new GUIStyle { name = "style " + i }).ToArray() };

    static void Main(string[] args)
    {
        // The first argument, as in 800x600, sets the screen size; without one it is 1104x621, the
        // size the tests click on.
        string[] size = (args.FirstOrDefault() ?? "1104x621").Split('x');
        Screen.width = int.Parse(size[0]);
        Screen.height = int.Parse(size[1]);
        Engine.Scenes = Scenes;
        Engine.Load(0);
        // One frame before the first listing, so the splash's Start and OnGUI have run and
        // something is on the screen.
        Run(1);
        Show();
        // Show runs after every line, including one that threw, so the state is listed either way.
        for (string line; (line = Console.ReadLine()) != null; Show())
        {
            // A missing word, a bad number or an unknown key name throws here; the message and the
            // usage are printed, and any input set before the throw stays in place.
            try { Do(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
            catch (Exception e) { Console.WriteLine(e.GetBaseException().Message + "\n" + Usage); }
        }
    }

    // Runs the frames, and one more after a frame that loaded a level, so that the new scene is on the screen.
    public static void Run(int frames)
    {
        bool loaded = false;
        // Example: a Run(1) whose frame loads a level sets loaded, so a second frame runs Start
        // and OnGUI of the new scene; Run(0) runs no frame.
        for (int i = 0; i < frames || loaded; i++)
            loaded = Engine.Frame(Step);
    }

    static void Do(string[] words)
    {
        // The rest of the line as one name, so names with spaces are kept.
        string name = string.Join(" ", words.Skip(1));
        switch (words[0])
        {
            case "click": Input.click = new Vector2(float.Parse(words[1]), float.Parse(words[2])); break;
            case "press": Input.pressed.Add(Enum.Parse<KeyCode>(name)); break;
            // A KeyCode name is held as a key, any other name as a button such as Fire1.
            case "hold": if (Enum.TryParse(name, out KeyCode key)) Input.held.Add(key); else Input.buttons.Add(name); break;
            case "release": Input.held.RemoveWhere(held => held.ToString() == name); Input.buttons.Remove(name); break;
            // The last word is the value and the words between are the axis name: axis Mouse X 0.5
            // sets Mouse X to 0.5.
            case "axis": Input.axes[string.Join(" ", words[1..^1])] = float.Parse(words[^1]); break;
            // Outside the game scene no GameUI is found, so setting Mode throws and the usage is
            // printed.
            case "gameover": ((GameUI)UnityEngine.Object.FindObjectOfType(typeof(GameUI))).Mode = 1; break;
            // Seconds become frames, rounded to the nearest: wait 0.5 runs 8 frames, wait 0.01
            // none; no extra frame follows.
            case "wait": Run((int)Math.Round(float.Parse(words[1]) / Step)); return;
            default: Console.WriteLine(Usage); return;
        }
        // One frame so the command takes effect; Engine.Frame then clears the pressed keys and the
        // click, while held keys, buttons and axes stay.
        Run(1);
    }

    static void Show()
    {
        Console.WriteLine($"scene {Application.loadedLevelName}, time scale {Time.timeScale}, cursor locked {Screen.lockCursor}, volume {AudioListener.volume}");
        foreach (string drawn in Engine.Drawn)
            Console.WriteLine("  " + drawn);
        foreach (GameObject o in Engine.objects)
            Console.WriteLine("  object " + o.name + (o.activeSelf ? "" : " (inactive)") + string.Concat(o.components.SelectMany(c =>
                c.GetType().GetFields().Where(f => f.FieldType.IsPrimitive).Select(f => $" {f.Name}={f.GetValue(c)}"))));
        foreach (string asked in Engine.Asked)
            Console.WriteLine("  asked: " + asked);
        // Cleared so each listing shows only what was asked since the previous one.
        Engine.Asked.Clear();
    }
}
