/*
 * Walks through the tutorials of the first two levels and a few timed visual effects. Tutorial
 * steps are driven by TapEmpty, TapWorld and clicks. Progress is read from which hint objects
 * exist, the camera size, the Timer label, Time.timeScale and the tutorialDone preference, which
 * turns to 1 only on the last step. ThrowUntilFrozen relies on the tutorial setting Time.timeScale
 * to 0 mid-flight, with the wait bounded at 200 frames. The later facts check the box fragments'
 * lifetime, the menu logo slide and turning decorations, and that the LogoManager object is kept
 * across a scene load.
 */
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class TutorialTests : GameTest
{
    /// <summary>
    /// An object counts as shown only while Find can reach it.
    /// </summary>
    static bool Shown(string name) { return Find(name) != null; }

    /// <summary>
    /// The cat currently held is the body joined to the catapult arm's hinge.
    /// </summary>
    static GameObject Seated() { return Get<HingeJoint2D>("CatapultArm").connectedBody.gameObject; }

    // Throws the seated cat and runs frames until the tutorial freezes time; returns the cat.
    static GameObject ThrowUntilFrozen()
    {
        GameObject cat = Seated();
        Throw();
        // Stops as soon as the time scale reaches 0, or after 200 frames; the assert then fails if
        // time never froze.
        for (int i = 0; i < 200 && Time.timeScale > 0; i++) Engine.Frame();
        Assert.Equal(0f, Time.timeScale);
        return cat;
    }

    [Fact]
    public void Level0TutorialStepsThroughItsSevenPhasesOnPresses()
    {
        // tutorialDone set to false starts the level with its tutorial, beginning at Phase1.
        PlayLevel(0, tutorialDone: false);
        Assert.True(Shown("Phase1"));
        TapEmpty();
        // After the first tap and 60 frames, no cat is seated, the camera is at size 5.2 and
        // Phase2 is up.
        Engine.Frames(60);
        Assert.Null(Get<HingeJoint2D>("CatapultArm").connectedBody);
        Assert.Equal(5.2f, Camera.main.orthographicSize);
        Assert.False(Shown("Phase1"));
        Assert.True(Shown("Phase2"));
        TapEmpty();
        Assert.True(Shown("Phase3"));
        Assert.False(Shown("Phase2"));
        // During Phase3 the camera zooms to 5.98 over 60 frames while the timer stays at 60.
        Engine.Frames(60);
        Assert.Equal(5.98f, Camera.main.orthographicSize);
        Assert.Equal("60", Label("Timer"));
        TapEmpty();
        Assert.False(Shown("Phase3"));
        // Loading a cat after Phase3 is what starts the timer.
        LoadCat();
        Assert.NotEqual("60", Label("Timer"));

        // The first thrown cat is the white one. Time freezes with it between x = -1 and 0, and
        // ten more frames leave it where it is.
        GameObject white = ThrowUntilFrozen();
        Assert.Equal("WhiteCat", white.name);
        Vector3 at = white.transform.position;
        Assert.InRange(at.x, -1f, 0f);
        Assert.True(Shown("TapAnimation"));
        Engine.Frames(10);
        Assert.Equal(at, white.transform.position);
        // The tap restores time scale 1, hides the tap hint and lets the cat move on.
        TapEmpty();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown("TapAnimation"));
        Assert.NotEqual(at, white.transform.position);

        // After 400 frames the second cat is yellow and freezes in the same way. After its tap
        // come MeteorHint and then TargetTreeHint, each dismissed by a tap, and tutorialDone turns
        // to 1 only on the last dismissal.
        Engine.Frames(400);
        LoadCat();
        Assert.Equal("YellowCat", ThrowUntilFrozen().name);
        Assert.True(Shown("TapAnimation"));
        TapEmpty();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown("TapAnimation"));
        Assert.True(Shown("MeteorHint"));
        TapEmpty();
        Assert.False(Shown("MeteorHint"));
        Assert.True(Shown("TargetTreeHint"));
        Assert.Equal(0, PlayerPrefs.GetInt("tutorialDone"));
        TapEmpty();
        Assert.False(Shown("TargetTreeHint"));
        Assert.Equal(1, PlayerPrefs.GetInt("tutorialDone"));
        Assert.DoesNotContain(Engine.reports, r => r.StartsWith("exception"));
    }

    [Fact]
    public void Level1TutorialShowsCatPanelHintsAndEndsOnACatButton()
    {
        // Level 1's tutorial begins with camera drag, zoom and catapult loading off, size 5.2 and
        // the timer held at 60.
        PlayLevel(1, tutorialDone: false);
        CameraMoveScript view = Get<CameraMoveScript>("Main Camera");
        Assert.True(Shown("CatPanelHint"));
        Assert.Equal(5.2f, Camera.main.orthographicSize);
        Assert.False(view.dragIsEnabled || view.zoomIsEnabled);
        Assert.False(Get<CatapultDragScript>("Catapult").canLoadCat);
        Assert.Equal("60", Label("Timer"));

        // Tapping the open button swaps the panel hint for the cat button hints without finishing
        // the tutorial.
        TapWorld(Find("OpenButton").transform.position, "Camera");
        Assert.False(Shown("CatPanelHint"));
        Assert.True(Shown("CatButtonHint") && Shown("CatHintText"));
        Assert.Equal(0, PlayerPrefs.GetInt("tutorialDone"));

        // Picking the red cat ends the tutorial: tutorialDone becomes 1, and loading, drag and
        // zoom are enabled. Within 60 frames the camera zooms to 5.98 and the timer counts down to
        // 58.
        TapWorld(Find("CatPanel").transform.Find("RedCat").position, "Camera");
        Assert.False(Shown("CatButtonHint") || Shown("CatHintText"));
        Assert.Equal(1, PlayerPrefs.GetInt("tutorialDone"));
        Assert.True(Get<CatapultDragScript>("Catapult").canLoadCat);
        Assert.True(view.dragIsEnabled && view.zoomIsEnabled);
        Engine.Frames(60);
        Assert.Equal(5.98f, Camera.main.orthographicSize);
        Assert.Equal("58", Label("Timer"));

        // TutorialNextButton removes the whole TutorialPanel.
        Player.Click("TutorialNextButton");
        Assert.Null(Find("TutorialPanel"));
        Assert.DoesNotContain(Engine.reports, r => r.StartsWith("exception"));
    }

    [Fact]
    public async Task Level1TutorialCatPressDuringTheZoomInAndAPinchDuringTheZoomOutDoNotFreeze()
    {
        PastSplash();
        PlayerPrefs.SetInt("tutorialDone", 0);
        Player.Click("PlayButton");
        // Level2Button opens level index 1, the level with the cat panel tutorial.
        Player.Click("Level2Button");
        Engine.Frames(5);
        TapWorld(Find("OpenButton").transform.position, "Camera");
        Vector3 red = Find("CatPanel").transform.Find("RedCat").position;
        // The cat tap and a slow pinch run on a separate task. WhenAny with a 10-second delay
        // returns the play task only if both finish in time, so a hang fails the assert instead of
        // blocking the run.
        Task play = Task.Run(() => { TapWorld(red, "Camera"); Player.Pinch(100, 60); });
        Assert.Same(play, await Task.WhenAny(play, Task.Delay(10000)));
        Assert.Equal(1, PlayerPrefs.GetInt("tutorialDone"));
    }

    [Fact]
    public void BoxFragmentsAreDestroyedAfterTheirParticleDuration()
    {
        PlayLevel(0);
        LoadCat();
        GameObject cat = Seated();
        Throw(-10, -1.5f);
        Engine.Frames(5);
        while (cat.transform.position.y > -2.9f) Engine.Frame();
        TapEmpty();
        // Waits up to 20 frames for the fragments to appear, by which time the Box is gone.
        for (int i = 0; i < 20 && !Shown("Fragments(Clone)"); i++) Engine.Frame();
        Assert.Null(Find("Box"));
        // The fragments still exist 45 frames later and are gone within 10 more.
        Engine.Frames(45);
        Assert.True(Shown("Fragments(Clone)"));
        Engine.Frames(10);
        Assert.False(Shown("Fragments(Clone)"));
    }

    [Fact]
    public void MenuLogoSlidesInDecorationsTurnAndLogoManagerOutlivesLoads()
    {
        PastSplash();
        Transform logo = Find("Logo").transform;
        // Just after the splash the logo is still sliding, strictly between y = 3 and 8, and it
        // rests at 3 after 60 frames.
        Assert.InRange(logo.localPosition.y, 3.01f, 7.99f);
        Transform mill = Find("Windmill").transform, gear = Find("Settings").transform;
        float millZ = mill.eulerAngles.z, gearZ = gear.eulerAngles.z;
        Engine.Frames(60);
        Assert.Equal(3f, logo.localPosition.y);
        // In those 60 frames the windmill turns 18 degrees and the settings gear 120.
        Assert.Equal(millZ + 18f, mill.eulerAngles.z, 3);
        Assert.Equal(gearZ + 120f, gear.eulerAngles.z, 3);

        // The same LogoManager object is found after the load into level select, so it is kept
        // across scenes.
        GameObject manager = Find("LogoManager(Clone)");
        Player.Click("PlayButton");
        Engine.Frames(2);
        Assert.Equal("LevelSelectScene", Engine.sceneName);
        Assert.Same(manager, Find("LogoManager(Clone)"));
    }
}
