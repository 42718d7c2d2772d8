/*
 * Runs a short tutorial on level index 1. On start it locks the camera, zooms in toward
 * CameraZoomHelper and shows a first NGUI panel while cat loading is blocked. Clicks are checked
 * in LateUpdate by casting a ray from the NGUI camera. Hitting OpenButton swaps in the second
 * panel and its text. Hitting one of five cat colliders then hides them and writes completion to
 * the tutorialDone key that CR_GameTutorial also reads. That click also restores camera control,
 * zooms out and starts the level timer.
 */
using UnityEngine;
using System.Collections;

public class CR_GameTutorial1 : MonoBehaviour
{
    #region Variables

    private bool isTutorialDone;
    public GameObject phase1;
    public GameObject phase2;
    public GameObject text; 
    private CatapultDragScript catapultDragScript;
    public Camera nguiCamera;
    private LevelTimer levelTimer;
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
    #endregion


    #region Start

    /// <summary>
    /// Same key setup as CR_GameTutorial. When the tutorial is skipped, nothing here touches the
    /// catapult or camera.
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
        if (!isTutorialDone && GameState.sharedInstance().currentLevelIndex == 1)
        {
            Phase1();
        }
    }

    #endregion

    #region Phase1

    public void Phase1()
    {
        Camera.main.GetComponent<CameraMoveScript>().zoomIsEnabled = false;
        Camera.main.GetComponent<CameraMoveScript>().dragIsEnabled = false;
        Camera.main.GetComponent<CameraMoveScript>().target = GameObject.Find("CameraZoomHelper").transform;
        Camera.main.GetComponent<CameraMoveScript>().moveToTarget();
        StartCoroutine(ZoomInCamera());
        NGUITools.SetActive(phase1, true);
        catapultDragScript.canLoadCat = false;
    }

    #endregion

    #region Updates

    void LateUpdate()
    {
        if (!isTutorialDone && GameState.sharedInstance().currentLevelIndex == 1)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Both panels are tested on the same click. After OpenButton turns phase2 on, the
                // second test still runs, but the ray hit OpenButton, so no cat name matches.
                if (phase1.activeSelf)
                {
                    if (RaycastInterface(Input.mousePosition) == "OpenButton")
                    {
                        NGUITools.SetActive(phase1, false);
                        NGUITools.SetActive(phase2, true);
                        NGUITools.SetActive(text, true);
                    }
                }
                if (phase2.activeSelf)
                {
                    // Each comparison casts a fresh ray at the same mouse position.
                    if (RaycastInterface(Input.mousePosition) == "GreenCat" || RaycastInterface(Input.mousePosition) == "RedCat" || RaycastInterface(Input.mousePosition) == "YellowCat" || RaycastInterface(Input.mousePosition) == "WhiteCat" || RaycastInterface(Input.mousePosition) == "BlackCat")
                    {
                        NGUITools.SetActive(phase1, false);
                        NGUITools.SetActive(phase2, false);
                        NGUITools.SetActive(text, false);
                        PlayerPrefs.SetInt("tutorialDone", 1);
                        isTutorialDone = true;
                        catapultDragScript.canLoadCat = true;
                        StartCoroutine(ZoomOutCamera());
                        Camera.main.GetComponent<CameraMoveScript>().zoomIsEnabled = true;
                        Camera.main.GetComponent<CameraMoveScript>().dragIsEnabled = true;
                        LevelTimer.StartTimer();
                    }
                }
            }
        }
    }

    #endregion

    #region Raycast
    
    /// <summary>
    /// Converts the screen point through nguiCamera, starts at z -1 and casts 2 units along +z.
    /// Only colliders between z -1 and 1 can be hit. Returns the hit object's name, or an empty
    /// string on a miss.
    /// </summary>
    private string RaycastInterface(Vector3 mousePosition)
    {
        RaycastHit hit;
        string name = string.Empty;
        Vector3 rayOrigin = new Vector3(nguiCamera.ScreenToWorldPoint(mousePosition).x, nguiCamera.ScreenToWorldPoint(mousePosition).y, -1.0f);
        if (Physics.Raycast(rayOrigin, Vector3.forward, out hit, 2.0f))
        {
            name = hit.collider.name;
            Debug.Log(name);
        }
        return name;
    }

    #endregion

    #region Coroutines

    /// <summary>
    /// Eases the size toward 5.2 for about one second of frame time, as in CR_GameTutorial, but
    /// changes no state afterwards.
    /// </summary>
    IEnumerator ZoomInCamera()
    {
        var time = 0f;
        while (Camera.main.orthographicSize != 5.2f && time < 1)
        {
            if (time < 1)
            {
                time += Time.deltaTime;
                Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, 5.2f, time);
                yield return new WaitForEndOfFrame();
            }
        }
    }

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

    #endregion
}
