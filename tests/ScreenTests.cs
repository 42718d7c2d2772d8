/*
 * Checks the in-game screens: the pause menu, the in-game shop, camera follow, pan and zoom, and
 * the chain of scenes after a level is won. Facts start a level with PlayLevel and act through
 * Player clicks, pans and pinches, TapGui presses on drawn GUI buttons and raw Engine.touches.
 * They then read GameState, the main camera, Engine.drawn or Engine.reports. InterfaceShown ties
 * together the HUD, the pause flag and the gray overlay: the HUD is visible exactly when the game
 * is not paused and no overlay is present. Camera values are compared to three or two decimals
 * through the precision argument.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreenTests : GameTest
{
    /// <summary>
    /// Read from the GameState singleton on each access, so it reflects the current scene.
    /// </summary>
    static bool Paused { get { return GameState.sharedInstance().gamePaused; } }

    static float CamX { get { return Camera.main.transform.position.x; } }

    static float Size { get { return Camera.main.orthographicSize; } }

    // The win button of the game scene, then one frame so the next scene draws its GUI.
    static void Win() { Player.Click("WinButton"); Engine.Frame(); }

    /// <summary>
    /// With shown true, all four HUD objects exist, gamePaused is false and GrayOverlay is absent;
    /// with false, the reverse holds for each.
    /// </summary>
    static void InterfaceShown(bool shown)
    {
        foreach (string name in new[] { "PauseButton", "CatPanel", "MeteorPanel", "ShopButton" })
            Assert.Equal(shown, Find(name) != null);
        Assert.Equal(!shown, Paused);
        Assert.Equal(!shown, Find("GrayOverlay") != null);
    }

    [Fact]
    public void PauseMenuPausesShowsLevelResumesAndLeads()
    {
        // PlayLevel takes a 0-based index; the win fact shows Next from this level reaching "Level
        // 6 of 30".
        PlayLevel(4);
        LoadCat();
        HingeJoint2D hinge = Get<HingeJoint2D>("CatapultArm");
        Rigidbody2D cat = hinge.connectedBody;
        // While paused, a throw must not release the cat: the hinge keeps the same body and no
        // trajectory Dots appear after 20 frames.
        Player.Click("PauseButton");
        InterfaceShown(false);
        Throw();
        Engine.Frames(20);
        Assert.Same(cat, hinge.connectedBody);
        Assert.Null(Find("Dots"));
        // The pause menu's text is drawn as a GUI label, so it is looked up in Engine.drawn by
        // kind and text together.
        Assert.Contains(Engine.drawn, d => d.kind == "label" && d.text == "5/21");
        TapGui("mail");
        TapGui("twitter");
        TapGui("facebook");
        Assert.Contains(Engine.reports, r => r.StartsWith("url: mailto:?subject="));
        Assert.Contains(Engine.reports, r => r.StartsWith("url: https://twitter.com/intent/tweet?text="));
        // Facebook goes through a login call with email and publish permissions rather than
        // opening a URL.
        Assert.True(Reported("log: FB.Login email,publish_actions"));
        TapGui("resume");
        Assert.Null(Find("PauseMenu"));
        InterfaceShown(true);
        Player.Click("PauseButton");
        // Replay reloads the game scene, so the scene report now appears twice: once from the
        // first load and once from replay.
        TapGui("replay");
        Assert.Equal(2, Engine.reports.Count(r => r == "scene: GameScene"));
        Player.Click("PauseButton");
        TapGui("levels");
        Assert.Equal("LevelSelectScene", Engine.sceneName);
        Player.Click("Level5Button");
        Engine.Frame();
        Player.Click("PauseButton");
        TapGui("menu");
        Assert.Equal("MainScene", Engine.sceneName);
    }

    [Fact]
    public void GameShopOpensFromGameAndPauseMenuAndGoesBack()
    {
        PlayLevel(4);
        // The shop opened from the HUD hides the HUD and pauses like the pause menu, and Back
        // restores play.
        Player.Click("ShopButton");
        Assert.NotNull(Find("GameShop"));
        InterfaceShown(false);
        Player.Click("ShopBackButton");
        Assert.Null(Find("GameShop"));
        InterfaceShown(true);
        Player.Click("PauseButton");
        // Opened from the pause menu, the shop replaces it, and Back returns straight to play
        // rather than to the pause menu.
        Player.Click("PauseShopButton");
        Assert.Null(Find("PauseMenu"));
        Assert.NotNull(Find("GameShop"));
        InterfaceShown(false);
        Player.Click("ShopBackButton");
        Assert.Null(Find("GameShop"));
        Assert.Null(Find("PauseMenu"));
        InterfaceShown(true);
    }

    [Fact]
    public void CameraFollowsThrownCatReturnsPansWithInertiaAndZooms()
    {
        PlayLevel(4);
        LoadCat();
        Transform cat = Get<HingeJoint2D>("CatapultArm").connectedBody.transform;
        // A pull to the left launches the cat rightward: after 90 frames it is past x = -5 and the
        // camera is within 2 units of it.
        Throw(-10, -1.5f);
        Engine.Frames(90);
        Assert.True(cat.position.x > -5);
        Assert.InRange(CamX - cat.position.x, -2f, 2f);
        // Once the flight ends, the camera tweens home under the iTween name camReturn and is at x
        // = 0 170 frames later.
        Engine.Frames(180);
        Assert.Equal("camReturn", Camera.main.GetComponent<iTween>()._name);
        Engine.Frames(170);
        Assert.Equal(0, CamX, 3);
        // A 100-pixel drag to the left over 10 steps moves the camera 6 units right at once, and
        // the inertia tween carries it on to 10.
        Player.Pan(-100, 10);
        Assert.Equal(6, CamX, 3);
        Assert.Equal("inertia", Camera.main.GetComponent<iTween>()._name);
        Engine.Frames(20);
        Assert.Equal(10, CamX, 3);
        // Pinch(100) lowers the orthographic size from 17.78 by 3.
        Player.Pinch(100, 10);
        Assert.Equal(17.78f - 3f, Size, 2);
        // Both fingers move left, the left one faster: they still move apart, so the size drops too.
        for (int i = 1; i <= 10; i++)
        {
            // Finger 0 starts at 540 and moves 10 left per frame, and finger 1 starts at 740 and
            // moves 2 left. The gap grows by 8 a frame, from 200 to 280 over ten frames, and the
            // size falls by a further 3.6.
            Engine.touches = new[]
            {
                new Touch { fingerId = 0, position = new Vector2(540 - 10 * i, 360), deltaPosition = new Vector2(-10, 0), phase = TouchPhase.Moved },
                new Touch { fingerId = 1, position = new Vector2(740 - 2 * i, 360), deltaPosition = new Vector2(-2, 0), phase = TouchPhase.Moved }
            };
            Engine.Frame();
        }
        // Clearing touches ends the gesture, so later frames see no fingers.
        Engine.touches = new Touch[0];
        Assert.Equal(17.78f - 3f - 3.6f, Size, 2);
    }

    [Fact]
    public void CameraPanStopsAtBoundsAndZoomStaysBetweenFloorAndCap()
    {
        PlayLevel(4);
        // A very large pinch stops at the size floor of 9.48.
        Player.Pinch(2000, 10);
        Assert.Equal(9.48f, Size);
        // Pans far past the edge stop at x = 10 to the right and at -10 to the left.
        Player.Pan(-3000, 10);
        Assert.Equal(10, CamX, 3);
        Player.Pan(3000, 10);
        Assert.Equal(-10, CamX, 3);
        // Four zoom-outs reach the cap, between 23.3 and 23.5. The reached value is saved, and a
        // fifth pinch must leave it unchanged.
        for (int i = 0; i < 4; i++) Player.Pinch(-150, 10);
        float cap = Size;
        Assert.InRange(cap, 23.3f, 23.5f);
        Player.Pinch(-150, 10);
        Assert.Equal(cap, Size);
    }

    [Fact]
    public void LevelWinLeadsToMenuReplayAndNextLevel()
    {
        PlayLevel(4);
        Win();
        Assert.Equal("LevelWin", Engine.sceneName);
        // Next goes from the fifth level to the sixth, and replay then stays on the sixth.
        TapGui("next");
        Assert.Equal("Level 6 of 30", Label("LevelLabel"));
        Win();
        TapGui("replay");
        Assert.Equal("Level 6 of 30", Label("LevelLabel"));
        // With levelWins at 3, replay is reached through a clicked ReplayButton object rather than
        // a GUI tap, and it still reloads level 6.
        PlayerPrefs.SetInt("levelWins", 3);
        Win();
        Player.Click("ReplayButton");
        Engine.Frame();
        Assert.Equal("Level 6 of 30", Label("LevelLabel"));
        Win();
        TapGui("menu");
        Assert.Equal("MainScene", Engine.sceneName);
        // On the last level (index 29, "Level 30 of 30") the win screen draws no next button, and
        // replay stays on level 30.
        PlayLevel(29);
        PlayerPrefs.SetInt("levelWins", 3);
        Win();
        Assert.Equal("LevelWin", Engine.sceneName);
        Assert.DoesNotContain(Engine.drawn, d => d.skin == "next");
        TapGui("replay");
        Assert.Equal("Level 30 of 30", Label("LevelLabel"));
    }

    [Fact]
    public void FacebookConnectLoginOrSkipLeadsToLevelWinAndAwardsOnce()
    {
        const string award = "log: Give this mf'er some cats.";
        PlayLevel(4);
        // With levelWins at 2, the win routes to the Facebook connect scene; logging in goes on to
        // LevelWin and clears the callback handler.
        PlayerPrefs.SetInt("levelWins", 2);
        Win();
        Assert.Equal("FacebookConnectScene", Engine.sceneName);
        TapGui("facebookLogin");
        Assert.Equal("LevelWin", Engine.sceneName);
        Assert.Null(GameState.sharedInstance().facebookCallbackHandler);
        TapGui("replay");
        // With levelWins at 5, the award line is logged exactly once within ten frames; Skip then
        // also reaches LevelWin and clears the handler.
        PlayerPrefs.SetInt("levelWins", 5);
        int before = Engine.reports.Count(r => r == award);
        Win();
        Engine.Frames(10);
        Assert.Equal(before + 1, Engine.reports.Count(r => r == award));
        TapGui("skip");
        Assert.Equal("LevelWin", Engine.sceneName);
        Assert.Null(GameState.sharedInstance().facebookCallbackHandler);
    }
}
