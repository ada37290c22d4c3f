using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example host afresh, GameState's and the engine's statics included, and plays it.</summary>
static class Play
{
    public static StringWriter output;
    private static readonly Dictionary<FieldInfo, object> pristine = new Dictionary<FieldInfo, object>();

    /// <summary>Keeps the statics' start values, before any test has run.</summary>
    static Play()
    {
        foreach (Type t in new[] { typeof(GameState), typeof(Engine), typeof(AudioListener) })
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                pristine[f] = f.GetValue(null);
    }

    public static string NewData()
    {
        return Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid());
    }

    public static void Start(string data = null)
    {
        foreach (KeyValuePair<FieldInfo, object> start in pristine)
            start.Key.SetValue(null, start.Value?.GetType().IsGenericType == true ? Activator.CreateInstance(start.Value.GetType()) : start.Value);
        Console.SetOut(output = new StringWriter());
        Host.Start(new[] { "--seed", "1", "--data", data ?? NewData() });
    }

    /// <summary>A fresh start into the Level scene of that mode, the hands turning at 3 hours a second.</summary>
    public static void Level(int mode)
    {
        Start();
        Do("call Welcome Settings", "call Settings setRotationSpeed 3", "call Settings StartGame", "call GameMode click " + mode);
    }

    public static void Do(params string[] commands)
    {
        foreach (string c in commands)
            Host.Command(c);
    }

    /// <summary>The shown widgets and balloons that still have a view, in the order they were made.</summary>
    public static List<GameObject> Widgets(string name = null)
    {
        return Engine.objects.Where(o => o.activeInHierarchy && (name == null || o.name == name)
            && o.transform.FindChild("Selector")?.gameObject.GetComponent<IView>() != null).ToList();
    }

    public static string View(GameObject widget)
    {
        return widget.transform.FindChild("Selector").gameObject.GetComponent<Text>().text;
    }

    public static string Label(GameObject balloon)
    {
        return balloon.transform.FindChild("Associated_Text")?.gameObject.GetComponent<Text>().text;
    }

    /// <summary>Waits for the widget's click moment, then presses the switch.</summary>
    public static void Press(GameObject widget)
    {
        for (int i = 0; !View(widget).EndsWith("CLICK"); i++)
        {
            Assert.True(i < 1000, widget.name + " never comes to its click moment");
            Do("wait 0.02");
        }
        Do("space");
    }

    /// <summary>Presses the balloon and waits out its flight to the slot.</summary>
    public static void Pick(GameObject balloon)
    {
        Press(balloon);
        Do("wait 2.1");
    }
}
