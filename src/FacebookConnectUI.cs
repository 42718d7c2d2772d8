/*
 * Draws two skinned IMGUI buttons: one calls GameState's Facebook login, the other loads the
 * LevelWin scene. While alive, the component is stored on GameState with facebookCallback as the
 * method name, and cleared in OnDestroy.
 */
using UnityEngine;

public class FacebookConnectUI : MonoBehaviour {

    public GUISkin skipBtnSkin;
    public GUISkin facebookBtnSkin;

    bool _didAwardCats = false;

    void OnDestroy()
    {
        Debug.Log("destryed");
        GameState.sharedInstance().facebookCallbackHandler = null;
    }

	// Use this for initialization
	void Start () {
        GameState.sharedInstance().facebookCallbackHandler = this;
        GameState.sharedInstance().facebookCallbackMethodName = "facebookCallback";
	}

    public void facebookCallback()
    {
        Application.LoadLevel("LevelWin");
    }
	
	// Update is called once per frame
	void Update () {
        // The flag limits the log to the first frame a login is seen.
        if (FB.IsLoggedIn && !_didAwardCats)
        {
            _didAwardCats = true;
            Debug.Log("Give this mf'er some cats.");
        }
	}

    void OnGUI()
    {
        float btnWidth = Screen.width * 0.32f;
        float btnHeight = btnWidth * 0.277f;

        float x = Screen.width * 0.24f;
        float y = Screen.height * 0.62f;



        GUI.skin = facebookBtnSkin;

        Rect r = new Rect(x, y, btnWidth, btnHeight);
        if( GUI.Button(r, string.Empty) )
        {
            GameState.sharedInstance().CallFBLogin();
            
        }

        // Example: on a 1000-pixel-wide screen the first button is 320 by about 88.6. The skip
        // button then starts at x 590 and is about 167.7 wide.
        r.x += r.width + Screen.width * 0.03f;
        r.width = r.height * 1.892f;

        GUI.skin = skipBtnSkin;
        if (GUI.Button(r, string.Empty))
        {
            Application.LoadLevel("LevelWin");
        }
    }
}
