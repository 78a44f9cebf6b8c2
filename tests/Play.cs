using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example's scenes as a player would: load, press, wait, look.</summary>
public static class Play
{
    public static void Load(string scene, Action prefs = null)
    {
        Engine.Reset();
        Program.Register();
        prefs?.Invoke();
        Engine.Load(scene);
        Engine.Step();
    }

    public static GameObject Obj(string name) { return Engine.FindAny(name); }
    public static T Get<T>(string name) { return Obj(name).GetComponent<T>(); }
    public static string Text(string name) { return Get<Text>(name).text; }
    public static int Ads { get { return GBNHZshow.Instance.requests; } }

    public static void Click(string name)
    {
        Assert.True(GameObject.Find(name).GetComponent<Button>().Press(), name + " did not respond");
        Engine.Step();
    }

    public static void Wait(float seconds) { Engine.Run(seconds); }

    public static void NoErrors()
    {
        Assert.DoesNotContain(Debug.lines, l => l.StartsWith("Error") || l.StartsWith("Exception"));
    }
}
