// Stand-in for the Unity engine, which can't run here: only the members the game's scripts call, and a small host
// side (Engine) that loads scene setups, runs frames, takes each frame's input and keeps what was drawn and asked.
// GUI matrices carry translation and scale only; Handheld (a device) only says what it was asked.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;

    /// <summary>
    /// Only a null reference is false here; Unity's operator is also false for a destroyed object.
    /// </summary>
    public static implicit operator bool(Object o) => o != null;

    public static Object FindObjectOfType(Type type) => Engine.Live().FirstOrDefault(type.IsInstanceOfType);
}

public class GameObject : Object
{
    public readonly List<Component> components = new();
    public bool activeSelf { get; private set; } = true;

    public GameObject(string name)
    {
        this.name = name;
        Engine.objects.Add(this);
    }

    /// <summary>
    /// Only the flag changes; Unity would also call OnDisable or OnEnable on the components.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    /// <summary>
    /// No Awake or OnEnable is called here, unlike Unity, which calls Awake as the component is
    /// added; Start waits for the next Engine.Frame.
    /// </summary>
    public T AddComponent<T>() where T : Component, new()
    {
        Screen.building = true;
        T component = new T();
        Screen.building = false;
        component.gameObject = this;
        component.name = name;
        components.Add(component);
        return component;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    internal bool started;

    public T GetComponent<T>() => gameObject.components.OfType<T>().FirstOrDefault();
}

public class MonoBehaviour : Component
{
    public void Invoke(string methodName, float time) => Engine.Later(time, () => Engine.Call(this, methodName));

    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext())
            Engine.Later((routine.Current as WaitForSeconds)?.seconds ?? 0, () => StartCoroutine(routine));
    }
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class Texture : Object { }

public class Texture2D : Texture { }

public class GUISkin : Object
{
    public GUIStyle label = new GUIStyle();
    public GUIStyle[] customStyles;
}

public class GUIStyle
{
    public string name;
    public int fontSize;
    public TextAnchor alignment;
}

public enum TextAnchor { UpperLeft }

public enum ScaleMode { StretchToFill }

public enum KeyCode { A, D, W, Escape }

public enum AndroidActivityIndicatorStyle { Large }

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) { this.x = x; this.y = y; }
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
}

public struct Quaternion
{
    /// <summary>
    /// All zero, unlike Unity's identity, whose w is 1.
    /// </summary>
    public static Quaternion identity => new Quaternion();
}

public struct Rect
{
    public float x, y, width, height;

    public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

    public bool Contains(Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;

    /// <summary>
    /// Unity prints a Rect with labelled fields, as x: and width:; the tests match this shorter
    /// form.
    /// </summary>
    public override string ToString() => $"({x},{y} {width}x{height})";
}

public struct Matrix4x4
{
    Vector3 position, scale;

    public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) => new Matrix4x4 { position = pos, scale = s };

    internal Rect Map(Rect r) => new Rect(position.x + r.x * scale.x, position.y + r.y * scale.y, r.width * scale.x, r.height * scale.y);
}

public static class GUI
{
    public static GUISkin skin;
    public static Matrix4x4 matrix;

    public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode = ScaleMode.StretchToFill) => Engine.Draw("texture " + image?.name, position);

    public static void Label(Rect position, string text, GUIStyle style = null) => Engine.Draw($"label \"{text}\"", position);

    // Pressed when this frame's click falls in the rect as the matrix puts it on the screen; the click is used up.
    public static bool Button(Rect position, string text, GUIStyle style = null)
    {
        Rect onScreen = Engine.Draw($"button \"{text}\" {style?.name}".TrimEnd(), position);
        if (Input.click == null || !onScreen.Contains(Input.click.Value))
            return false;
        Input.click = null;
        return true;
    }
}

public static class Screen
{
    internal static bool building;
    /// <summary>
    /// Fixed at 1104x621 until set, where Unity reports the real display.
    /// </summary>
    static int w = 1104, h = 621;
    public static int width { get => Read(w); set => w = value; }
    public static int height { get => Read(h); set => h = value; }
    static int Read(int value) => building ? throw new InvalidOperationException("Screen is read in a constructor") : value;
    public static bool lockCursor;
}

