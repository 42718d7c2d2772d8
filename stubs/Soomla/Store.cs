// Stand-in for the Soomla store (billing; not rebuilt). BuyItem throws for an id the store's assets do not
// sell; a sold id goes to the market, which answers unpaid: the purchase is announced as cancelled and
// nothing is given.
using System;
using System.Linq;
using UnityEngine;

namespace Soomla.Store
{
    public interface IStoreAssets
    {
        // The item ids of the goods sold.
        string[] GetGoods();
    }

    public static class StoreEvents
    {
        public static Action<string> OnMarketPurchase;
        public static Action<string> OnMarketPurchaseCancelled;
    }

    public class VirtualItemNotFoundException : Exception
    {
        public VirtualItemNotFoundException(string itemId) : base("Couldn't find a virtual item with itemId: " + itemId) { }
    }

    public static class SoomlaStore
    {
        internal static IStoreAssets assets;

        // The market's answer to a purchase; it never pays here. Only the tests replace it.
        internal static Func<string, bool> marketPays = itemId => false;

        public static void Initialize(IStoreAssets storeAssets)
        {
            assets = storeAssets;
            Debug.Log("SOOMLA store initialized with " + storeAssets.GetGoods().Length + " goods");
        }
    }

    public static class StoreInventory
    {
        public static void BuyItem(string itemId)
        {
            if (SoomlaStore.assets == null || !SoomlaStore.assets.GetGoods().Contains(itemId))
                throw new VirtualItemNotFoundException(itemId);
            Debug.Log("SOOMLA market purchase of " + itemId);
            Action<string> answer = SoomlaStore.marketPays(itemId) ? StoreEvents.OnMarketPurchase : StoreEvents.OnMarketPurchaseCancelled;
            if (answer != null) answer(itemId);
        }
    }
}
