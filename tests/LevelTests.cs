/*
 * Plays levels through the menu and checks level set-up, the timer, the cat queue, the catapult
 * pull with its 16-degree throw threshold, losing, winning, the Facebook scene and the cat
 * buttons. The press, pull and release helpers drive the Engine mouse frame by frame, so a test
 * can inspect the arm midway. They must run in that order, since PullTo starts from the mouse
 * position PressCatapult left.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    static CatapultDragScript Catapult => Get<CatapultDragScript>("Catapult");
    static GameObject Arm => Find("CatapultArm");
    static HingeJoint2D Hinge => Arm.GetComponent<HingeJoint2D>();
    static bool Lost => GameState.sharedInstance().gameLost;
    static string Scene => Engine.sceneName;
    /// <summary>
    /// Each cat type's button is a child of CatPanel named after the type, and its Count child
    /// holds the stock label.
    /// </summary>
    static Transform CatButton(string type) => Find("CatPanel").transform.Find(type);
    static string CatLabel(string type) => CatButton(type + "/Count").GetComponent<UILabel>().text;

    static void PressCatapult()
    {
        Engine.mouse = Player.ScreenPoint(Find("Catapult").transform.position);
        Engine.mouseHeld = true;
        Engine.Frame();
    }

    // Moves the held press to the world point over 20 frames.
    static void PullTo(float x, float y)
    {
        Vector2 from = Engine.mouse, to = Player.ScreenPoint(new Vector3(x, y, 0));
        for (int i = 1; i <= 20; i++)
        {
            // The mouse moves in linear steps: with from at 0 and to at 100, frame 10 puts it at
            // 50 and frame 20 exactly on the target.
            Engine.mouse = from + (to - from) * (i / 20f);
            Engine.Frame();
        }
    }

    static void Release() { Engine.mouseHeld = false; Engine.Frame(); }

    [Fact]
    public void LevelStartBuildsLevelWorldSongLabelsAndBranches()
    {
        PastSplash();
        // With no red cats stored, the button should show +, and the score of 999 lets the level
        // start be seen resetting it to 0.
        PlayerPrefs.SetInt("redCats", 0);
        GameState.sharedInstance().score = 999;
        Player.Click("PlayButton");
        Player.Click("Level15Button");
        Engine.Frames(80);
        Assert.NotNull(Find("Level15(Clone)"));
        Assert.NotNull(Find("World1Prefab(Clone)"));
        Assert.Null(Find("World2Prefab(Clone)"));
        Assert.Equal("song1", Get<AudioSource>("LogoManager(Clone)").clip.name);
        Assert.Equal("Level 15 of 30", Label("LevelLabel"));
        Assert.Equal(0, Score);
        Assert.Equal(new[] { "GravityBranch", "Twig" }, GameState.sharedInstance().treeBranches.Select(b => b.name).OrderBy(n => n));
        Assert.Equal("+", CatLabel("RedCat"));
        Assert.Equal("2", CatLabel("WhiteCat"));
        Assert.Equal("2", Label("MeteorCount"));
        Assert.Equal("60", Label("Timer"));

        // The program restarts, and PlayLevel takes a zero-based index, so 15 opens level 16,
        // where World2 and song2 replace World1 and song1.
        Player.Start();
        PlayLevel(15);
        Assert.NotNull(Find("Level16(Clone)"));
        Assert.NotNull(Find("World2Prefab(Clone)"));
        Assert.Equal("song2", Get<AudioSource>("LogoManager(Clone)").clip.name);
        Assert.Equal("Level 16 of 30", Label("LevelLabel"));
    }

    [Fact]
    public void LevelTimerCountsDownTurnsRedAndLosesAtZero()
    {
        PlayLevel(4);
        UILabel timer = Get<UILabel>("Timer");
        Assert.Equal("58", timer.text);
        // The expected texts fit a timer falling one second per 50 frames: 2600 frames take it
        // from 58 to 6, and 100 more take it to 4, which is past the red threshold that 6 is not.
        Engine.Frames(2600);
        Assert.Equal("6", timer.text);
        Assert.NotEqual(Color.red, timer.color);
        Engine.Frames(100);
        Assert.Equal("4", timer.text);
        Assert.Equal(Color.red, timer.color);
        Engine.Frames(200);
        Assert.False(Lost);
        Engine.Frames(30);
        Assert.Equal("0", timer.text);
        Assert.True(Lost);
        Assert.Equal("LevelWin", Scene);
    }

    [Fact]
    public void CatsWalkUpThenFrontCatJumpsOntoTheArm()
    {
        PastSplash();
        PlayerPrefs.SetInt("tutorialDone", 1);
        Player.Click("PlayButton");
        Player.Click("Level5Button");
        // After 50 frames no cat is at the front yet. By 80 frames the front cat, last in the
        // list, stands at x -10 and the next at -12.
        Engine.Frames(50);
        Assert.Null(Catapult._nextCatScript);
        Engine.Frames(30);
        Assert.Equal(new[] { "GreenCat", "BlackCat", "RedCat", "YellowCat", "WhiteCat" }, Catapult._catsList.Select(c => c.name));
        Assert.Equal("WhiteCat", Catapult._nextCatScript.name);
        Assert.Equal(-12f, Catapult._catsList[3].transform.position.x, 2);
        GameObject cat = Catapult._nextCatScript.gameObject;
        Assert.Equal(-10f, cat.transform.position.x, 2);
        // The tap takes the front cat out of the queue at once, and its Jump clip needs 40 frames
        // to seat it on the arm.
        TapEmpty();
        Assert.Equal(4, Catapult._catsList.Count);
        Assert.Null(Catapult._nextCatScript);
        Engine.Frames(40);
        Assert.True(Hinge.enabled);
        Assert.Same(cat.GetComponent<Rigidbody2D>(), Hinge.connectedBody);
        Assert.Equal(new Vector3(-8, -0.5f, 0), cat.transform.position);
        // Physics2D.Step gives a hinge's connected body no gravity, so the cat stays exactly where
        // the hinge puts it.
        Engine.Frames(50);
        Assert.Equal(new Vector3(-8, -0.5f, 0), cat.transform.position);
    }

    [Fact]
    public void DragBackShowsDotsAndReleaseThrowsTheCat()
    {
        PlayLevel(4);
        LoadCat();
        GameObject cat = Hinge.connectedBody.gameObject;
        PressCatapult();
        Assert.True(Find("Dots").activeSelf);
        PullTo(-11, -3);
        Assert.True(Find("Dot9").transform.localPosition.x > 1);
        Assert.Equal(3f, Arm.GetComponent<SpringJoint2D>().frequency, 2);
        Assert.True(Arm.transform.eulerAngles.z > 80);
        Release();
        Engine.Frames(10);
        // After release the arm swings back nearly upright, the hinge lets go, and the cat flies
        // right and up with the camera following it.
        Assert.True(Arm.transform.eulerAngles.z < 2);
        Assert.False(Hinge.enabled);
        Vector2 v = cat.GetComponent<Rigidbody2D>().velocity;
        Assert.True(v.x > 10 && v.y > 0);
        Assert.Same(cat.transform, Camera.main.GetComponent<CameraMoveScript>().target);
        Assert.True(Camera.main.transform.position.x < -1);
        Engine.Frames(40);
        Assert.InRange(Camera.main.transform.position.x, cat.transform.position.x - 2, cat.transform.position.x);
        Assert.Null(Catapult._nextCatScript);
        Engine.Frames(40);
        // The next cat comes from the end of the list, so YellowCat follows WhiteCat.
        Assert.Equal("YellowCat", Catapult._nextCatScript.name);
    }

    [Fact]
    public void ArmBentOverSixteenDegreesThrowsUnderDoesNot()
    {
        PlayLevel(4);
        LoadCat();
        Rigidbody2D cat = Hinge.connectedBody;
        PressCatapult();
        // These two pull points put the arm just under and just over 16 degrees. The first release
        // removes the dots and keeps the cat seated, and the second throws it.
        PullTo(-8.812f, -0.112f);
        Assert.InRange(Arm.transform.eulerAngles.z, 15.5f, 16f);
        Release();
        Engine.Frames(20);
        Assert.Null(Find("Dots"));
        Assert.False(Catapult._shouldThrow);
        Assert.Same(cat, Hinge.connectedBody);
        PressCatapult();
        PullTo(-8.842f, -0.121f);
        Assert.InRange(Arm.transform.eulerAngles.z, 16f, 16.5f);
        Release();
        Engine.Frames(20);
        Assert.False(Hinge.enabled);
        Assert.True(cat.velocity.x > 0);
    }

    [Fact]
    public void LevelEndsLostWithoutCatsAndWonWhenTheLastBirdIsGone()
    {
        PlayLevel(4);
        foreach (GameObject cat in GameObject.FindGameObjectsWithTag("Cats")) Object.Destroy(cat);
        Engine.Frames(30);
        Assert.False(Lost);
        Engine.Frames(30);
        Assert.True(Lost);
        Assert.Equal("LevelWin", Scene);

        // Replay restarts the level. Removing both birds first makes every queued cat play Happy,
        // and then leads to LevelWin.
        Player.Click("ReplayButton");
        Engine.Frames(80);
        Find("Bird").GetComponent<BirdScript>().destroyTheBird();
        Engine.Frame();
        Find("Bird2").GetComponent<BirdScript>().destroyTheBird();
        Engine.Frames(110);
        Assert.All(Catapult._catsList, c => Assert.Contains("Happy", c.GetComponent<Animator>().triggers));
        Assert.Equal("GameScene", Scene);
        Engine.Frames(150);
        Assert.Equal("LevelWin", Scene);
        // The expected score reads as 5000 for each of the two birds plus 10000 for each of the
        // five cats never thrown.
        Assert.Equal(2 * 5000 + 5 * 10000, Score);
        Assert.Equal(1, PlayerPrefs.GetInt("levelWins"));
    }

    [Fact]
    public void EveryThirdWinGoesToFacebookConnect()
    {
        PlayLevel(4);
        // Each WinButton click counts a win: from 1 the count runs from 2 to 6, and only 3 and 6
        // lead to the Facebook connect scene.
        PlayerPrefs.SetInt("levelWins", 1);
        foreach (string scene in new[] { "LevelWin", "FacebookConnectScene", "LevelWin", "LevelWin", "FacebookConnectScene" })
        {
            Player.Click("WinButton");
            Assert.Equal(scene, Scene);
            Engine.LoadScene("GameScene");
            Engine.Frames(5);
        }
        Assert.Equal(6, PlayerPrefs.GetInt("levelWins"));
    }

    [Fact]
    public void CatButtonAddsStoredCatToQueueOrBuysAtZero()
    {
        PlayLevel(4);
        PlayerPrefs.SetInt("redCats", 1);
        Vector3 back = Catapult.lastCatPosition();
        // With one red cat stored, the click puts a RedCat clone at the back of the queue (index
        // 0, at lastCatPosition) and uses up the stock.
        CatButton("RedCat").SendMessage("OnClick");
        Assert.Equal(6, Catapult._catsList.Count);
        Assert.Equal("RedCat(Clone)", Catapult._catsList[0].name);
        Assert.Equal(back, Catapult._catsList[0].transform.position);
        Assert.Equal(0, PlayerPrefs.GetInt("redCats"));
        Assert.Equal("+", CatLabel("RedCat"));
        // With none left, the click starts a purchase of 2_red_cats; the harness makes the market
        // refuse it, so no cat is added.
        CatButton("RedCat").SendMessage("OnClick");
        Assert.Equal(6, Catapult._catsList.Count);
        Assert.True(Reported("log: SOOMLA/UNITY purchase cancelled: 2_red_cats"));
        Assert.Equal(0, PlayerPrefs.GetInt("redCats"));
    }
}