public static class Input
{
    public static readonly HashSet<KeyCode> pressed = new(), held = new();
    public static readonly HashSet<string> buttons = new();
    public static readonly Dictionary<string, float> axes = new();
    public static Vector2? click;

    public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
    public static bool GetKey(KeyCode key) => pressed.Contains(key) || held.Contains(key);
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    public static bool GetButton(string buttonName) => buttons.Contains(buttonName);
}

public static class Time
{
    public static float timeScale = 1;
}

public static class AudioListener
{
    public static float volume = 1;
}

public static class Application
{
    public static string loadedLevelName => Engine.Scenes[Engine.loaded].name;

    public static void LoadLevel(string name) => LoadLevel(Engine.Scenes.FindIndex(scene => scene.name == name));

    public static void LoadLevel(int index)
    {
        Engine.Asked.Add("load level " + Engine.Scenes[index].name);
        Engine.pending = index;
    }

    public static void OpenURL(string url) => Engine.Asked.Add("open URL " + url);
}

// Kept in a file whose path is the PLAYERPREFS_FILE setting; setting path reads the prefs from the file again.
public static class PlayerPrefs
{
    static string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";
    static Dictionary<string, string> prefs;

    public static string path { get => file; set { file = value; prefs = null; } }

    static Dictionary<string, string> Prefs => prefs ??= File.Exists(file)
        ? File.ReadAllLines(file).Select(line => line.Split('\t')).ToDictionary(pair => pair[0], pair => pair[1])
        : new();

    public static string GetString(string key) => Prefs.GetValueOrDefault(key, "");

    /// <summary>
    /// Kept in memory until Save; unlike Unity, nothing writes the prefs on quit, so unsaved values
    /// are lost when the process ends.
    /// </summary>
    public static void SetString(string key, string value) => Prefs[key] = value;

    public static void Save() => File.WriteAllLines(file, Prefs.Select(pair => pair.Key + "\t" + pair.Value));
}

public static class Resources
{
    public static Object Load(string path) =>
        File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")) ? new Texture2D { name = path } : null;
}

public static class Handheld
{
    static AndroidActivityIndicatorStyle style;
    public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle value) => style = value;
    public static void StartActivityIndicator() => Engine.Asked.Add("activity indicator " + style);
}

// The host side: scene setups in build order, one frame at a time, and what the frames drew and asked for.
public static class Engine
{
    public static List<(string name, Action setup)> Scenes;
    public static readonly List<GameObject> objects = new();
    public static readonly List<string> Drawn = new(), Asked = new();
    internal static int loaded, pending = -1;
    static readonly List<(float at, Action run)> timers = new();
    static float time;

    public static void Load(int index)
    {
        objects.Clear();
        timers.Clear();
        loaded = index;
        Scenes[index].setup();
    }

    // Start once, then Update, the due Invoke timers (on scaled time) and OnGUI; returns whether it loaded a level.
    public static bool Frame(float seconds)
    {
        Drawn.Clear();
        foreach (Component component in Live().Where(c => !c.started))
        {
            component.started = true;
            Call(component, "Start");
        }
        foreach (Component component in Live())
            Call(component, "Update");
        var due = timers.Where(timer => timer.at <= time).ToList();
        timers.RemoveAll(due.Contains);
        due.ForEach(timer => timer.run());
        // OnGUI runs once per component per frame, where Unity calls it at least twice per frame,
        // for layout and repaint.
        foreach (Component component in Live())
        {
            GUI.skin = new GUISkin();
            GUI.matrix = Matrix4x4.TRS(new Vector3(), Quaternion.identity, new Vector3(1, 1, 1));
            Call(component, "OnGUI");
        }
        time += seconds * Time.timeScale;
        Input.pressed.Clear();
        Input.click = null;
        if (pending < 0)
            return false;
        Load(pending);
        pending = -1;
        return true;
    }

    internal static List<Component> Live() => objects.Where(o => o.activeSelf).SelectMany(o => o.components).ToList();

    internal static void Call(Component component, string method) =>
        component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);

    internal static void Later(float seconds, Action run) => timers.Add((time + seconds, run));

    internal static Rect Draw(string what, Rect position)
    {
        Rect onScreen = GUI.matrix.Map(position);
        Drawn.Add(what + " at " + onScreen);
        return onScreen;
    }
}
