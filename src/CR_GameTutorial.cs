/*
 * Runs a one-time tutorial on level index 0. It steps through seven phases that show and hide NGUI
 * objects, move and zoom the main camera through CameraMoveScript, and lock or release the
 * catapult. tutorialState is the phase now shown, and currentTutorialState is the last phase whose
 * click was handled. Each mouse press in Update passes tutorialState to CheckCase, which acts only
 * when the two differ, so a phase reacts to one click. Some phases move on at once, ZoomInCamera
 * moves Phase1 to Phase2, and Update jumps to Phase4 or Phase5 when a tracked cat crosses a mark.
 * Completion is saved under the PlayerPrefs key tutorialDone.
 */
using UnityEngine;
using System.Collections;

public class CR_GameTutorial : MonoBehaviour
{
    /// <summary>
    /// Phases in the order they run. None is the default of both state fields, so the first Phase1
    /// click differs from currentTutorialState and is handled.
    /// </summary>
    public enum TutorialState
    {
        None,
        Phase1,
        Phase2,
        Phase3,
        Phase4,
        Phase5,
        Phase6,
        Phase7
    }

    #region Public Variables

    public TutorialState tutorialState;
    /// <summary>
    /// Last phase CheckCase acted on, starting at None. Clicks that come while it equals
    /// tutorialState are ignored, such as those during the zoom-in after the Phase1 click.
    /// </summary>
    private TutorialState currentTutorialState;
    /// <summary>
    /// Read by CameraMoveScript through Instance to decide whether it may switch panning off. It is
    /// loaded from PlayerPrefs in Start and set true by the Phase7 click.
    /// </summary>
    public bool isTutorialDone;
    public GameObject phase1;
    public GameObject phase2;
    public GameObject phase3;
    /// <summary>
    /// Tap prompt shown while time is frozen at Phase4 and Phase5, and hidden by the next click.
    /// </summary>
    public GameObject tapAnimation;
    public GameObject meteorit;
    public GameObject targetTree;

    #endregion Public Variables

    #region Private Variables

    private CatapultDragScript catapultDragScript;
    private LevelTimer levelTimer;  
    private GameObject treeObject;
    /// <summary>
    /// Looked up by name on first use and cached. If no JointedTree1 exists, Find returns null and
    /// the search repeats on every access.
    /// </summary>
    private GameObject TreeObject
    {
        get
        {
            if (treeObject == null)
            {
                treeObject = GameObject.Find("JointedTree1");
            }
            return treeObject;
        }
    }
    /// <summary>
    /// Found on first use. The Phase3 click uses it to start the level timer.
    /// </summary>
    private LevelTimer LevelTimer
    {
        get
        {
            if (levelTimer == null)
            {
                levelTimer = FindObjectOfType<LevelTimer>();
            }
            return levelTimer;
        }
    }
    /// <summary>
    /// Cats taken from the catapult's next-cat slot on a click. Update watches each one until it
    /// passes the mark, then clears it, so the pause happens once per captured cat.
    /// </summary>
    private GameObject whiteCatReference;
    private GameObject yellowCatReference;
    /// <summary>
    /// Cache behind Instance, shared by every caller.
    /// </summary>
    private static CR_GameTutorial gameTutorial;

    #endregion Private Variables

    #region Start

    /// <summary>
    /// Creates the key as 0 when it is missing, so the reads below find a value. A stored value
    /// other than 0 or 1 leaves isTutorialDone at its inspector value. After completion, or on
    /// other levels, cat loading is simply enabled.
    /// </summary>
    void Start()
    {
        if (!PlayerPrefs.HasKey("tutorialDone"))
        {
            PlayerPrefs.SetInt("tutorialDone", 0);
        }

        if (PlayerPrefs.GetInt("tutorialDone") == 0)
        {
            isTutorialDone = false;
        }
        else if (PlayerPrefs.GetInt("tutorialDone") == 1)
        {
            isTutorialDone = true;
        }

        catapultDragScript = FindObjectOfType<CatapultDragScript>();
        if (!isTutorialDone && GameState.sharedInstance().currentLevelIndex == 0)
        {
            Phase1();
        }
        else
        {
            catapultDragScript.canLoadCat = true;
        }
    }

    #endregion Start

    #region Instance

    /// <summary>
    /// Finds the scene object named Tutorial on first use and keeps its component. A Tutorial
    /// object carrying this component must exist wherever this is read.
    /// </summary>
    public static CR_GameTutorial Instance
    {
        get
        {
            if (gameTutorial == null)
            {
                gameTutorial = GameObject.Find("Tutorial").GetComponent<CR_GameTutorial>();
            }
            return gameTutorial;
        }
    }

    #endregion Instance

    #region Update

