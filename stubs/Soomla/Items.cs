// Stand-in for the Soomla unity3d-store SDK: the store's items (entities, currencies, packs, goods, purchase types).

namespace Soomla
{
    public abstract class SoomlaEntity<T>
    {
        public string ID;
        public string Name;

        /// <summary>
        /// The description is ignored here. Soomla's entity also keeps it as Description.
        /// </summary>
        protected SoomlaEntity(string name, string description, string id)
        {
            Name = name;
            ID = id;
        }
    }
}

namespace Soomla.Store
{
    public abstract class VirtualItem : SoomlaEntity<VirtualItem>
    {
        private int _balance;

        protected VirtualItem(string name, string description, string itemId) : base(name, description, itemId) { }

        public string ItemId { get { return ID; } }

        /// <summary>
        /// This only stores the number, in a field nothing reads, and it ignores notify. Soomla
        /// writes the balance to its storage and raises a balance-changed event when notify is
        /// true.
        /// </summary>
        public int ResetBalance(int balance, bool notify)
        {
            _balance = balance;
            return _balance;
        }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
    }

    public abstract class PurchaseType { }

    public class MarketItem
    {
        public string ProductId;
        public double Price;
        public string MarketPriceAndCurrency;

        public MarketItem(string productId, double price)
        {
            ProductId = productId;
            Price = price;
        }
    }

    public class PurchaseWithMarket : PurchaseType
    {
        public MarketItem MarketItem;

        public PurchaseWithMarket(string productId, double price) : this(new MarketItem(productId, price)) { }

        public PurchaseWithMarket(MarketItem marketItem)
        {
            MarketItem = marketItem;
        }
    }

    public abstract class PurchasableVirtualItem : VirtualItem
    {
        public PurchaseType PurchaseType;

        protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId)
        {
            PurchaseType = purchaseType;
        }
    }

    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        public int CurrencyAmount;

        /// <summary>
        /// currencyItemId is dropped here. Soomla keeps it to know which currency a bought pack
        /// credits.
        /// </summary>
        public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId,
            PurchaseType purchaseType) : base(name, description, itemId, purchaseType)
        {
            CurrencyAmount = currencyAmount;
        }
    }

    public abstract class VirtualGood : PurchasableVirtualItem
    {
        protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    public class EquippableVG : LifetimeVG
    {
        public EquippableVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    public class UpgradeVG : LifetimeVG
    {
        public UpgradeVG(string goodItemId, string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    public interface IStoreAssets
    {
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
    }
}
