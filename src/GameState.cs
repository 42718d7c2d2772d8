/*
 * Keeps one lazily created instance of game-wide state that any code reaches through
 * sharedInstance, so scenes share the level index, flags and score without passing objects. The
 * scoring methods add fixed points to score, and resetGameState zeroes it along with the loss and
 * pause flags. The sharing methods open mail, page and tweet URLs built from the constants. The
 * login path hands its result to whichever component and method name were last stored.
 */
using UnityEngine;

/// <summary>
/// Game-wide state shared by the scenes: the chosen level, loss and pause flags, the score and the
/// social links.
/// </summary>
public class GameState {

	private static GameState instance;

	public int currentLevelIndex;
	public bool gameLost;
	public bool gamePaused;
	public bool isOnMainScreen;
	public GameObject[] treeBranches;
	public int score;

	// Set by FacebookConnectUI; the method is called by name when a login finishes.
	public MonoBehaviour facebookCallbackHandler;
	public string facebookCallbackMethodName;

	private const string storeLink = "https://play.google.com/store/apps/details?id=com.evnotec.flyingChickens";
	private const string facebookPage = "https://www.facebook.com/flyingChickens";
	private const string shareText = "Flinging cats at birds! ";

	public static GameState sharedInstance () {
		if (instance == null) {
			instance = new GameState();
		}
		return instance;
	}

	/// <summary>
	/// currentLevelIndex and the other fields are left as they are, so a replay keeps its level.
	/// </summary>
	public void resetGameState () {
		score = 0;
		gameLost = false;
		gamePaused = false;
	}

	public void addBoxKillScore () {
		score += 500;
	}

	public void addBoulderKillScore () {
		score += 1000;
	}

	public void addBombKillScore () {
		score += 1500;
	}

	public void addBirdKillScore () {
		score += 5000;
	}

	public void addBranchKillScore () {
		score += 100;
	}

	/// <summary>
	/// Each cat left is worth 10000: three cats add 30000.
	/// </summary>
	public void addExtraScoreForCatsLeft (int catsLeft) {
		score += catsLeft * 10000;
	}

	public void mail () {
		Application.OpenURL("mailto:?subject=" + System.Uri.EscapeDataString(shareText) + "&body=" + System.Uri.EscapeDataString(storeLink));
	}

	public void OpenFacebook () {
		Application.OpenURL(facebookPage);
	}

	public void shareToTwitter () {
		Application.OpenURL("https://twitter.com/intent/tweet?text=" + System.Uri.EscapeDataString(shareText + storeLink));
	}

	public void CallFBInit () {
		FB.Init(OnInitComplete);
	}

	public void CallFBLogin () {
		FB.Login("email,publish_actions", LoginCallback);
	}

	void OnInitComplete () {
		Debug.Log("FB.Init completed, logged in: " + FB.IsLoggedIn);
	}

	void LoginCallback () {
		if (facebookCallbackHandler != null) {
			// The stored name is sent with SendMessage; nothing is sent when no handler is set.
			facebookCallbackHandler.SendMessage(facebookCallbackMethodName);
		}
	}
}
