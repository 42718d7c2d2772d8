namespace Soomla.Store.Example {
using UnityEngine;

	/// <summary>
	/// Listens to the store: a paid purchase credits its goods ("N_colour_cats", "N_meteor" or "noads").
	/// </summary>
	public class ExampleEventHandler {

		public ExampleEventHandler () {
			StoreEvents.OnMarketPurchase += onMarketPurchase;
			StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
		}

		public void onMarketPurchase (string itemId) {
			if (itemId == "noads") {
				PlayerPrefs.SetInt("noAds", 1);
				return;
			}
			// "2_white_cats" credits 2 WhiteCat; "80_meteor" credits 80 meteors.
			string[] parts = itemId.Split('_');
			string type = "MeteorButton";
			if (parts[1] != "meteor")
				type = parts[1].Substring(0, 1).ToUpper() + parts[1].Substring(1) + "Cat";
			LogoPrefab logo = GameObject.Find("LogoManager(Clone)").GetComponent<LogoPrefab>();
			logo.AddCats(type, int.Parse(parts[0]));
		}

		public void onMarketPurchaseCancelled (string itemId) {
			Debug.Log("SOOMLA/UNITY purchase cancelled: " + itemId);
		}
	}
}
