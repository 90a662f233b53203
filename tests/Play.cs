using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds the example's scenes and drives them with its own commands.</summary>
static class Play
{
    static Play() { Scenes.Register(); }

    /// <summary>Loads a scene on a machine with only the given saves, in an English locale.</summary>
    public static void Fresh(string scene, params (string key, object value)[] saves)
    {
        Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
        PlayerPrefs.DeleteAll();
        foreach (var (key, value) in saves)
            if (value is int number) PlayerPrefs.SetInt(key, number);
            else PlayerPrefs.SetString(key, (string)value);
        Time.timeScale = 1;
        StandInEngine.Load(scene);
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    public static string Run(params string[] commands)
    {
        TextWriter console = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try { foreach (string command in commands) Commands.Run(command); }
        finally { Console.SetOut(console); }
        return printed.ToString();
    }

    /// <summary>The main menu of a first run, past the intro, with the nickname Ann saved.</summary>
    public static void Menu()
    {
        Fresh("Menu");
        Run("click ButtonSkip", "wait 30", "type NickName Ann", "click ButtonSaveNickName");
    }

    /// <summary>The menu loads its texts, then a race starts with car 1 (Pickup) in arena 2 (Snow).</summary>
    public static void Race(params (string key, object value)[] saves)
    {
        Fresh("Menu", new (string, object)[] { ("nickname", "Ann"), ("gamecar", 1), ("gamearena", 2) }.Concat(saves).ToArray());
        StandInEngine.Load("Game");
    }

    /// <summary>A race past its countdown.</summary>
    public static void Fighting()
    {
        Race();
        Run("wait 260");
    }

    public static GameObject Obj(string name) =>
        StandInEngine.SceneObjects.Where(g => g.name == name).OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault();
    public static T Get<T>(string name) => Obj(name).GetComponent<T>();
    public static string Text(string name) => Get<Text>(name).text;
    public static bool Shown(string name) => Obj(name) is GameObject g && g && g.activeInHierarchy;
}
