using UnityEngine;

/// <summary>
/// Shows the start-of-game ad unless the player bought the ad removal (noAds 1).
/// </summary>
public class CR_GameAds {

	private static CR_GameAds gameAds;

	public static CR_GameAds Instance {
		get {
			if (gameAds == null) {
				gameAds = new CR_GameAds();
			}
			return gameAds;
		}
	}

	public void StartGameChartBoostAd () {
		if (PlayerPrefs.GetInt("noAds") == 1) {
			return;
		}
		Ads.Interstitial.Show("Startup");
	}
}
