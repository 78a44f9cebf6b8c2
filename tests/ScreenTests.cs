/*
 * Covers Start, Garage and Level1 plus parts of the Game scene: taps and UI.ButtonPick's release
 * handling, the garage car picker and fade, touch pan, zoom and turn of the map camera, the attack
 * cooldown, the grayscale effect and the animator helper. Input is fed through Input's mouse and
 * touch setters, with frames between changes.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class ScreenTests
{
    static void Tap(float x, float y)
    {
        // Down for one frame, then up for two, so the release is acted on before the test looks.
        Input.SetMouse(true, new Vector3(x, y, 0));
        Engine.Step();
        Input.SetMouse(false, new Vector3(x, y, 0));
        Engine.Step();
        Engine.Step();
    }

    [Fact]
    public void StartScreenPlayButtonLoadsLevel1()
    {
        Load("Start");
        Tap(100, 500);
        Assert.NotNull(Obj("Screen1"));
        Tap(400, 200);
        Assert.Null(Obj("Screen1"));
        Assert.NotNull(Obj("CamerasCar"));
        NoErrors();
    }

    [Fact]
    public void ButtonPickReportsAReleaseOverAButtonOnce()
    {
        Load("Start");
        Get<Screen1>("Screen1").enabled = false;
        Camera cam = Get<Camera>("GUICam");
        Input.SetMouse(true, new Vector3(400, 200, 0));
        // Mouse down over (400, 200) picks play; the release sets butt to 1 for one call, and the
        // next call clears butt and button.
        UI.ButtonPick(cam, 0);
        Assert.Equal("play", UI.button);
        Assert.Equal(0, UI.butt);
        Input.SetMouse(false, new Vector3(400, 200, 0));
        UI.ButtonPick(cam, 0);
        Assert.Equal(1, UI.butt);
        UI.ButtonPick(cam, 0);
        Assert.Equal(0, UI.butt);
        Assert.Null(UI.button);

        // In touch mode a touch over the button sets Click; lifting it sets butt to 1 until two
        // frames pass; a touch at (100, 500) hits no button.
        UI.TouchPad = true;
        Input.SetTouches(new Vector2(400, 200));
        UI.ButtonPick(cam, 0);
        Assert.Equal(1, UI.Click);
        Input.SetTouches();
        UI.ButtonPick(cam, 0);
        Assert.Equal(1, UI.butt);
        Engine.Step();
        Engine.Step();
        UI.ButtonPick(cam, 0);
        Assert.Equal(0, UI.butt);
        Input.SetTouches(new Vector2(100, 500));
        UI.ButtonPick(cam, 0);
        Assert.Equal(0, UI.Click);
    }

    [Fact]
    public void GarageStepsThroughCarsLocksAllButTheFirstAndFadesIntoLevel1()
    {
        Load("Level1");
        Engine.Load("Garage");
        Engine.Step();
        Assert.Null(Obj("Music_play"));
        Assert.NotNull(Obj("Music_intro"));
        Assert.False(Obj("back").activeSelf);

        // Taps at x 700 raise i_car: car 1 shows the pickup with a lock and no Play, and at car 2
        // next hides. Taps at x 100 return to car 0, unlocked.
        Tap(700, 300);
        Assert.Equal(1, Get<Screen2>("Screen2").i_car);
        Assert.True(Obj("CarPickup").activeSelf);
        Assert.False(Obj("CarSedan").activeSelf);
        Assert.True(Obj("lock").activeSelf);
        Assert.False(Obj("Play").activeSelf);
        Tap(700, 300);
        Assert.False(Obj("next").activeSelf);
        Tap(700, 300);
        Assert.Equal(2, Get<Screen2>("Screen2").i_car);
        Tap(100, 300);
        Tap(100, 300);
        Assert.Equal(0, Get<Screen2>("Screen2").i_car);
        Assert.False(Obj("lock").activeSelf);

        // Play starts a fade-in whose alpha passes 0.5 within half a second; after a second
        // CamerasCar exists, and re-entering the Garage keeps one ON.
        Tap(400, 100);
        Assert.Equal(ScreenFader.FadeState.In, Get<ScreenFader>("ScreenFader").fadeState);
        Wait(0.5f);
        Assert.True(Get<Image>("ScreenFader").color.a > 0.5f);
        Wait(0.5f);
        Assert.NotNull(Obj("CamerasCar"));
        Engine.Load("Garage");
        Engine.Step();
        Assert.Single(Object.FindObjectsOfType<ON>());
    }

    [Fact]
    public void TouchCameraPansZoomsAndTurns()
    {
        Load("Level1");
        Transform cam = Obj("MapCamera").transform;
        Input.SetTouches(new Vector2(400, 300));
        Engine.Step();
        Input.SetTouches(new Vector2(500, 300));
        Engine.Step();
        // A 100-pixel drag moves the camera x by -100 * 40 * 2 / 600, about -13.33.
        Assert.Equal(-100 * 40 * 2 / 600f, cam.position.x, 2);

        Input.SetTouches(new Vector2(300, 300), new Vector2(500, 300));
        Engine.Step();
        Input.SetTouches(new Vector2(200, 300), new Vector2(600, 300));
        Engine.Step();
        // Spreading two touches from 200 to 400 apart gives size 20; turning the pair vertical
        // leaves the camera's up along world x.
        Assert.Equal(20f, Get<Camera>("MapCamera").orthographicSize, 3);
        Input.SetTouches(new Vector2(400, 100), new Vector2(400, 500));
        Engine.Step();
        Assert.Equal(1f, System.Math.Abs(cam.up.x), 2);
    }

    [Fact]
    public void CooldownBlocksAttackAndFlashFadesOut()
    {
        Load("Game");
        Click("btnAttack");
        // Attack shows the cooldown, blocks presses and flashes at alpha 0.8; by 0.6 s the flash
        // is gone with fill 0.3 to 0.45, and by 1.1 s the button works again.
        Assert.True(Get<Image>("Cooldown").enabled);
        Assert.False(Get<Button>("btnAttack").interactable);
        Assert.False(Get<Button>("btnAttack").Press());
        Assert.Equal(0.8f, Get<Image>("Flash").color.a, 3);
        Wait(0.6f);
        Assert.Equal(0f, Get<Image>("Flash").color.a);
        Assert.InRange(Get<Image>("Cooldown").fillAmount, 0.3f, 0.45f);
        Wait(0.5f);
        Assert.True(Get<Button>("btnAttack").interactable);
        Assert.True(Get<Image>("Cooldown").fillAmount <= 0f);
    }

    [Fact]
    public void GrayscaleEffectSetsRampAndBlitsEveryFrame()
    {
        Load("Game");
        GrayscaleEffect effect = Get<GrayscaleEffect>("Main Camera");
        int blits = Graphics.blits;
        Wait(0.1f);
        // Five blits in 0.1 seconds; material is non-public, so reflection reads it to check the
        // ramp texture and offset.
        Assert.Equal(blits + 5, Graphics.blits);
        Material material = (Material)typeof(ImageEffectBase).GetProperty("material", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(effect);
        Assert.Same(effect.textureRamp, material.GetTexture("_RampTex"));
        Assert.Equal(0.1f, material.GetFloat("_RampOffset"));
    }

    [Fact]
    public void HelpersNameTheCarAndResetOneShotBools()
    {
        Load("Level1");
        Assert.InRange(int.Parse(Get<Cameras>("CamerasCar").name_car), 0, 10000);
        Animator animator = Get<Animator>("CamerasCar") ?? Obj("CamerasCar").AddComponent<Animator>();
        // The bool is true at once and false by 0.12 s; with false and 0.5 it reads false at 0.4 s
        // and true at 0.6 s.
        MecanimHelper.SetFinitAnimation(animator, "Honk");
        Assert.True(animator.GetBool("Honk"));
        Wait(0.12f);
        Assert.False(animator.GetBool("Honk"));
        MecanimHelper.SetFinitAnimation(animator, "Open", false, 0.5f);
        Wait(0.4f);
        Assert.False(animator.GetBool("Open"));
        Wait(0.2f);
        Assert.True(animator.GetBool("Open"));
    }
}
