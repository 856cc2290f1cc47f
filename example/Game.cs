// The start: plays the engine's part. `dotnet run --project example [-- SCENE]` registers the
// scenes, loads SCENE (the menu by default) and takes a line of input a step, printing after each a
// status line that stands in for the screen.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Game
{
    public static void Main(string[] args)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        Engine.Load(args.Length > 0 ? args[0] : "0_MainMenu");
        Console.WriteLine(Status());
        for (string line; !Engine.quit && (line = Console.ReadLine()) != null;)
        {
            Run(line);
            Console.WriteLine(Status());
        }
    }

    // One step: "[N] [Horizontal=V] [Vertical=V] [key ...]" runs N frames, holding the axes and
    // pressing the keys on the first; "click METHOD" presses a UI button; "select NAME N" picks
    // option N of a dropdown. A click or a pick is followed by one frame.
    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        if (words.Length == 2 && words[0] == "click")
        {
            var flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            var button = Engine.Behaviours().Select(b => (behaviour: b, method: b.GetType().GetMethod(words[1], flags))).First(b => b.method != null);
            button.method.Invoke(button.behaviour, null);
        }
        else if (words.Length == 3 && words[0] == "select")
            GameObject.Find(words[1]).GetComponent<TMP_Dropdown>().value = int.Parse(words[2]);
        else
            foreach (var word in words)
            {
                var axis = word.Split('=');
                if (axis.Length == 2)
                    Input.axes[axis[0]] = float.Parse(axis[1], CultureInfo.InvariantCulture);
                else if (int.TryParse(word, out var count))
                    frames = count;
                else
                    Input.pressed.Add(word);
            }
        for (int i = 0; i < frames && !Engine.quit; i++)
            Engine.Step();
        Input.axes.Clear();
    }

    // Frame, scene, time scale; the texts (with their colour where not white); the images' fill
    // and alpha; each sprite that shows, as its art, where it stands and its turn where not 0.
    public static string Status()
    {
        var texts = Object.FindObjectsOfType<TMP_Text>().Select(t => $"{t.name}=\"{t.text.Replace("\n", "\\n")}\"" + Colour(t.color));
        var images = Object.FindObjectsOfType<Image>().Select(i => string.Format(CultureInfo.InvariantCulture, "{0} fill {1:0.00} alpha {2:0.00}", i.name, i.fillAmount, i.color.a));
        var sprites = Object.FindObjectsOfType<SpriteRenderer>().Where(s => s.enabled && s.color.a > 0 && Scale(s.transform) > 0)
            .Select(Place);
        return string.Join(" | ", $"frame {Engine.frame}", SceneManager.GetActiveScene().name, "time " + Time.timeScale.ToString(CultureInfo.InvariantCulture),
            string.Join(" ", texts), string.Join(", ", images), string.Join(", ", sprites));
    }

    // "art (x, y)", then the turn in whole degrees where it is not 0.
    static string Place(SpriteRenderer s)
    {
        var p = s.transform.position;
        int turn = (int)Math.Round(s.transform.rotation.eulerAngles.z) % 360;
        return string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.00}, {2:0.00})", s.sprite.name, p.x, p.y) + (turn == 0 ? "" : " " + turn);
    }

    // "#RRGGBB", or nothing for white.
    static string Colour(Color c)
    {
        var hex = string.Concat(new[] { c.r, c.g, c.b }.Select(v => ((int)Math.Round(Math.Clamp(v, 0, 1) * 255)).ToString("X2")));
        return hex == "FFFFFF" ? "" : "#" + hex;
    }

    static float Scale(Transform t) => t == null ? 1 : t.localScale.x * Scale(t.parent);
}
