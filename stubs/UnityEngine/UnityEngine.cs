// A plain stand-in for the Unity engine, not the engine: only the members that the game's scripts
// call, plus a player loop that a host drives frame by frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
        Component prefab = (Component)original;
        GameObject source = prefab.gameObject;
        GameObject copy = (GameObject)source.MemberwiseClone();
        copy.components = new List<Component>();
        foreach (Component component in source.components)
        {
            Component clone = (Component)component.MemberwiseClone();
            clone.gameObject = copy;
            copy.components.Add(clone);
            SpriteRenderer renderer = clone as SpriteRenderer;
            if (renderer != null)
            {
                renderer.material = new Material { color = renderer.material.color };
            }
        }
        copy.transform.position = position;
        Application.objects.Add(copy);
        foreach (MonoBehaviour behaviour in copy.components.OfType<MonoBehaviour>())
        {
            behaviour.Send("Awake");
        }
        return copy.components[source.components.IndexOf(prefab)];
    }
}

public class GameObject : Object
{
    internal List<Component> components = new List<Component>();

    public GameObject()
    {
        AddComponent<Transform>();
    }

    public Transform transform { get { return GetComponent<Transform>(); } }

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T();
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    public T GetComponent<T>()
    {
        return components.OfType<T>().FirstOrDefault();
    }
}

public class Component : Object
{
    public GameObject gameObject;

    public Transform transform { get { return gameObject.transform; } }

    public T GetComponent<T>()
    {
        return gameObject.GetComponent<T>();
    }
}

public class Transform : Component
{
    public Vector3 position;
    public Vector3 localScale = new Vector3(1, 1, 1);

    public void Translate(Vector3 translation)
    {
        position.x += translation.x;
        position.y += translation.y;
        position.z += translation.z;
    }
}

public class MonoBehaviour : Component
{
    internal bool started;

    internal void Send(string message)
    {
        MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (method != null)
        {
            method.Invoke(this, null);
        }
    }
}

public class Camera : Component
{
    public float orthographicSize;

    /// <summary>
    /// Gives the first camera among the loaded objects, whatever its tag; Unity's Camera.main gives
    /// the first enabled camera tagged MainCamera.
    /// </summary>
    public static Camera main
    {
        get { return Application.objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
    }
}

public class Material
{
    public Color color;
}

public class SpriteRenderer : Component
{
    public Sprite sprite;
    public Material material = new Material();
}

public class LineRenderer : Component
{
    public Vector3[] positions = new Vector3[0];
    public Color startColor, endColor;
    public float startWidth, endWidth;

    public void SetVertexCount(int count)
    {
        Array.Resize(ref positions, count);
    }

    public void SetColors(Color start, Color end)
    {
        startColor = start;
        endColor = end;
    }

    public void SetWidth(float start, float end)
    {
        startWidth = start;
        endWidth = end;
    }

    public void SetPosition(int index, Vector3 position)
    {
        positions[index] = position;
    }
}

public class Sprite : Object
{
}

public class Texture : Object
{
}

public class Texture2D : Texture
{
}

public static class Resources
{
    /// <summary>
    /// Gives null unless a png at that path exists under Resources in the program's folder, and
    /// otherwise a new, empty object that carries only the file name; Unity's Resources.Load reads
    /// the asset itself from a Resources folder.
    /// </summary>
    public static T Load<T>(string path) where T : Object, new()
    {
        if (!File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")))
        {
            return null;
        }
        return new T { name = Path.GetFileName(path) };
    }
}

public static class Screen
{
    /// <summary>
    /// A fixed portrait size; Unity's Screen.width and Screen.height give the current window's size
    /// in pixels.
    /// </summary>
    public static int width = 720;
    public static int height = 1280;
}

public static class Time
{
    /// <summary>
    /// Every frame lasts exactly a sixtieth of a second here, whereas Unity's Time.deltaTime is the
    /// measured length of the last frame.
    /// </summary>
    public static float deltaTime = 1f / 60;
}

public static class Debug
{
    public static void Log(object message)
    {
        Console.WriteLine(message);
    }
}

public static class Random
{
    static System.Random random = new System.Random();

    public static int Range(int min, int max)
    {
        return random.Next(min, max);
    }
}

public enum KeyCode
{
    Escape
}

public static class Input
{
    internal static KeyCode? key;

    public static bool GetKeyDown(KeyCode code)
    {
        return key == code;
    }
}

public static class Application
{
    public static Dictionary<string, Func<GameObject[]>> scenes = new Dictionary<string, Func<GameObject[]>>();
    public static List<GameObject> objects = new List<GameObject>();
    public static bool hasQuit;
    static string level;

    public static void LoadLevel(string name)
    {
        level = name;
    }

    public static void Quit()
    {
        hasQuit = true;
    }

    // One frame: a pending level replaces the destroyed objects and is awoken, then Start, Update
    // and OnGUI, with the host's key and click for this frame alone.
    public static void RunFrame(KeyCode? key = null, Vector2? click = null)
    {
        if (level != null)
        {
            Send("OnDestroy");
            objects.Clear();
            objects.AddRange(scenes[level]());
            level = null;
            Send("Awake");
        }
        Input.key = key;
        GUI.click = click;
        foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
        {
            behaviour.started = true;
            behaviour.Send("Start");
        }
        Send("Update");
        GUI.drawn.Clear();
        Send("OnGUI");
        Input.key = null;
        GUI.click = null;
    }

    static List<MonoBehaviour> Behaviours()
    {
        return objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
    }

    static void Send(string message)
    {
        foreach (MonoBehaviour behaviour in Behaviours())
        {
            behaviour.Send(message);
        }
    }
}

public enum TextAnchor
{
    MiddleLeft,
    MiddleCenter
}

public class GUIStyle
{
    public TextAnchor alignment;
    public int fontSize;
    public bool richText;
}

public class GUISkin
{
    public GUIStyle label = new GUIStyle();
    public GUIStyle button = new GUIStyle();
}

public class GUIContent
{
    public Texture image;
}

public static class GUI
{
    public static GUISkin skin = new GUISkin();
    public static List<(Rect rect, string text, bool button)> drawn = new List<(Rect, string, bool)>();
    internal static Vector2? click;

    public static void Label(Rect position, string text)
    {
        drawn.Add((position, text, false));
    }

    public static bool Button(Rect position, string text)
    {
        drawn.Add((position, text, true));
        return click.HasValue && click.Value.x >= position.x && click.Value.x < position.x + position.width
            && click.Value.y >= position.y && click.Value.y < position.y + position.height;
    }

    /// <summary>
    /// Records the image's name as the button's caption, or an empty caption without an image;
    /// Unity draws the image itself.
    /// </summary>
    public static bool Button(Rect position, GUIContent content)
    {
        return Button(position, content.image == null ? "" : content.image.name);
    }
}

public struct Rect
{
    public float x, y, width, height;

    public Rect(float x, float y, float width, float height)
    {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
    }
}

public struct Vector2
{
    public float x, y;

    public static implicit operator Vector3(Vector2 v)
    {
        return new Vector3(v.x, v.y);
    }
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z = 0)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }
}

public struct Quaternion
{
    public static Quaternion identity;
}

public struct Color
{
    public float r, g, b, a;

    public static Color red = new Color(1, 0, 0, 1);

    public Color(float r, float g, float b, float a)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }
}

public class HideInInspector : Attribute
{
}
