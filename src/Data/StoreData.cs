/*
 * The Soomla catalogue: one coin currency, three coin packs that add coins to it, and five
 * lifetime goods, the four scene worlds and the Lion role. Every item is bought through the market
 * under a product ID. The getters return new arrays of the same static instances on each call.
 */
using Soomla.Store;

namespace Assets.Scripts.Data
{
    /// <summary>
    /// The store catalogue handed to SoomlaStore.Initialize: the coin currency, the coin packs and
    /// the goods (paid worlds and the Lion role), all bought through the market.
    /// </summary>
    public class StoreData : IStoreAssets
    {
        /// <summary>
        /// Each pack names this ID as the currency it adds to.
        /// </summary>
        public const string COIN_CURRENCY_ITEM_ID = "currency_coin";

        public static readonly VirtualCurrency COIN_CURRENCY = new VirtualCurrency("Coins", "", COIN_CURRENCY_ITEM_ID);

        /// <summary>
        /// Adds 1000 coins for 0.99 under product "coins_1000", the same string as the pack's item
        /// ID; the other two packs follow the same pattern.
        /// </summary>
        public static readonly VirtualCurrencyPack COINS_1000_PACK = new VirtualCurrencyPack("1000 Coins", "", "coins_1000", 1000,
            COIN_CURRENCY_ITEM_ID, new PurchaseWithMarket("coins_1000", 0.99));

        public static readonly VirtualCurrencyPack COINS_6000_PACK = new VirtualCurrencyPack("6000 Coins", "", "coins_6000", 6000,
            COIN_CURRENCY_ITEM_ID, new PurchaseWithMarket("coins_6000", 4.99));

        public static readonly VirtualCurrencyPack COINS_15000_PACK = new VirtualCurrencyPack("15000 Coins", "", "coins_15000", 15000,
            COIN_CURRENCY_ITEM_ID, new PurchaseWithMarket("coins_15000", 9.99));

        /// <summary>
        /// LifetimeVG goods are bought once and kept, unlike the consumable coin packs.
        /// </summary>
        public static readonly VirtualGood ROUNDY_SCENE = new LifetimeVG("Roundy World", "", "roundy_scene",
            new PurchaseWithMarket("roundy_scene", 1.99));

        public static readonly VirtualGood ICECREAM_SCENE = new LifetimeVG("Icecream World", "", "icecream_scene",
            new PurchaseWithMarket("icecream_scene", 1.99));

        public static readonly VirtualGood GREENTEA_SCENE = new LifetimeVG("Greentea World", "", "greentea_scene",
            new PurchaseWithMarket("greentea_scene", 1.99));

        public static readonly VirtualGood POPCORN_SCENE = new LifetimeVG("Popcorn World", "", "popcorn_scene",
            new PurchaseWithMarket("popcorn_scene", 1.99));

        /// <summary>
        /// The role's IAP string from RoleBatteryConfig is both the item ID and the market product
        /// ID.
        /// </summary>
        public static readonly VirtualGood LION_ROLE = new LifetimeVG("Lion", "", RoleBatteryConfig.RoleIAP[RoleType.Lion],
            new PurchaseWithMarket(RoleBatteryConfig.RoleIAP[RoleType.Lion], 9.99));

        public VirtualCurrency[] GetCurrencies()
        {
            return new[] { COIN_CURRENCY };
        }

        public VirtualGood[] GetGoods()
        {
            return new[] { ROUNDY_SCENE, ICECREAM_SCENE, GREENTEA_SCENE, POPCORN_SCENE, LION_ROLE };
        }

        public VirtualCurrencyPack[] GetCurrencyPacks()
        {
            return new[] { COINS_1000_PACK, COINS_6000_PACK, COINS_15000_PACK };
        }
    }
}
