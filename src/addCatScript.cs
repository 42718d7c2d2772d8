using UnityEngine;
using Soomla.Store.Example;

/// <summary>
/// Cat button of the game's cat panel; the object's name is the cat type (RedCat, WhiteCat, ...). With
/// cats in store a tap adds one to the catapult's queue, otherwise it buys two.
/// </summary>
public class addCatScript : MonoBehaviour {

	public UILabel catsCount;

	LogoPrefab logoPrefab;

	void OnClick () {
		if (logoPrefab == null)
			logoPrefab = GameObject.Find("LogoManager(Clone)").GetComponent<LogoPrefab>();

		if (logoPrefab.ReturnNumberOfCats(gameObject.name) > 0) {
			CatapultDragScript catapult = FindObjectOfType<CatapultDragScript>();
			bool queueWasEmpty = catapult._catsList.Count == 0;
			GameObject cat = Instantiate(Resources.Load(gameObject.name), catapult.lastCatPosition(), Quaternion.identity) as GameObject;
			catapult.insertCat(cat);
			if (queueWasEmpty)
				catapult._nextCatScript = cat.GetComponent<CatScript>();

			// Spends one stored cat and refreshes every label.
			logoPrefab.AddCats(gameObject.name, -1);
		}
		else {
			string colour = gameObject.name.Substring(0, gameObject.name.Length - 3).ToLower();
			logoPrefab.BuyTheStuff("2_" + colour + "_cats");
		}
	}

	public void ModifyLabel () {
		if (logoPrefab == null)
			logoPrefab = GameObject.Find("LogoManager(Clone)").GetComponent<LogoPrefab>();
		int numberOfCats = logoPrefab.ReturnNumberOfCats(gameObject.name);

		if (numberOfCats > 0)
			catsCount.text = numberOfCats.ToString();
		else
			catsCount.text = "+";
	}
}
