using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The start: does the engine's part. Builds the scene asked for (default "Title"), then reads lines until they end
// or the game quits, and prints the screen after each:
//   SECONDS [KEY ...]            play that much game time with those keys held, e.g. "2 UpArrow"
//   click OBJECT METHOD [NUMBER]  a button press on the active object named OBJECT, e.g. "click Color Selection setColor 1"
public static class Program
{
    public static int Main(string[] args)
    {
        Scenes.Register();
        Engine.Load(args.Length > 0 ? args[0] : "Title");
        if (Engine.scene == null) return 1;
        string line = "0";
        do
        {
            if (!Play(line.Split(' ', StringSplitOptions.RemoveEmptyEntries))) continue;
            // a scene loaded at the end of the last frame shows after its first frame, as in Unity
            if (Engine.justLoaded) Engine.Frame();
            Print();
        }
        while (!Engine.quit && (line = Console.ReadLine()) != null);
        if (Engine.quit) Console.WriteLine("The game quit.");
        return 0;
    }

    static bool Play(string[] words)
    {
        if (words.Length >= 3 && words[0] == "click")
        {
            bool numbered = int.TryParse(words[^1], out int number);
            int methodAt = numbered ? words.Length - 2 : words.Length - 1;
            GameObject button = GameObject.Find(string.Join(" ", words[1..methodAt]));
            if (button == null || methodAt < 2) return Skip(string.Join(" ", words), "no active object of that name");
            button.SendMessage(words[methodAt], numbered ? number : null);
            Engine.Frame();
            return true;
        }
        if (words.Length == 0 || !float.TryParse(words[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float seconds))
        {
            return Skip(string.Join(" ", words), "expected SECONDS [KEY ...] or click OBJECT METHOD [NUMBER]");
        }
        var keys = new List<KeyCode>();
        foreach (string word in words.Skip(1))
        {
            if (!Enum.TryParse(word, out KeyCode key) || !Enum.IsDefined(key)) return Skip(word, "not a key");
            keys.Add(key);
        }
        for (int frame = 0; frame < Math.Round(seconds / Time.deltaTime) && !Engine.quit; frame++)
        {
            Engine.Frame(keys.ToArray());
        }
        return true;
    }

    static bool Skip(string what, string why)
    {
        Console.Error.WriteLine("skipped \"" + what + "\": " + why);
        return false;
    }

    // the scene and game time, each active object that shows something, and the grid's tiles, top row first
    static void Print()
    {
        Console.WriteLine(FormattableString.Invariant($"== {Engine.scene}, time {Time.time:F2}"));
        foreach (GameObject shown in Engine.objects.Where(o => o.activeSelf && o.name != "Control_Square"))
        {
            var parts = new List<string>();
            Text text = shown.GetComponent<Text>();
            if (text != null) parts.Add("\"" + text.text + "\"");
            Image image = shown.GetComponent<Image>();
            if (image != null) parts.Add("image " + (image.sprite?.name ?? "none") + " " + image.color);
            SpriteRenderer renderer = shown.GetComponent<SpriteRenderer>();
            if (renderer != null) parts.Add("sprite " + (renderer.sprite?.name ?? "none") + " " + renderer.color);
            if (shown.GetComponent<Rigidbody2D>() != null || shown.GetComponent<Collider2D>()?.isTrigger == true) parts.Add("at " + (Vector2)shown.transform.position);
            if (shown.GetComponent<AudioSource>()?.isPlaying == true) parts.Add("plays");
            if (parts.Count > 0) Console.WriteLine("  " + shown.name + ": " + string.Join(", ", parts));
        }
        GridTest grid = GameObject.Find("Control Grid")?.GetComponent<GridTest>();
        if (grid == null) return;
        char[,] tiles = new char[grid.width, grid.height];
        foreach (GameObject square in Engine.objects.Where(o => o.name == "Control_Square"))
        {
            Vector3 offset = (square.transform.position - grid.transform.position) * (1 / grid.gridSize);
            tiles[Mathf.FloorToInt(offset.x), Mathf.FloorToInt(offset.y)] = square.GetComponent<SpriteRenderer>().sprite?.name[0] ?? '.';
        }
        for (int y = grid.height - 1; y >= 0; y--)
        {
            Console.WriteLine("  " + string.Concat(Enumerable.Range(0, grid.width).Select(x => tiles[x, y])));
        }
    }
}
