/*
 * When clicked, passes this button's contentID to BaraShop as the order number.
 */
namespace Soomla.Store.Example{
using UnityEngine;


	public class SelectShopItem : MonoBehaviour {
		

		public int contentID;
		public BaraShop parentCallBara;
		
		
		private void OnClick(){
			
			parentCallBara.ReceiveOrder(contentID);
		}
	}
}
