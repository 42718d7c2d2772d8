/*
 * Checks the start of the program: the logo, then the splash, then the menu with its song,
 * Facebook init, start ad and seeded cat stock, and that a no-ads flag stops the ad.
 */
using UnityEngine;
using Xunit;

public class LaunchTests : GameTest
{
    [Fact]
    public void LaunchShowsLogoSplashThenMenuWithSongAdAndSeededStock()
    {
        Engine.Frames(1);
        Assert.True(Find("LogoScreen").activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("whiteCats"));
        Engine.Frames(60);
        Assert.Null(Find("LogoScreen"));
        Assert.NotNull(Find("Splash"));
        Engine.Frames(250);
        Assert.Null(Find("Splash"));
        Assert.NotNull(Find("MenuPanel"));
        Assert.True(Reported("log: FB.Init"));
        Assert.True(Reported("log: ad shown: Startup"));
        AudioSource music = Get<AudioSource>("LogoManager(Clone)");
        Assert.Equal("song0", music.clip.name);
        Assert.Equal(0.32f, music.volume);
    }

    [Fact]
    public void NoStartAdOnceNoAdsIsBought()
    {
        Engine.Frames(100);
        // The flag is set while the splash is still up, before the menu would show the start ad.
        PlayerPrefs.SetInt("noAds", 1);
        PastSplash();
        Assert.NotNull(Find("MenuPanel"));
        Assert.DoesNotContain(Engine.reports, r => r.StartsWith("log: ad shown"));
    }
}
