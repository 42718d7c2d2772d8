/*
 * When clicked, hands BaraShop this button's parent transform, its content panel and its category
 * id.
 */
namespace Soomla.Store.Example {
using UnityEngine;

	public class ShopCategoryClick : MonoBehaviour {
		
		public BaraShop parentCallBara;
		public GameObject showContent;
		public string shopID;
		
		private void OnClick(){
			
			parentCallBara.ReceiveObject(gameObject.transform.parent, showContent, shopID);
		}
	}
}
