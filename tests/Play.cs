/*
 * Shared player actions and lookups: Load resets the engine and static input and UI state, applies
 * preferences, loads a scene and runs one frame; Click, Wait, Axes and DriveTo then act while Obj,
 * Get, Text and Ads read the scene. Tests run one at a time because they share this static engine.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example's scenes as a player would: load, press, wait, look.</summary>
public static class Play
{
    public static void Load(string scene, Action prefs = null)
    {
        Engine.Reset();
        Axes(0, 0);
        // These UI fields are static, so clearing them stops one test's taps reaching the next.
        UI.button = null;
        UI.butt = UI.Click = 0;
        UI.TouchPad = false;
        Program.Register();
        // Runs before the scene loads, so its start code sees these preferences.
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
        // Press fails on an inactive, disabled or non-interactable button, and the test fails with
        // it.
        Assert.True(GameObject.Find(name).GetComponent<Button>().Press(), name + " did not respond");
        Engine.Step();
    }

    public static void Wait(float seconds) { Engine.Run(seconds); }

    public static void Axes(float horizontal, float vertical)
    {
        CrossPlatformInputManager.SetAxis("Horizontal", horizontal);
        CrossPlatformInputManager.SetAxis("Vertical", vertical);
    }

    /// <summary>Steers the player with the joystick until the target is within reach.</summary>
    public static bool DriveTo(Func<Vector3> target, float reach, float seconds)
    {
        Transform player = Obj("Player").transform;
        // Runs seconds / FrameTime frames. The signed angle from atan2 of cross and dot is
        // positive to the right: a target 90° right clamps steering 4.5 to 1 with throttle 0.2,
        // while 10° gives steering 0.5 at full throttle.
        for (int i = 0; i < seconds / Engine.FrameTime; i++)
        {
            Vector3 d = target() - player.position;
            d.y = 0;
            if (d.magnitude < reach) { Axes(0, 0); return true; }
            float angle = (float)(Math.Atan2(Vector3.Cross(player.forward, d).y, Vector3.Dot(player.forward, d)) * 180 / Math.PI);
            Axes(Mathf.Clamp(angle / 20f, -1, 1), Math.Abs(angle) < 60 ? 1 : 0.2f);
            Engine.Step();
        }
        Axes(0, 0);
        return false;
    }

    public static void NoErrors()
    {
        Assert.DoesNotContain(Debug.lines, l => l.StartsWith("Error") || l.StartsWith("Exception"));
    }
}
