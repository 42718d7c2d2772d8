/*
 * Meteor power-up button. Its count comes from LogoPrefab.ReturnNumberOfCats, keyed by this
 * object's name. A click with stock toggles selection and notifies GameSceneUI, and a click with
 * none starts a purchase. Reset consumes one and refreshes the label.
 */
using UnityEngine;
using Soomla.Store.Example;

public class MeteorButton : MonoBehaviour {

	public GameSceneUI transmitingObject;
	bool isSelected;

	public int numberOfPowerups;
	public UILabel powerupsCount;

	public GameObject firstSprite;
	public GameObject secondSprite;

	LogoPrefab logoPrefab;

	void Start () {
		logoPrefab = GameObject.Find("LogoManager(Clone)").GetComponent<LogoPrefab>();
		numberOfPowerups = logoPrefab.ReturnNumberOfCats(gameObject.name);

		ModifyLabel();
	}

	void OnClick(){
		if(numberOfPowerups > 0){
			// ReadyMeteor is called on both selecting and deselecting clicks.
			transmitingObject.ReadyMeteor();
			isSelected = !isSelected;
			if(isSelected){
				firstSprite.SetActive(true);
				secondSprite.SetActive(false);
			}
			else{
				secondSprite.SetActive(true);
				firstSprite.SetActive(false);
			}
		}
		else
			logoPrefab.BuyTheStuff("80_meteor");
	}

	public void Reset(){
		--numberOfPowerups;
		isSelected = false;

		secondSprite.SetActive(true);
		firstSprite.SetActive(false);

		PlayerPrefs.SetInt("meteors", PlayerPrefs.GetInt("meteors") - 1);
		
		// ModifyLabel then re-reads the count from LogoPrefab, replacing the local decrement
		// above.
		ModifyLabel();
	}

	public void ModifyLabel(){
		if(logoPrefab == null)
			logoPrefab = GameObject.Find("LogoManager(Clone)").GetComponent<LogoPrefab>();
		numberOfPowerups = logoPrefab.ReturnNumberOfCats(gameObject.name);

		if(numberOfPowerups > 0)
			powerupsCount.text = numberOfPowerups.ToString();
		else
			powerupsCount.text = "+";
	}
}
