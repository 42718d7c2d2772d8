using System;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the program anew on the engine stand-in, with the example's scenes, at the main menu.
public abstract class GameTest
{
    protected GameTest()
    {
        StoreEvents.OnMarketPurchase = null;
        StoreEvents.OnMarketPurchaseCancelled = null;
        SoomlaStore.marketPays = itemId => false;
        GameState state = GameState.sharedInstance();
        state.resetGameState();
        state.currentLevelIndex = 0;
        state.facebookCallbackHandler = null;
        Player.Start();
    }

    // Past the logo and the splash: the menu is shown.
    protected static void PastSplash() { Engine.Frames(310); }

    // From the menu through the level select into the level at this index; the front cat is ready to jump.
    protected static void PlayLevel(int index, bool tutorialDone = true)
    {
        PastSplash();
        PlayerPrefs.SetInt("tutorialDone", tutorialDone ? 1 : 0);
        Player.Click("PlayButton");
        Player.Click("Level" + (index + 1) + "Button");
        Engine.Frames(80);
    }

    // Taps the front cat onto the catapult and waits for its Jump clip to seat it.
    protected static void LoadCat()
    {
        TapEmpty();
        Engine.Frames(40);
    }

    // Pulls the catapult back from its rest point to the given world point and lets go.
    protected static void Throw(float x = -23, float y = -3)
    {
        Vector3 from = Player.ScreenPoint(Find("Catapult").transform.position);
        Vector3 to = Player.ScreenPoint(new Vector3(x, y, 0));
        Player.Drag(from.x, from.y, to.x, to.y, 10);
    }

    protected static void TapEmpty() { Player.Tap(640, 700); }

    protected static void TapWorld(Vector3 world, string camera = null)
    {
        Vector3 p = Player.ScreenPoint(world, camera);
        Player.Tap(p.x, p.y);
    }

    // Taps the IMGUI button drawn last frame with this skin.
    protected static void TapGui(string skin)
    {
        Rect r = Engine.drawn.First(d => d.kind == "button" && d.skin == skin).rect;
        Player.Tap(r.x + r.width / 2, Screen.height - (r.y + r.height / 2));
    }

    protected static GameObject Find(string name) { return GameObject.Find(name); }

    protected static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

    protected static string Label(string name) { return Get<UILabel>(name).text; }

    protected static bool Reported(string line) { return Engine.reports.Contains(line); }

    protected static int Score { get { return GameState.sharedInstance().score; } }

    protected static void MarketPays() { SoomlaStore.marketPays = itemId => true; }
}
