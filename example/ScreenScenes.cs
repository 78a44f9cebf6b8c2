/*
 * Builds the Start and Garage screens. Each gets a screen object with its Screen1 or Screen2
 * component, a GUI camera, a fader and thin box colliders for its buttons. Music makes an object
 * with an AudioSource and ON, which Garage registers and Level1 builds directly.
 */
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The Start and Garage screens: GUI cameras over button colliders, read through UI.ButtonPick.
/// </summary>
public static class ScreenScenes
{
    public static void BuildStart()
    {
        GameObject screen = Obj("Screen1");
        Add<UI>(screen);
        Add<AudioSource>(screen);
        Box(Obj("play", null, new Vector3(0, -1, 0)), new Vector3(2, 1, 0.2f), false);
        Screen1 screen1 = Add<Screen1>(screen);
        screen1.Butt = new AudioClip { name = "Click" };
        screen1.GUICam = GuiCamera();
        screen1.loading = Inactive(Obj("loading"));
        screen1.screenFader = Fader();
    }

    public static void BuildGarage()
    {
        // Registered as a resource under its own name before the screen is built.
        Resources.Register("Music_intro", Prefab(Music("Music_intro")));
        GameObject screen = Obj("Screen2");
        Add<UI>(screen);
        Add<AudioSource>(screen);
        Screen2 screen2 = Add<Screen2>(screen);
        screen2.Butt = new AudioClip { name = "Click" };
        screen2.GUICam = GuiCamera();
        screen2.screenFader = Fader();
        screen2.car = new[] { Obj("CarSedan"), Obj("CarPickup"), Obj("CarTruck") };
        screen2.next = Box(Obj("next", null, new Vector3(3, 0, 0)), new Vector3(1, 1, 0.2f), false).gameObject;
        screen2.back = Box(Obj("back", null, new Vector3(-3, 0, 0)), new Vector3(1, 1, 0.2f), false).gameObject;
        screen2.play = Box(Obj("Play", null, new Vector3(0, -2, 0)), new Vector3(2, 1, 0.2f), false).gameObject;
        screen2.car_lock = Inactive(Obj("lock"));
    }

    /// <summary>Music from an earlier scene, kept across loads.</summary>
    public static GameObject Music(string name)
    {
        GameObject music = Obj(name);
        Add<AudioSource>(music);
        Add<ON>(music);
        return music;
    }

    static Camera GuiCamera()
    {
        // orthographicSize 3 shows 6 units vertically, from 10 units behind the boxes at z 0.
        return Add<Camera>(Obj("GUICam", null, new Vector3(0, 0, -10)), c => { c.orthographic = true; c.orthographicSize = 3; });
    }

    static ScreenFader Fader()
    {
        GameObject go = Obj("ScreenFader");
        // The overlay starts black at alpha 0. Once fadeState is In, ScreenFader's default
        // fadeSpeed of 1.5 brings it to alpha 1 in about 0.67 seconds.
        return Add<ScreenFader>(go, f => f.overlay = Add<Image>(go, i => i.color = new Color(0, 0, 0, 0)));
    }
}
