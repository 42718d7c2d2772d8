/*
 * Sets up a level scene and manages its in-game UI state. Start loads the level prefab by the name
 * in levels for the shared level index, finds its MeteorDetection, and picks a world prefab and
 * music track. It then resets the shared game state and caches the tree branches. The pause and
 * shop toggles show or hide the interface buttons and set the shared paused flag that other
 * scripts read. SendMeteor places the meteor prefab above and left of a target and starts it
 * toward that target.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla.Store.Example;


public class GameSceneUI : MonoBehaviour {

	public GUISkin _pauseBtn;
	public GameObject pauseContainer;
	bool _showPauseMenu;
	public MeteorDetection actualTree;
	public GameObject meteorPrefab;
	public float meteorDistanceLeft;
	public float meteorDistanceUp;
	public MeteorButton meteorButton;
	public List<GameObject> interfaceButtons;
	private LogoPrefab logoPrefab;
	public List<string> levels;
	public UILabel currentLevelLabel;
	private bool loseScreen;
	private bool shopActive;
	public GameObject shopTable;
	public GameObject thePanel;
	private int tutorialCounter;
	public CameraMoveScript camera;



	void Start () {
		pauseContainer.SetActive(false);
		_showPauseMenu = false;
		int index = GameState.sharedInstance().currentLevelIndex;
		Debug.Log("Currently in level " + GameState.sharedInstance().currentLevelIndex);
		// The level index selects a prefab name from levels, which Resources then loads.
		GameObject treeInstance = (GameObject)Resources.Load(levels[index]);
		Transform _tree = (Transform)GameObject.Instantiate(treeInstance.transform);
		actualTree = _tree.GetComponentInChildren<MeteorDetection>();
		int realLevel = index + 1;
		// The label shows the 1-based level number.
		currentLevelLabel.text = "Level " + realLevel + " of 30";

		logoPrefab = GameObject.Find ("LogoManager(Clone)").GetComponent<LogoPrefab>();

		// Indexes 15 and up, that is levels 16 to 30, use the second world and song 2.
		if (index > 14) {
			GameObject newWorldPrefab = (GameObject)Resources.Load("World2Prefab");
			GameObject.Instantiate(newWorldPrefab, Vector3.zero, Quaternion.identity);
			logoPrefab.SwitchSong(2);
		}

		else {
			GameObject newWorldPrefab = (GameObject)Resources.Load("World1Prefab");
			GameObject.Instantiate(newWorldPrefab, Vector3.zero, Quaternion.identity);
			logoPrefab.SwitchSong(1);
		}

		GameState.sharedInstance().resetGameState();
		GameState.sharedInstance().treeBranches = GameObject.FindGameObjectsWithTag("TreeBranch");

		shopActive = false;
		logoPrefab.GetPanel (thePanel, interfaceButtons[2]);
		logoPrefab.ChangeLabels ();

		// Only the first level's clone advances the tutorial counter.
		if (actualTree.name == "Level1(Clone)") {
			NextTutorial();
		}
	}

	void OnDestroy() {
		// Restores normal time when the scene closes.
		Time.timeScale = 1;
	}

	void Update(){
		// loseScreen makes this run once per scene, closing the pause menu when the game is lost.
		if (GameState.sharedInstance().gameLost && !loseScreen) {
			loseScreen = true;
			hidePauseMenu();
		}
	}

	public void showPauseMenu() {
		_showPauseMenu = !_showPauseMenu;
		if (_showPauseMenu) {
			pauseContainer.SetActive(true);
			foreach (GameObject button in interfaceButtons) {
				// Pausing hides every interface object except one named "Main Camera"; resuming
				// shows them all.
				if(button.name != "Main Camera") {
					button.SetActive(false);
				}
			}
			GameState.sharedInstance().gamePaused = true;
		}
		else {
			pauseContainer.SetActive(false);

			foreach (GameObject button in interfaceButtons) {
				button.SetActive(true);
			}

			GameState.sharedInstance().gamePaused = false;
		}
	}

	public void KillInterfaceButtons() {
		// Each call toggles the shop. Opening it hides all interface objects and pauses; closing
		// it restores them and unpauses.
		shopActive = !shopActive;
		if (shopActive) {
			foreach (GameObject button in interfaceButtons) {
				button.SetActive(false);
			}
			GameState.sharedInstance().gamePaused = true;
			shopTable.SetActive(true);
			_showPauseMenu = false;
		}

		if (shopActive == false) {
			foreach(GameObject button in interfaceButtons) {
				button.SetActive(true);
			}
			GameState.sharedInstance().gamePaused = false;
			shopTable.SetActive(false);
		}
		logoPrefab.ChangeLabels ();
	}

	public void hidePauseMenu() {
		if (_showPauseMenu) {
			_showPauseMenu = false;
			pauseContainer.SetActive(false);
		}
	}

	public void ReadyMeteor() {
		// A toggle, so SendMeteor calling it also clears a selection made earlier.
		actualTree.meteorSelected = !actualTree.meteorSelected;
	}

	public void SendMeteor(Vector3 _targetPosition) {
		ReadyMeteor();
		meteorButton.Reset();
		Vector3 _movePos = _targetPosition;
		// The meteor starts meteorDistanceLeft to the left and meteorDistanceUp above the target.
		_movePos.x -= meteorDistanceLeft;
		_movePos.y += meteorDistanceUp;
		meteorPrefab.transform.position = _movePos;
		meteorPrefab.SetActive(true);
		meteorPrefab.GetComponent<MeteorBehavior>().SetTarget(_targetPosition);
	}


	public void ModifyPowerUps(string _catName) {
		switch(_catName) {
		case("RedCat"):
		   break;
		case("WhiteCat"):
			break;
		case("YellowCat"):
			break;
		case("BlackCat"):
			break;
		case("GreenCat"):
			break;
		}
	}

	public void NextTutorial() {
		tutorialCounter++;

	}
}
