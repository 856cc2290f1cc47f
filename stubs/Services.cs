// Stand-in for the game engine (UnityEngine): time, input, saved settings, logging, layers, the
// plain components that scripts get (no renderer and no sound device: a sprite only holds its
// placeholder art, a sound source only marks itself as playing), UI images and scene loading.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        // Each frame is 1/60 s of game time, times timeScale.
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public enum KeyCode { Space, Return, Escape }

    public static class Input
    {
        // host: the axes held and the keys or buttons pressed on this frame, by name
        // ("Space", "Fire1", "Mouse0", "joystick7"...).
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<string> pressed = new HashSet<string>();

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0;
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key.ToString());
        // "joystick button 7" is pressed as "joystick7".
        public static bool GetKeyDown(string name) => pressed.Contains(name.Replace(" button ", ""));
        public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);
        public static bool GetMouseButtonDown(int button) => pressed.Contains("Mouse" + button);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        // The program ends after the current frame.
        public static void Quit() => Engine.quit = true;
    }

    // Kept in a plain text file in the working directory, one "key=value" a line.
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";

        static Dictionary<string, int> Read() => !File.Exists(file) ? new Dictionary<string, int>() :
            File.ReadAllLines(file).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]));

        public static int GetInt(string key, int defaultValue) => Read().TryGetValue(key, out var value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            var values = Read();
            values[key] = value;
            File.WriteAllLines(file, values.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    public static class Resources
    {
        // A blank placeholder named after the path.
        public static T Load<T>(string path) where T : Object, new() => new T { name = path };
    }

    public static class LayerMask
    {
        public static int NameToLayer(string layerName) => Array.IndexOf(Engine.layers, layerName);
    }

    public sealed class Camera : Component
    {
        public static Camera main => Object.FindObjectOfType<Camera>();
    }

    public sealed class Sprite : Object { }

    public sealed class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
        public bool enabled = true;
    }

    public sealed class AudioClip : Object { }

    public sealed class AudioSource : Component
    {
        public float pitch = 1;
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        // Degrees per second.
        public float angularVelocity;
    }

    public sealed class Collider2D : Component
    {
        // host: the box, centred on the object and scaled with it.
        public Vector2 size = new Vector2(1, 1);
    }
}

namespace UnityEngine.UI
{
    public sealed class Image : Component
    {
        // Kept within 0..1, as the engine does.
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0, 1); }
        float fill = 1;
        public Color color = new Color(1, 1, 1);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        // Takes effect at the end of the frame.
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };
    }
}

namespace UnityEngine.Serialization
{
    // The namespace that OursAttack names; nothing in it is called.
    public sealed class FormerlySerializedAsAttribute : Attribute { }
}