    /// <summary>
    /// Does nothing after completion or outside level 0. Update keeps running while Time.timeScale
    /// is 0, so the click after the Phase4 or Phase5 pause still reaches CheckCase, which restores
    /// the time scale.
    /// </summary>
    void Update()
    {
        if (!isTutorialDone)
        {
            if (GameState.sharedInstance().currentLevelIndex == 0)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    // The phase advances before the cat references are taken, so a click that
                    // picks up a cat also counts as the current phase's click.
                    CheckCase(tutorialState);

                    if (catapultDragScript._nextCatScript)
                    {
                        if (catapultDragScript._nextCatScript.gameObject.name == "WhiteCat")
                        {
                            whiteCatReference = catapultDragScript._nextCatScript.gameObject;
                        }
                        else if (catapultDragScript._nextCatScript.gameObject.name == "YellowCat")
                        {
                            yellowCatReference = catapultDragScript._nextCatScript.gameObject;
                        }
                    }
                }

                if (whiteCatReference != null)
                {
                    // Pauses once the cat's offset from the tree exceeds half the catapult's
                    // offset. Example: catapult x 10 and tree x 0 give a threshold of 5, so a
                    // white cat at x 8 (8 > 5) freezes time and sets Phase4.
                    if ((catapultDragScript.gameObject.transform.position.x - TreeObject.transform.position.x) / 2 < whiteCatReference.transform.position.x - TreeObject.transform.position.x)
                    {
                        Time.timeScale = 0f;
                        tutorialState = TutorialState.Phase4;
                        NGUITools.SetActive(tapAnimation, true);
                        whiteCatReference = null;
                    }
                }
                // Same test for the yellow cat, but it leads to Phase5, whose click goes on
                // through Phase6 and Phase7.
                if (yellowCatReference != null)
                {
                    if ((catapultDragScript.gameObject.transform.position.x - TreeObject.transform.position.x) / 2 < yellowCatReference.transform.position.x - TreeObject.transform.position.x)
                    {
                        Time.timeScale = 0f;
                        tutorialState = TutorialState.Phase5;
                        NGUITools.SetActive(tapAnimation, true);
                        yellowCatReference = null;
                    }
                }
            }
        }
    }

    #endregion Update

    #region Phase1

    /// <summary>
    /// Shows the first prompt and blocks cat loading until ZoomInCamera finishes after the next
    /// click.
    /// </summary>
    private void Phase1()
    {
        NGUITools.SetActive(phase1, true);
        catapultDragScript.canLoadCat = false;
        tutorialState = TutorialState.Phase1;
    }

    #endregion Phase1

    #region Phase2

    /// <summary>
    /// Locks zoom and drag but sets _allowPan, because moveToTarget returns early while it is
    /// false. The camera then heads for CameraZoomHelper on each FixedUpdate while ZoomInCamera
    /// shrinks the view. tutorialState stays Phase1 until the coroutine ends.
    /// </summary>
    private void Phase2()
    {
        Camera.main.GetComponent<CameraMoveScript>().zoomIsEnabled = false;
        Camera.main.GetComponent<CameraMoveScript>().dragIsEnabled = false;
        Camera.main.GetComponent<CameraMoveScript>()._allowPan = true;
        Camera.main.GetComponent<CameraMoveScript>().target = GameObject.Find("CameraZoomHelper").transform;

        Camera.main.GetComponent<CameraMoveScript>().moveToTarget();
        StartCoroutine(ZoomInCamera());
    }

    #endregion Phase2

    #region Phase3

    /// <summary>
    /// Shows the third prompt and widens the view back toward 5.98 over about one second.
    /// </summary>
    private void Phase3()
    {
        NGUITools.SetActive(phase3, true);
        StartCoroutine(ZoomOutCamera());
        tutorialState = TutorialState.Phase3;
    }

    #endregion Phase3

    #region Phase6

    /// <summary>
    /// Reached straight from the Phase5 click. It shows the meteorit object and waits for another
    /// click.
    /// </summary>
    private void Phase6()
    {
        NGUITools.SetActive(meteorit, true);
        tutorialState = TutorialState.Phase6;
    }

    #endregion Phase6

    #region Phase7

    /// <summary>
    /// Aims the camera at the tree's JointedBranch/branch child. It clears the catapult's throw and
    /// launched flags, so nothing is thrown until the Phase7 click sets _shouldThrow again.
    /// </summary>
    private void Phase7()
    {
        Camera.main.GetComponent<CameraMoveScript>().dragIsEnabled = false;
        Camera.main.GetComponent<CameraMoveScript>().target = TreeObject.transform.Find("JointedBranch/branch");
        catapultDragScript._shouldThrow = false;
        catapultDragScript._catLaunched = false;
        Camera.main.GetComponent<CameraMoveScript>().moveToTarget();
        NGUITools.SetActive(targetTree, true);
        tutorialState = TutorialState.Phase7;
    }

    #endregion Phase7

    #region Check Cases

    /// <summary>
    /// The guard lets each case run once per phase. Phase1, Phase2, Phase5 and Phase6 chain
    /// straight into the next phase method. Phase3 and Phase4 only release controls, and Update
    /// must later set Phase4 or Phase5. None matches no case.
    /// </summary>
    private void CheckCase(TutorialState tutorial)
    {
        switch (tutorial)
        {
            case TutorialState.Phase1:
                if (currentTutorialState != tutorialState)
                {
                    NGUITools.SetActive(phase1, false);
                    Camera.main.GetComponent<CameraMoveScript>().dragIsEnabled = false;
                    Phase2();
                    currentTutorialState = tutorialState;
                }
                break;
            case TutorialState.Phase2:
                if (currentTutorialState != tutorialState)
                {
                    NGUITools.SetActive(phase2, false);
                    Camera.main.GetComponent<CameraMoveScript>().dragIsEnabled = false;
                    currentTutorialState = tutorialState;
                    Phase3();
                }
                break;
            case TutorialState.Phase3:
                if (currentTutorialState != tutorialState)
                {
                    Camera.main.GetComponent<CameraMoveScript>().dragIsEnabled = false;
                    NGUITools.SetActive(phase3, false);
                    LevelTimer.StartTimer();
                    Camera.main.GetComponent<CameraMoveScript>().zoomIsEnabled = true;
                    currentTutorialState = tutorialState;
                }
                break;
            case TutorialState.Phase4:
                if (currentTutorialState != tutorialState)
                {
                    NGUITools.SetActive(tapAnimation, false);
                    // Undoes the freeze set in Update when the white cat crossed the mark, then
                    // sends the camera to the branch.
                    Time.timeScale = 1f;
                    Camera.main.GetComponent<CameraMoveScript>().target = TreeObject.transform.Find("JointedBranch/branch");
                    Camera.main.GetComponent<CameraMoveScript>().dragIsEnabled = false;
                    Camera.main.GetComponent<CameraMoveScript>().moveToTarget();
                    currentTutorialState = tutorialState;
                }
                break;
            case TutorialState.Phase5:
                if (currentTutorialState != tutorialState)
                {
                    NGUITools.SetActive(tapAnimation, false);
                    Time.timeScale = 1f;
                    currentTutorialState = tutorialState;
                    Phase6();
                }
                break;
            case TutorialState.Phase6:
                if (currentTutorialState != tutorialState)
                {
                    NGUITools.SetActive(meteorit, false);
                    currentTutorialState = tutorialState;
                    Phase7();
                }
                break;
            case TutorialState.Phase7:
                if (currentTutorialState != tutorialState)
                {
                    NGUITools.SetActive(targetTree, false);
                    // Saving 1 makes Start skip the tutorial from now on. DelayedMove returns the
                    // camera to CameraZoomHelper four seconds later.
                    isTutorialDone = true;
                    PlayerPrefs.SetInt("tutorialDone", 1);
                    Camera.main.GetComponent<CameraMoveScript>().dragIsEnabled = false;
                    catapultDragScript._shouldThrow = true;
                    StartCoroutine(DelayedMove());
                    currentTutorialState = tutorialState;
                }
                break;
        }
    }

    #endregion Check Cases

    #region Coroutines

    /// <summary>
    /// Each frame adds the frame time to time, then moves the size that fraction of the remaining
    /// gap toward 5.2. With 0.02 s frames the first step covers 2% of the gap and the next 4% of
    /// what is left. Afterwards the second prompt shows, cat loading is allowed and tutorialState
    /// becomes Phase2 for the next click.
    /// </summary>
    IEnumerator ZoomInCamera()
    {
        var time = 0f;
        // Mathf.Lerp clamps t to 1, so the size becomes 5.2 on the frame time reaches 1, and the
        // loop ends then even if something else changes the size.
        while (Camera.main.orthographicSize != 5.2f && time < 1)
        {
            if (time < 1)
            {
                time += Time.deltaTime;
                Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, 5.2f, time);
                yield return new WaitForEndOfFrame();
            }
        }
        NGUITools.SetActive(phase2, true);
        catapultDragScript.canLoadCat = true;
        tutorialState = TutorialState.Phase2;
    }

    /// <summary>
    /// Same easing toward 5.98, with nothing done after the loop.
    /// </summary>
    IEnumerator ZoomOutCamera()
    {
        var time = 0f;

        while (Camera.main.orthographicSize != 5.98f && time < 1)
        {
            if (time < 1)
            {
                time += Time.deltaTime;
                Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, 5.98f, time);
                yield return new WaitForEndOfFrame();
            }
        }
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so the four seconds pass only while Time.timeScale is
    /// above 0. After the move, drag is turned on for normal play.
    /// </summary>
    IEnumerator DelayedMove()
    {
        yield return new WaitForSeconds(4f);
        Camera.main.GetComponent<CameraMoveScript>().target = GameObject.Find("CameraZoomHelper").transform;
        Camera.main.GetComponent<CameraMoveScript>().moveToTarget();
        Camera.main.GetComponent<CameraMoveScript>().dragIsEnabled = true;
    }

    #endregion Coroutines 
}
