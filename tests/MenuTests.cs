/*
 * Drives the main menu, shop, social links, music and the persistent LogoManager object through
 * the GameTest harness. Each fact advances Engine frames, presses keys or clicks named objects
 * through Player, then checks the scene name, which objects exist, PlayerPrefs values and the
 * lines gathered in Engine.reports. Most facts start with PastSplash so the menu panel is present.
 * The purchase arithmetic shows play starts with two red cats and two meteors. Report lines are
 * matched exactly, so their text and prefixes such as "log: " and "url: " are part of what is
 * checked.
 */
using System.Linq;
using Soomla.Store.Example;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Looks the component up again on each access, so it follows whichever object named
    /// LogoManager(Clone) Get finds at that moment, including after a scene load.
    /// </summary>
    static LogoPrefab Logo { get { return Get<LogoPrefab>("LogoManager(Clone)"); } }

    /// <summary>
    /// Counts exact whole-line matches only. It is used in before/after pairs so reports from setup
    /// do not matter: for example, 3 matches before a call and 4 after prove exactly one new line.
    /// </summary>
    static int Count(string line) { return Engine.reports.Count(r => r == line); }

    [Fact]
    public void EscapeDuringSplashQuitsAndMarksSplashSeen()
    {
        // Still inside the splash: after 100 frames ShouldLoad is 0, so the flag comes from the
        // Escape press and not from time passing.
        Engine.Frames(100);
        Assert.Equal(0, PlayerPrefs.GetInt("ShouldLoad"));
        Assert.False(Reported("quit"));
        Player.Key(KeyCode.Escape);
        Assert.True(Reported("quit"));
        Assert.Equal(1, PlayerPrefs.GetInt("ShouldLoad"));
    }

    [Fact]
    public void PlayShowsLoadingThenLevelButtonStartsThatLevel()
    {
        PastSplash();
        // Set before the click; the tutorial facts show that tutorialDone at 0 turns on the
        // tutorial flow instead.
        PlayerPrefs.SetInt("tutorialDone", 1);
        // The loading panel replaces the menu at once, but the scene changes only on the next
        // Engine frame.
        Find("PlayButton").SendMessage("OnClick");
        Assert.NotNull(Find("Loading"));
        Assert.Null(Find("MenuPanel"));
        Engine.Frame();
        Assert.Equal("LevelSelectScene", Engine.sceneName);
        // Buttons are numbered from 1 but currentLevelIndex from 0: Level4Button gives index 3 and
        // the label "Level 4 of 30".
        Assert.True(Player.Click("Level4Button"));
        Engine.Frames(5);
        Assert.Equal("GameScene", Engine.sceneName);
        Assert.Equal(3, GameState.sharedInstance().currentLevelIndex);
        Assert.Equal("Level 4 of 30", Label("LevelLabel"));
    }

    [Fact]
    public void ShopOpensPicksCategoryBuysUnpaidAndGoesBack()
    {
        PastSplash();
        Player.Click("ShopButton");
        Assert.Null(Find("MenuPanel"));
        Assert.NotNull(Find("Shop"));
        // Picking a category shows its item list and moves SelectBar onto that tab's position.
        Player.Click("red_catsButton");
        Assert.NotNull(Find("red_catsItems"));
        Assert.Equal(Find("red_catsTab").transform.position, Find("SelectBar").transform.position);
        // No MarketPays here, so the purchase is cancelled and redCats keeps its starting value of
        // 2.
        Player.Click("Buy5_red_cats");
        Assert.True(Reported("log: SOOMLA/UNITY purchase cancelled: 5_red_cats"));
        Assert.Equal(2, PlayerPrefs.GetInt("redCats"));
        // With noAds already 1, the noAds category opens no item list, though the select bar still
        // moves to its tab; compare the paid-order fact, where noAds is 0 and Buy0_noAds can be
        // clicked.
        PlayerPrefs.SetInt("noAds", 1);
        Player.Click("noAdsButton");
        Assert.Null(Find("red_catsItems"));
        Assert.Null(Find("noAdsItems"));
        Assert.Equal(Find("noAdsTab").transform.position, Find("SelectBar").transform.position);
        // Returning to the menu refreshes labels once, seen as exactly one more "Handler is NULL!"
        // line, the same line ChangeLabels logs when called from the menu.
        int refreshed = Count("log: Handler is NULL!");
        Player.Click("ShopBackButton");
        Assert.NotNull(Find("MenuPanel"));
        Assert.Null(Find("Shop"));
        Assert.Equal(refreshed + 1, Count("log: Handler is NULL!"));
    }

    [Fact]
    public void RateMailFacebookAndTwitterButtonsOpenTheirLinks()
    {
        PastSplash();
        Player.Click("RateButton");
        Player.Click("MailButton");
        Player.Click("FacebookButton");
        Player.Click("TwitterButton");
        // Only url-prefixed reports are kept, in click order: index 0 is Rate, 1 Mail, 2 Facebook
        // and 3 Twitter. A count of exactly four means no button opened a second link.
        string[] urls = Engine.reports.Where(r => r.StartsWith("url: ")).ToArray();
        Assert.Equal(4, urls.Length);
        Assert.Equal("url: market://details?id=com.evnotec.flyingChickens", urls[0]);
        // Only the mail link's prefix and the store address inside it are checked, not its full
        // text.
        Assert.StartsWith("url: mailto:?subject=", urls[1]);
        Assert.Contains("play.google.com", urls[1]);
        Assert.Equal("url: https://www.facebook.com/flyingChickens", urls[2]);
        Assert.StartsWith("url: https://twitter.com/intent/tweet?text=", urls[3]);
    }

    [Fact]
    public void MainMenuButtonPlaysSong0AndReturnsWithoutSplash()
    {
        PastSplash();
        Player.Click("PlayButton");
        // The AudioSource is on the LogoManager clone, which survives the load into level select.
        // Stopping it and clearing its clip first proves that MainMenuButton sets and starts song0
        // itself.
        AudioSource music = Get<AudioSource>("LogoManager(Clone)");
        music.Stop();
        music.clip = null;
        Player.Click("MainMenuButton");
        Assert.Equal("MainScene", Engine.sceneName);
        Assert.Equal("song0", music.clip.name);
        Assert.True(music.isPlaying);
        Assert.Equal(0.32f, music.volume);
        // After one frame the menu panel is back and the logo screen is absent, and 60 more frames
        // show no splash either.
        Engine.Frame();
        Assert.NotNull(Find("MenuPanel"));
        Assert.Null(Find("LogoScreen"));
        Engine.Frames(60);
        Assert.Null(Find("Splash"));
        // Exactly one live LogoManager clone, so returning to the main scene leaves no second one.
        Assert.Single(Engine.Live(), g => g.name == "LogoManager(Clone)");
    }

    [Fact]
    public void LogoPrefabCountsSongsWorldAndLabels()
    {
        PastSplash();
        // ReturnNumberOfCats gives 0 for PinkCat and 2 for MeteorButton, the starting meteor count
        // also seen in the paid-order arithmetic (2 + 20 = 22).
        Assert.Equal(0, Logo.ReturnNumberOfCats("PinkCat"));
        Assert.Equal(2, Logo.ReturnNumberOfCats("MeteorButton"));
        AudioSource music = Get<AudioSource>("LogoManager(Clone)");
        // Each song has its own volume: song2 plays at 0.1 and song0 at 0.32.
        Logo.SwitchSong(2);
        Assert.Equal("song2", music.clip.name);
        Assert.Equal(0.1f, music.volume);
        Logo.SwitchSong(0);
        Assert.Equal(0.32f, music.volume);
        Logo.ReceiveWorldNumber(2);
        Assert.Equal(2, Logo.SendWorldNumber());
        // In the menu, ChangeLabels finds no game labels: it logs one Handler line and a
        // MeteorButton line.
        int nulls = Count("log: Handler is NULL!");
        Logo.ChangeLabels();
        Assert.Equal(nulls + 1, Count("log: Handler is NULL!"));
        Assert.True(Reported("log: MeteorButton is NULL!"));

        PlayerPrefs.SetInt("tutorialDone", 1);
        Player.Click("PlayButton");
        Player.Click("Level1Button");
        Engine.Frames(5);
        // In the game scene the labels exist: seven red cats show as "7", zero meteors show as "+"
        // rather than "0", and no Handler line is logged.
        PlayerPrefs.SetInt("redCats", 7);
        PlayerPrefs.SetInt("meteors", 0);
        nulls = Count("log: Handler is NULL!");
        Logo.ChangeLabels();
        Assert.Equal(nulls, Count("log: Handler is NULL!"));
        Assert.Equal("7", Find("RedCat").GetComponentInChildren<UILabel>().text);
        Assert.Equal("+", Label("MeteorCount"));
    }

    [Fact]
    public void LaterLogoPrefabStartDoesNotReseed()
    {
        PastSplash();
        // Values written before a second LogoManager is instantiated must survive its Start.
        PlayerPrefs.SetInt("redCats", 9);
        PlayerPrefs.SetInt("highestLevel", 4);
        Object.Instantiate(Resources.Load("LogoManager"));
        // One frame lets the new object's Start run; it logs "Checker is Nope" and leaves redCats
        // at 9 and highestLevel at 4.
        Engine.Frame();
        Assert.True(Reported("log: Checker is Nope"));
        Assert.Equal(9, PlayerPrefs.GetInt("redCats"));
        Assert.Equal(4, PlayerPrefs.GetInt("highestLevel"));
    }

    [Fact]
    public void PaidShopOrdersCreditTheirGoodsButUnknownIdsNothing()
    {
        PastSplash();
        // MarketPays makes purchases succeed, so goods are credited: red cats 2 + 5 = 7, meteors 2
        // + 20 = 22, and noAds goes to 1.
        MarketPays();
        Player.Click("ShopButton");
        Player.Click("red_catsButton");
        Player.Click("Buy5_red_cats");
        Assert.True(Reported("log: The order is 5_red_cats"));
        Assert.Equal(7, PlayerPrefs.GetInt("redCats"));
        Player.Click("meteorButton");
        Player.Click("Buy20_meteor");
        Assert.Equal(22, PlayerPrefs.GetInt("meteors"));
        Player.Click("noAdsButton");
        Player.Click("Buy0_noAds");
        Assert.True(Reported("log: SOOMLA market purchase of noads"));
        Assert.Equal(1, PlayerPrefs.GetInt("noAds"));
        // An item id not in the store is refused with a could-not-find log and credits nothing, so
        // redCats stays at 7.
        Logo.BuyTheStuff("7_red_cats");
        Assert.True(Reported("log: SOOMLA/UNITY Couldn't find a virtual item with itemId: 7_red_cats"));
        Assert.Equal(7, PlayerPrefs.GetInt("redCats"));
    }
}
