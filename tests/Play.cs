// Plays the game as the start does: the scenes that example/ builds, driven by typed input lines.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The engine is one per process, as in the game.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    static Play() => Scenes.Register();

    // A new run of the program, with these saved scores ("High3=120").
    public static void Load(string scene, string savedScores = "")
    {
        File.WriteAllText("PlayerPrefs.txt", savedScores.Replace(' ', '\n'));
        Engine.quit = false;
        Time.timeScale = 1;
        Engine.Load(scene);
    }

    public static string Run(params string[] lines)
    {
        foreach (var line in lines)
            Game.Run(line);
        return Game.Status();
    }

    // Runs frames until the condition holds, for at most that many seconds of frames, each frame
    // with that input line.
    public static bool Until(Func<bool> condition, float seconds, string line = "1")
    {
        for (int i = 0; i < seconds * 60; i++)
        {
            if (condition())
                return true;
            Game.Run(line);
        }
        return condition();
    }

    public static string Scene => SceneManager.GetActiveScene().name;
    public static T Get<T>() where T : Object => Object.FindObjectOfType<T>();
    public static GameObject Find(string name) => GameObject.Find(name);
    public static string Text(string name) => Find(name).GetComponent<TMP_Text>().text;
    public static int Count(string name) => Object.FindObjectsOfType<SpriteRenderer>().Count(s => s.name == name);
    public static Vector3 At(string name) => Find(name).transform.position;

    public static T Field<T>(object target, string name) =>
        (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);

    public static void SetField(object target, string name, object value) =>
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    // Puts a copy of a prefab (a shot, a pickup) where the object stands, so that they touch.
    public static void Touch(Object prefab, string name = "Player") => Object.Instantiate(prefab, At(name), Quaternion.identity);

    // Pickups come at random times; slow motion would stretch what a test times.
    public static void NoPickups() => Find("PowerSpawner").SetActive(false);

    // Sends every wave to KillInvader, until the boss is shown.
    public static Boss ToBoss()
    {
        Assert.True(Until(() =>
        {
            foreach (var invader in Object.FindObjectsOfType<Invader>())
                invader.transform.position = At("KillInvader");
            return Get<MyLevel>().phase1completed;
        }, 10));
        return Get<Boss>();
    }

    public static string Log(Action action)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }
}
