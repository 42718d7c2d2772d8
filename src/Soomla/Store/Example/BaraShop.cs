/*
 * Tracks which shop category panel is visible and turns a chosen order number into a purchase item
 * id. ShopCategoryClick calls ReceiveObject to switch panels and record the category id.
 * SelectShopItem then calls ReceiveOrder, which uses the category id that ReceiveObject stored
 * last, or white_cats if no category has been picked yet.
 */
namespace Soomla.Store.Example {
using UnityEngine;


	
	public class BaraShop : MonoBehaviour {
		
		public GameObject previousSelectedCategory;
		public GameObject currentlySelectedCategory; 
		public GameObject selectBar; 
		
		private static ExampleEventHandler handler;
		
		private LogoPrefab buyer;
		
		private string currentContent = "white_cats";
		private int orderContent = -1;
		
		
		void Start () {
		
			buyer = GameObject.Find("LogoManager(Clone)").GetComponent<LogoPrefab>();
		
		}
		
		public void ReceiveObject (Transform shopParent, GameObject _shopContent, string _contentID) {
		
			// On the first selection both fields hold the same panel, so hiding and then showing
			// below leaves it visible.
			if (previousSelectedCategory == null) {
				previousSelectedCategory = _shopContent;
				currentlySelectedCategory = previousSelectedCategory;
			}
			else {
				previousSelectedCategory = currentlySelectedCategory;
			    currentlySelectedCategory = _shopContent;
			}

			previousSelectedCategory.SetActive(false);
			currentlySelectedCategory.SetActive(true);
			selectBar.SetActive(true);
			currentContent = _contentID;
			
			// The noAds panel stays visible only while the stored noAds value is 0 or unset.
			if(_contentID == "noAds") {
				if(PlayerPrefs.GetInt("noAds") == 0)
				{
					_shopContent.SetActive(true);
				}
				else
				{
					_shopContent.SetActive(false);
				}
			}
			else {
			_shopContent.SetActive(true);
			}
			
			selectBar.transform.position = shopParent.position;
		}
		
		public void ReceiveOrder (int _orderID) {
			
			orderContent = _orderID;
			
			if(orderContent != 0) {
				// For example, order 2 in the white_cats category gives 2_white_cats, while order
				// 0 always buys noads.
				string itemId = _orderID+"_"+currentContent;
				
				Debug.Log("The order is "+ itemId);
				
				buyer.BuyTheStuff(itemId);
				}
			else {
				
				buyer.BuyTheStuff("noads");
			}
		}
		
		public void BuyWithOrder () {
		}
	}
}
