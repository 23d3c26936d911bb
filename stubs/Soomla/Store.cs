// Stand-in for the Soomla unity3d-store SDK: the store, its catalogue, its events and the billing service.
// There is no market here: a market purchase is answered unpaid (cancelled) unless a test sets SoomlaStore.TestPays.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla
{
    public static class SoomlaUtils
    {
        public static void LogError(string tag, string message)
        {
            Console.Error.WriteLine("SOOMLA " + tag + " " + message);
        }
    }
}

namespace Soomla.Store
{
    public static class StoreEvents
    {
        public static Action OnBillingNotSupported = delegate { };
        public static Action OnBillingSupported = delegate { };
        public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged = delegate { };
        public static Action<VirtualGood, int, int> OnGoodBalanceChanged = delegate { };
        public static Action<EquippableVG> OnGoodEquipped = delegate { };
        public static Action<EquippableVG> OnGoodUnEquipped = delegate { };
        public static Action<VirtualGood, UpgradeVG> OnGoodUpgrade = delegate { };
        public static Action OnIabServiceStarted = delegate { };
        public static Action OnIabServiceStopped = delegate { };
        public static Action<PurchasableVirtualItem> OnItemPurchaseStarted = delegate { };
        public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
        public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
        public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
        public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted = delegate { };
        public static Action<PurchasableVirtualItem> OnMarketRefund = delegate { };
        public static Action<bool> OnRestoreTransactionsFinished = delegate { };
        public static Action OnRestoreTransactionsStarted = delegate { };
        public static Action OnSoomlaStoreInitialized = delegate { };
        public static Action<int> OnUnexpectedStoreError = delegate { };
    }

    public static class StoreInfo
    {
        public static List<VirtualCurrencyPack> CurrencyPacks = new List<VirtualCurrencyPack>();
        private static readonly Dictionary<string, VirtualItem> Items = new Dictionary<string, VirtualItem>();

        public static VirtualItem GetItemByItemId(string itemId)
        {
            VirtualItem item;
            if (!Items.TryGetValue(itemId, out item))
                throw new Exception("Virtual item was not found when searching with itemId=" + itemId);
            return item;
        }

        internal static void SetAssets(IStoreAssets assets)
        {
            CurrencyPacks = new List<VirtualCurrencyPack>(assets.GetCurrencyPacks());
            Items.Clear();
            foreach (VirtualItem i in assets.GetCurrencies()) Items[i.ItemId] = i;
            foreach (VirtualItem i in CurrencyPacks) Items[i.ItemId] = i;
            foreach (VirtualItem i in assets.GetGoods()) Items[i.ItemId] = i;
        }
    }

    public static class SoomlaStore
    {
        /// <summary>Our addition for tests: when true, the billing stand-in pays market purchases. Nothing in the game sets it.</summary>
        public static bool TestPays;
        /// <summary>Our addition: the order id of the last paid purchase (null before any).</summary>
        public static string LastOrderId;

        public static bool Initialize(IStoreAssets storeAssets)
        {
            StoreInfo.SetAssets(storeAssets);
            StoreEvents.OnSoomlaStoreInitialized();
            return true;
        }

        public static void StartIabServiceInBg()
        {
            EngineHost.Note("billing service started");
            StoreEvents.OnIabServiceStarted();
        }

        public static void StopIabServiceInBg()
        {
            EngineHost.Note("billing service stopped");
            StoreEvents.OnIabServiceStopped();
        }

        public static void RestoreTransactions()
        {
            // This reports a successful restore at once and restores nothing. The real call asks
            // the market and reports back when the market answers.
            EngineHost.Note("billing restore transactions (nothing to restore)");
            StoreEvents.OnRestoreTransactionsStarted();
            StoreEvents.OnRestoreTransactionsFinished(true);
        }

        internal static void BuyWithMarket(PurchasableVirtualItem item, PurchaseWithMarket pwm)
        {
            StoreEvents.OnMarketPurchaseStarted(item);
            // With TestPays false, every purchase is cancelled right after it starts. The real
            // store opens the market's purchase flow instead.
            if (!TestPays)
            {
                EngineHost.Note("billing buy " + item.ItemId + " " + pwm.MarketItem.ProductId + " unpaid");
                StoreEvents.OnMarketPurchaseCancelled(item);
                return;
            }
            LastOrderId = "order-" + Guid.NewGuid().ToString("N");
            EngineHost.Note("billing buy " + item.ItemId + " " + pwm.MarketItem.ProductId + " paid " + LastOrderId);
            // No balance is credited here. Soomla gives the bought item to the player as part of a
            // completed market purchase.
            StoreEvents.OnMarketPurchase(item, "", new Dictionary<string, string> { { "orderId", LastOrderId } });
            StoreEvents.OnItemPurchased(item, "");
        }
    }

    public static class StoreInventory
    {
        public static void BuyItem(string itemId)
        {
            PurchasableVirtualItem item = (PurchasableVirtualItem)StoreInfo.GetItemByItemId(itemId);
            PurchaseWithMarket pwm = item.PurchaseType as PurchaseWithMarket;
            // Soomla also sells items paid with virtual items, but this stub throws for them.
            if (pwm == null)
                throw new NotSupportedException("only market purchases are sold in this stand-in: " + itemId);
            SoomlaStore.BuyWithMarket(item, pwm);
        }
    }
}
