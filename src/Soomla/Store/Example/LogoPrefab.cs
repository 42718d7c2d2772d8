/*
 * Persistent manager that survives scene loads, seeds and reads item counts kept in PlayerPrefs,
 * plays background music and sends purchases to the Soomla store. On creation it requests the
 * splash and starts the main screen, then Start writes default counts on the first launch. UI
 * scripts register a panel and a meteor button through GetPanel so that AddCats can refresh their
 * labels after a count changes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Soomla.Store.Example
{
public class LogoPrefab : MonoBehaviour 
{
	private string currentLevel;
	private int worldLevel;
	public List<AudioClip> music;

	AudioSource audSource;

	private int redCats;
	private int whiteCats;
	private int yellowCats;
	private int blackCats;
	private int greenCats;
	private int meteors;
	static ExampleEventHandler handler;

	GameObject panelHandler;
	GameObject meteorButton;
	private static Dictionary<string, int> cn;

   void Awake () {
      // Keeps this object alive across scene loads, so the world number and music carry between
      // scenes.
      DontDestroyOnLoad(this);
	  // Set to 0 before StartScreen so the splash runs; ShowSplash sets it back to 1.
	  PlayerPrefs.SetInt("ShouldLoad", 0);
	  GameObject.Find("Scripts").GetComponent<MainSceneUI>().StartScreen();
      audSource = gameObject.GetComponent<AudioSource>();
      
	  handler = new ExampleEventHandler ();
      SoomlaStore.Initialize (new MuffinRushAssets());
	
	}
	
	void Start() {

		// A missing key returns "Yup", marking the first launch; the defaults are written once and
		// "Nope" stops them being written again.
		string checker = PlayerPrefs.GetString("FirstTime", "Yup");

		Debug.Log("Checker is " + checker);

		if (checker == "Yup")
		{
		PlayerPrefs.SetString("FirstTime", "Nope");
		PlayerPrefs.SetInt("redCats", 2);
		PlayerPrefs.SetInt("whiteCats", 2);
		PlayerPrefs.SetInt("yellowCats", 2);
		PlayerPrefs.SetInt("blackCats", 2);
		PlayerPrefs.SetInt("greenCats", 2);
		PlayerPrefs.SetInt("meteors", 2);
		PlayerPrefs.SetInt("noAds", 0);
		PlayerPrefs.SetInt("levelWins", 0);
		PlayerPrefs.SetInt("tutorialDone", 0);
		PlayerPrefs.SetInt("highestLevel", 1);
		}

		redCats = PlayerPrefs.GetInt("redCats");
		whiteCats = PlayerPrefs.GetInt("whiteCats");
		yellowCats = PlayerPrefs.GetInt("yellowCats");
		blackCats = PlayerPrefs.GetInt("blackCats");
		greenCats = PlayerPrefs.GetInt("greenCats");
		meteors = PlayerPrefs.GetInt("meteors");

	}
		
	void Update(){
		

		
	}
 	public void ChangeLabels(){
		if (panelHandler != null)
		{
			// The true argument includes inactive children, so hidden labels are refreshed too.
			addCatScript[] array = panelHandler.GetComponentsInChildren<addCatScript> (true);
			foreach (addCatScript item in array) 
			{
				item.ModifyLabel ();
			}
		}
		else
		{
			Debug.Log("Handler is NULL!");
		}
		if (meteorButton != null)
		{
			Debug.Log("Meteor gaseste!!!!!!");
			MeteorButton[] array = meteorButton.GetComponentsInChildren<MeteorButton> (true);
			foreach (MeteorButton item in array) 
			{
				item.ModifyLabel ();
			}
		}
		else
		{
			Debug.Log("MeteorButton is NULL!");
		}
	}
		
	public int ReturnNumberOfCats(string _catType)
	{
		// Rereads every count so the result reflects writes made elsewhere since Start.
		redCats = PlayerPrefs.GetInt("redCats");
		whiteCats = PlayerPrefs.GetInt("whiteCats");
		yellowCats = PlayerPrefs.GetInt("yellowCats");
		blackCats = PlayerPrefs.GetInt("blackCats");
		greenCats = PlayerPrefs.GetInt("greenCats");
		meteors = PlayerPrefs.GetInt("meteors");

		switch (_catType)
		{
		case "BlackCat":
			return blackCats;
		case "GreenCat":
			return greenCats;
		case "RedCat":
			return redCats;
		case "WhiteCat":
			return whiteCats;
		case "YellowCat":
			return yellowCats;
		case "MeteorButton":
			return meteors;
		}
		// Any other type string gives 0.
		return 0;
	}

		/// <summary>
		/// _catType must be non-empty, since its first character is read; adding 3 to a stored 2
		/// for "BlackCat" writes 5 under "blackCats", while an unknown type such as "Foo" writes
		/// just the amount under "foos", because its current count reads as 0.
		/// </summary>
		public void AddCats(string _catType, int _numberOfCats)
		{
			// "RedCat" is stored as "redCats"; the meteor button's count as "meteors".
			string key = _catType == "MeteorButton" ? "meteors" : char.ToLower(_catType[0]) + _catType.Substring(1) + "s";
			PlayerPrefs.SetInt(key, ReturnNumberOfCats(_catType) + _numberOfCats);
			ChangeLabels();
		}
		
		public void ReceiveWorldNumber(int _worldNumber)
		{
			worldLevel = _worldNumber;
		}
		
		public int SendWorldNumber()
		{
			return  worldLevel;
		}
		
		public void SwitchSong(int _songNumber)
		{
			audSource.Stop();
			audSource.clip = music[_songNumber];
			audSource.Play();
			// Song 0 plays at volume 0.32 and every other index at 0.1; an index outside music
			// throws before the volume is set.
			if (_songNumber != 0){
				audSource.volume = 0.1f;
			}else{
				audSource.volume = 0.32f;
			}
		}

		public void BuyTheStuff(string _stuff)
		{
			// Store errors are logged and not rethrown, so a failed purchase returns normally to
			// the caller.
			try
			{
				StoreInventory.BuyItem(_stuff);
			}
			catch (Exception e) {
				Debug.Log ("SOOMLA/UNITY " + e.Message);
			}
		}
	public void GetPanel(GameObject _panel, GameObject _meteorButton)
	{
		// Until this is called, ChangeLabels refreshes nothing and only logs that both references
		// are null.
		meteorButton = _meteorButton;
		panelHandler = _panel;
	}

	}
}
