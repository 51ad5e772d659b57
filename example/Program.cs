// Does the Unity editor's and player's part for the game: builds its two scenes, runs frames, takes
// clicks and keys typed on standard input and prints the screen as text.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Program
{
    // GameGUI's order: button i clears colour i.
    public static readonly string[] colors = { "red", "green", "blue", "yellow", "pink" };

    static void Main()
    {
        Start();
        Console.Write(Show());
        string line;
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            Console.Write(Command(line) ?? Show());
        }
    }

    public static void Start()
    {
        Application.scenes["MainMenu"] = () => new[] { Add<Menu>().gameObject };
        Application.scenes["GameScene"] = () =>
        {
            GameObject prefab = new GameObject();
            prefab.AddComponent<SpriteRenderer>();
            prefab.AddComponent<Square>();
            Generator generator = Add<Generator>();
            generator.squarePrefab = prefab.transform;
            generator.sprites = colors.Select(c => Resources.Load<Sprite>("Textures/" + c)).ToArray();
            return new[] { Add<Camera>().gameObject, generator.gameObject, Add<GameGUI>().gameObject };
        };
        Application.hasQuit = false;
        Application.LoadLevel("MainMenu");
        Application.RunFrame();
    }

    static T Add<T>() where T : Component, new()
    {
        return new GameObject().AddComponent<T>();
    }

    // Runs one command; returns null when done, else a line saying why nothing changed. A key or a
    // click is followed by one more frame, in which a level that it loads takes effect.
    public static string Command(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        float seconds;
        int frames = 1;
        if (words[0] == "click" && words.Length == 2)
        {
            var button = GUI.drawn.FirstOrDefault(d => d.button && d.text == words[1]);
            if (button.text == null)
            {
                return "No button \"" + words[1] + "\" on this screen.\n";
            }
            Rect r = button.rect;
            Application.RunFrame(null, new Vector2 { x = r.x + r.width / 2, y = r.y + r.height / 2 });
        }
        else if (words[0] == "escape" && words.Length == 1)
        {
            Application.RunFrame(KeyCode.Escape);
        }
        else if (words[0] == "wait" && words.Length == 2
            && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) && seconds >= 0)
        {
            frames = (int)Math.Round(seconds / Time.deltaTime);
        }
        else
        {
            return "Unknown command: " + line + " (click CAPTION, escape, wait SECONDS)\n";
        }
        for (; frames > 0; frames--)
        {
            Application.RunFrame();
        }
        return null;
    }

    // The playfield, where the scene has a camera, a row per world unit from the top edge down and a
    // character per unit across, each square in the cell of its bottom left corner; then each label
    // and [button] drawn.
    public static string Show()
    {
        StringBuilder screen = new StringBuilder();
        Camera camera = Camera.main;
        if (camera != null)
        {
            float top = camera.orthographicSize;
            float left = -top * Screen.width / Screen.height;
            int width = (int)(-2 * left);
            char[][] field = Enumerable.Range(0, (int)(2 * top)).Select(r => new string('.', width).ToCharArray()).ToArray();
            foreach (SpriteRenderer square in Application.objects.Select(o => o.GetComponent<SpriteRenderer>()).Where(s => s != null))
            {
                int row = (int)Math.Ceiling(top + 0.5f - square.transform.position.y) - 1;
                int column = (int)Math.Floor(square.transform.position.x - 0.5f - left);
                if (row >= 0 && row < field.Length && column >= 0 && column < width)
                {
                    char initial = square.sprite.name[0];
                    field[row][column] = square.material.color.a < 1 ? initial : char.ToUpper(initial);
                }
            }
            LineRenderer deadline = Application.objects.Select(o => o.GetComponent<LineRenderer>()).FirstOrDefault(l => l != null);
            for (int row = 0; row < field.Length; row++)
            {
                screen.Append(field[row]);
                if (deadline != null && row == (int)Math.Floor(top - deadline.positions[0].y))
                {
                    screen.Append(" <- dead line");
                }
                screen.AppendLine();
            }
        }
        foreach (var item in GUI.drawn)
        {
            screen.AppendLine(item.button ? "[" + item.text + "]" : item.text);
        }
        return screen.ToString();
    }
}
