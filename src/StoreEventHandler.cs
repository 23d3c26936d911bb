/*
 * Handles in-app purchase events raised by the Soomla store and by AeTracker, granting coins or
 * unlocking content for the player. The constructor subscribes every handler and publishes the
 * instance through Current. Market purchases and reissues end in HandleProduct or HandleReissue.
 * Each of these checks a list of handled ids in PlayerData, applies the grant, records the id and
 * saves, so a repeated order or reissue id grants nothing. A separate path posts the purchase to a
 * verification server, checks the RSA signature on its reply and then calls HandleProduct. When
 * OnGoodBalanceChangedAction is set, it replaces the built-in unlocking of lifetime items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Assets.Scripts;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Component.Popup;
using Assets.Scripts.Data;
using UnityEngine;
using Soomla.Store;
using Soomla;
using SimpleJson;


/// <summary>
/// Keeps no purchase bookkeeping of its own: handled order and reissue ids live in PlayerData, and
/// coins and unlocks live in the game's data singletons.
/// </summary>
public class StoreEventHandler
{
    /// <summary>
    /// 内购校验服务器地址
    /// </summary>
    private const string VerificationUrl = "http://paycert.example";

    /// <summary>
    /// 工程RSA公钥
    /// </summary>
    private const string PublicKey =
        "MIGfMA0GCSqGSIb3DQEBAQUAA4GNADCBiQKBgQDCZcXJjY1NiFzndAJnLNhuh8ciaVf7jrhpt5NIAxRGgg3T09AzgKa5mcSGEx3hccd3EfVfkbLl7EozVVEqIoFwfXlGhOItPHlTUXg9djXWDGhjGj8ml9xUTDNYRQDfVb1bPe+tWoTNYRu9+xRAJ9JCLN0rQet6ZyYkkX2e2rdmTwIDAQAB";

    /// <summary>
    /// Set to the most recently constructed instance. Each constructed instance adds its own
    /// subscriptions alongside any earlier ones.
    /// </summary>
    public static StoreEventHandler Current;

    /// <summary>
    /// RestoreTransaction完成调用
    /// </summary>
    public static Action OnRestoreTransactionsFinishedAction; 
    /// <summary>
    /// Good balance发生变化时调用
    /// </summary>
    public Action<string> OnGoodBalanceChangedAction;

    #region 构造函数

    /// <summary>
    /// 初始化
    /// </summary>
    public StoreEventHandler()
    {
        // Assigned before any subscription, so Current is available to code that reacts to the
        // first event.
        Current = this;

        //如果使用自己的后台服务器进行验证，就去掉这句代码
        StoreEvents.OnMarketPurchase += OnMarketPurchase;
        // Most of the handlers below are empty; they are attached so that each store event has a
        // target here.
        StoreEvents.OnMarketRefund += OnMarketRefund;
        StoreEvents.OnItemPurchased += OnItemPurchased;
        StoreEvents.OnGoodEquipped += OnGoodEquipped;
        StoreEvents.OnGoodUnEquipped += OnGoodUnequipped;
        StoreEvents.OnGoodUpgrade += OnGoodUpgrade;
        StoreEvents.OnBillingSupported += OnBillingSupported;
        StoreEvents.OnBillingNotSupported += OnBillingNotSupported;
        StoreEvents.OnMarketPurchaseStarted += OnMarketPurchaseStarted;
        StoreEvents.OnItemPurchaseStarted += OnItemPurchaseStarted;
        StoreEvents.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
        StoreEvents.OnGoodBalanceChanged += OnGoodBalanceChanged;
        StoreEvents.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
        StoreEvents.OnRestoreTransactionsStarted += OnRestoreTransactionsStarted;
        StoreEvents.OnRestoreTransactionsFinished += OnRestoreTransactionsFinished;
        StoreEvents.OnSoomlaStoreInitialized += OnSoomlaStoreInitialized;
        StoreEvents.OnUnexpectedStoreError += OnUnexpectedStoreError;
        // Reissue events come from AeTracker rather than from the store, carrying their own
        // reissue id, product id and a count.
        AeTracker.OnPayReissue += OnPayReissue;

        StoreEvents.OnIabServiceStarted += OnIabServiceStarted;
        StoreEvents.OnIabServiceStopped += OnIabServiceStopped;
    }
    #endregion


    #region EventHandlers

    /// <summary>
    /// 在访问商店时发生了未知错误时触发
    /// </summary>
    /// <param name="errorCode"></param>
    public void OnUnexpectedStoreError(int errorCode) {
        // Only logs the code; no purchase state is touched or rolled back.
        SoomlaUtils.LogError("Store", "error with code: " + errorCode);
    }

    /// <summary>
    /// 激活时触发，不能作为校验依据。
    /// </summary>
    /// <param name="pvi"></param>
    /// <param name="payload"></param>
    /// <param name="extra"></param>
    public void OnMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra)
    {
        // Dictionary indexer, so a missing "orderId" entry throws KeyNotFoundException before
        // anything is granted.
        string orderId = extra["orderId"];
        // Optional entries fall back to an empty string instead of throwing.
        string purchaseInfo = extra.ContainsKey("originalJson") ? extra["originalJson"] : string.Empty;
        string signature = extra.ContainsKey("signature") ? extra["signature"] : string.Empty;

        //客户端校验
        HandleProduct(orderId, pvi);
    }

    /// <summary>
    /// 永久通行证事件，有可能有多条同样的消息，需要处理
    /// </summary>
    public void OnPayReissue(string reissueId, string productId, int amount)
    {
        // Currency packs are searched before goods, and the first product id match ends the
        // search. If nothing matches in either list, the reissue is ignored without a log.
        VirtualCurrencyPack[] packs = GameRoot.StoreData.GetCurrencyPacks();
        foreach (VirtualCurrencyPack pack in packs)
        {
            // Each pack's PurchaseType is cast directly, so an item bought any other way than
            // PurchaseWithMarket makes this cast throw.
            if (((PurchaseWithMarket)pack.PurchaseType).MarketItem.ProductId == productId)
            {
                for (int i = 0; i < amount; i++)
                {
                    // Every call shares one reissueId, and the first successful call adds it to
                    // HandledReissueList. Later iterations therefore stop at the duplicate check,
                    // so amount 3 grants the pack once.
                    HandleReissue(reissueId, pack);
                }
                return;
            }
        }

        VirtualGood[] goods = GameRoot.StoreData.GetGoods();
        foreach (VirtualGood virtualGood in goods)
        {
            if (((PurchaseWithMarket)virtualGood.PurchaseType).MarketItem.ProductId == productId)
            {
                for (int i = 0; i < amount; i++)
                {
                    HandleReissue(reissueId, virtualGood);
                }
                return;
            }
        }
    }


    /// <summary>
    /// Skips the network call when the order is already handled, then posts the serialized
    /// VerificationInfo and hands the reply to CheckVerifyResult from the download callback.
    /// </summary>
    void Verify(string purchaseInfo, string signature, string orderId, PurchasableVirtualItem pvi)
    {
        //如果OrderId已被处理，则直接跳过验证
        if (PlayerData.Instance.HandledOrderList.Contains(orderId))
        {
            Debugger.Debug("#### IAB verify failed by duplicated order");
            return;
        }

        VerificationInfo info = new VerificationInfo()
        {
            PurchaseInfo = purchaseInfo,
            Signature = signature,
            AppId = "YOUR_APP_ID",
            Provider = "Google"
        };

        // The JSON property names come from VerificationInfo's public properties, so renaming them
        // changes what the server receives.
        string infoJson = SimpleJson.SimpleJson.SerializeObject(info);
        Debugger.Debug("#### IAB verification info=>" + infoJson);

        // Errors inside CheckVerifyResult, such as malformed JSON, missing keys or bad base64, are
        // caught and logged rather than escaping the callback.
        Http.DownloadStringAsync(VerificationUrl,
            delegate(Exception error, string content)
            {
                if (error == null)
                {
                    Debugger.Debug("#### IAB verify result=>" + content);
                    try
                    {
                        CheckVerifyResult(orderId, pvi, content);
                    }
                    catch (Exception ex)
                    {
                        Debugger.Debug("#### IAB verify failed by " + ex.Message);
                    }
                }
                else
                {
                    Debugger.Debug("#### IAB verify failed by " + error.Message);
                }
            }, Encoding.UTF8.GetBytes(infoJson));
    }

    /// <summary>
    /// The reply holds "Result", itself a JSON string, and "Signature" over that string. The inner
    /// object grants on Result "true" (any case) or on Error "-10001"; other errors are logged.
    /// HandleProduct's own duplicate check still applies afterwards.
    /// </summary>
    void CheckVerifyResult(string orderId, PurchasableVirtualItem pvi, string content)
    {
        JsonObject jsonObject = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(content);
        string verifyResult = jsonObject["Result"].ToString();
        string signature = jsonObject["Signature"].ToString();
        // The signature is checked against the raw Result text before it is parsed, since any
        // re-serialization could change the bytes that were signed.
        if (VerifySignature(verifyResult, signature))
        {
            JsonObject resultObj = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(verifyResult);
            if (string.Equals(resultObj["Result"].ToString(), "true", StringComparison.OrdinalIgnoreCase))
            {
                HandleProduct(orderId, pvi);
            }
            else if (resultObj["Error"] != null)
            {
                if (string.Equals(resultObj["Error"].ToString(), "-10001", StringComparison.OrdinalIgnoreCase))
                {
                    // Treated as an already-processed order on the server, so the grant is left to
                    // the local duplicate check in HandleProduct.
                    HandleProduct(orderId, pvi); //内购服务返回订单已处理错误，移交客户处理
                }
                else
                {
                    Debugger.Debug("#### IAB verify failed by " + resultObj["Error"]);
                }
            }
            else
            {
                Debugger.Debug("#### IAB verify failed by unknown error.");
            }
        }
        else
        {
            Debugger.Debug("#### IAB verify failed by invalid signature.");
        }
    }

    /// <summary>
    /// Hashes the UTF-8 bytes of data with SHA1 and checks the base64 signature against that hash
    /// with the certificate's RSA key using PKCS#1 v1.5.
    /// </summary>
    bool VerifySignature(string data, string signature)
    {
        byte[] publicKey = Convert.FromBase64String(PublicKey);
        X509Certificate2 cert = new X509Certificate2(publicKey);

        using (var sha1 = SHA1.Create())
        {
            byte[] hashedBytes = sha1.ComputeHash(Encoding.UTF8.GetBytes(data));

            // The direct cast throws if the certificate's key is not an RSACryptoServiceProvider;
            // the using block disposes the key after the check.
            using (RSACryptoServiceProvider rsaCryptoServiceProvider = (RSACryptoServiceProvider)cert.PublicKey.Key)
            {
                RSAPKCS1SignatureDeformatter f = new RSAPKCS1SignatureDeformatter (rsaCryptoServiceProvider);
                // Must name the same algorithm used to compute hashedBytes above, or every check
                // fails.
                f.SetHashAlgorithm("SHA1");
                return f.VerifySignature(hashedBytes, Convert.FromBase64String(signature));
            }
        }
    }
    /// <summary>
    /// Grants a currency pack or a lifetime good once per order id. An item of any other type
    /// records nothing, but the rating prompt check at the end still runs.
    /// </summary>
    void HandleProduct(string orderId, PurchasableVirtualItem pvi)
    {
        //防止重复订单重复发货
        if (PlayerData.Instance.HandledOrderList.Contains(orderId))
        {
            Debugger.Debug("#### IAB verify failed by duplicated order");
            return;
        }

        VirtualCurrencyPack pack = pvi as VirtualCurrencyPack;
        PurchaseWithMarket purchaseMarket = pvi.PurchaseType as PurchaseWithMarket;
        if (pack != null)
        {
            // Coins are increased and the order id recorded before DataSave, so both changes are
            // persisted together.
            PlayerData.Instance.Coins += pack.CurrencyAmount;
            PlayerData.Instance.HandledOrderList.Add(orderId);
            GameRoot.Instance.DataSave("PlayerData");
            // Reports the pack amount and the resulting coin balance; the product id comes from
            // the market purchase type.
            AeTracker.PayCurrency("OfficialStore", orderId,
                purchaseMarket.MarketItem.ProductId, StoreData.COIN_CURRENCY.Name, pack.CurrencyAmount, PlayerData.Instance.Coins);
            // Refreshes the store popup so the new coin balance shows.
            StorePop.Instance.OnCurrencyBalanceChanged();
        }
        else
        {
            LifetimeVG lifetime = pvi as LifetimeVG;
            if (lifetime != null)
            {
                Debugger.Debug("#### Handle product item id is " + lifetime.ItemId);

                if (OnGoodBalanceChangedAction != null)
                {
                    OnGoodBalanceChangedAction(lifetime.ItemId);
                    Debugger.Debug("#### Handle product by OnGoodBalanceChangedAction");
                }
                else
                {
                    switch (lifetime.ItemId)
                    {
                        case "lion":
                            // Finds the lion role by name, ignoring case. If no entry matches,
                            // nothing unlocks, but the order is still recorded below.
                            UnlockedState lionRoleUnlockedState = RoleBatteryData.Instance.RoleUnlocked.FirstOrDefault(p => string.Equals(p.Name, RoleType.Lion.ToString(), StringComparison.OrdinalIgnoreCase));
                            if (lionRoleUnlockedState != null)
                            {
                                lionRoleUnlockedState.IsUnlocked = true;
                                Debugger.Debug("#### lionRole unlocked by purchase");
                            }
                            break;
                        default:
                            // The scan starts at index 1, so the first scene entry is never
                            // unlocked here. Every later scene whose checkout id matches is
                            // unlocked, so one item can unlock several scenes.
                            for (int i = 1; i < ClassicGameData.Instance.SceneDataList.Count; i++)
                            {
                                SceneData sceneData = ClassicGameData.Instance.SceneDataList[i];
                                // The checkout id is looked up by the scene's serial and compared
                                // without regard to case; null scene entries are skipped.
                                if (sceneData == null || !string.Equals(ClassicGameConfig.IAPCheckOutID[sceneData.SceneSerial], lifetime.ItemId, StringComparison.OrdinalIgnoreCase))
                                {
                                    continue;
                                }
                                sceneData.IsLocked = false;
                                sceneData.IsPayUnlock = true;
                                Debugger.Debug(string.Format("#### {0} unlocked by purchase", sceneData.SceneName));
                            }
                            break;
                    }
                }

                // Recorded on both the delegate path and the built-in path, so the same order
                // never grants twice.
                PlayerData.Instance.HandledOrderList.Add(orderId);
                // One save key covers role, scene and player data, since any of them may have
                // changed.
                GameRoot.Instance.DataSave("RoleBatteryData_ClassicGameData_PlayerData");
                AeTracker.PayItem("OfficialStore", orderId,
                    purchaseMarket.MarketItem.ProductId, lifetime.Name, 1, 1);
            }
        }

        //check showRate
        if (CommonSetting.Instance.ShowRateAfterPurchase && !CommonSetting.Instance.IsRateScreenSkip && !CommonSetting.Instance.IsRated)
        {
            //check time
            if (DateTime.Now.Subtract(CommonSetting.Instance.LastRateScreenShowTime).TotalDays >= 3)
            {
                // Shown only when rating after purchase is enabled, not skipped, not yet rated,
                // and at least 3 days have passed since the last showing. For example, a last
                // showing 2.5 days ago shows nothing.
                RatePop.Instance.Show(true);
            }
        }
    }
    /// <summary>
    /// Follows the same grant steps as HandleProduct but keys duplicates on reissueId in
    /// HandledReissueList. It makes no tracker call and does not check the rating prompt.
    /// </summary>
    void HandleReissue(string reissueId, PurchasableVirtualItem pvi)
    {
        //防止重复发货
        if (PlayerData.Instance.HandledReissueList.Contains(reissueId))
        {
            Debugger.Debug("#### Handle reissue failed by duplicated id");
            return;
        }

        VirtualCurrencyPack pack = pvi as VirtualCurrencyPack;
        PurchaseWithMarket purchaseMarket = pvi.PurchaseType as PurchaseWithMarket;
        if (pack != null)
        {
            PlayerData.Instance.Coins += pack.CurrencyAmount;
            // The reissue id is added before saving, so the save also keeps later calls with the
            // same id from granting again.
            PlayerData.Instance.HandledReissueList.Add(reissueId);
            GameRoot.Instance.DataSave("PlayerData");
            StorePop.Instance.OnCurrencyBalanceChanged();
        }
        else
        {
            LifetimeVG lifetime = pvi as LifetimeVG;
            if (lifetime != null)
            {
                Debugger.Debug("#### Reissue item id is " + lifetime.ItemId);

                if (OnGoodBalanceChangedAction != null)
                {
                    Debugger.Debug("#### Handle reissue item by OnGoodBalanceChangedAction");
                    OnGoodBalanceChangedAction(lifetime.ItemId);
                }
                else
                {
                    switch (lifetime.ItemId)
                    {
                        case "lion":
                            UnlockedState lionRoleUnlockedState = RoleBatteryData.Instance.RoleUnlocked.FirstOrDefault(p => string.Equals(p.Name, RoleType.Lion.ToString(), StringComparison.OrdinalIgnoreCase));
                            if (lionRoleUnlockedState != null)
                            {
                                lionRoleUnlockedState.IsUnlocked = true;
                                Debugger.Debug("#### lionRole unlocked by reissue");
                            }
                            break;
                        default:
                            for (int i = 1; i < ClassicGameData.Instance.SceneDataList.Count; i++)
                            {
                                SceneData sceneData = ClassicGameData.Instance.SceneDataList[i];
                                // Unlike HandleProduct, this comparison is ordinal and
                                // case-sensitive, so checkout ids must match exactly.
                                if (sceneData == null || ClassicGameConfig.IAPCheckOutID[sceneData.SceneSerial] != lifetime.ItemId)
                                {
                                    continue;
                                }
                                sceneData.IsLocked = false;
                                sceneData.IsPayUnlock = true;
                                Debugger.Debug(string.Format("#### {0} unlocked by reissue", sceneData.SceneName));
                            }
                            break;
                    }
                }

                // Recorded after either unlock path, matching HandleProduct's handling of order
                // ids.
                PlayerData.Instance.HandledReissueList.Add(reissueId);
                GameRoot.Instance.DataSave("RoleBatteryData_ClassicGameData_PlayerData");
            }
        }
    }

    /// <summary>
    /// Refunds make no change here to coins, unlocks or the handled order list.
    /// </summary>
    public void OnMarketRefund(PurchasableVirtualItem pvi)
    {

    }

    public void OnItemPurchased(PurchasableVirtualItem pvi, string payload)
    {

    }

    public void OnGoodEquipped(EquippableVG good)
    {

    }

    public void OnGoodUnequipped(EquippableVG good)
    {

    }

    public void OnGoodUpgrade(VirtualGood good, UpgradeVG currentUpgrade)
    {

    }

    public void OnBillingSupported()
    {

    }

    public void OnBillingNotSupported()
    {

    }

    public void OnMarketPurchaseStarted(PurchasableVirtualItem pvi)
    {

    }

    public void OnItemPurchaseStarted(PurchasableVirtualItem pvi)
    {

    }

    public void OnMarketPurchaseCancelled(PurchasableVirtualItem pvi)
    {

    }

    public void OnCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded)
    {

    }

    public void OnGoodBalanceChanged(VirtualGood good, int balance, int amountAdded)
    {

    }

    public void OnRestoreTransactionsStarted()
    {

    }

    public void OnRestoreTransactionsFinished(bool success)
    {
        // A failed restore calls nothing, so listeners hear only about successes.
        if (success && OnRestoreTransactionsFinishedAction != null)
        {
            OnRestoreTransactionsFinishedAction();
        }
    }

    /// <summary>
    /// Soomla store initialized
    /// </summary>
    public void OnSoomlaStoreInitialized()
    {
        // PlayerData.Coins is treated as the source of truth, and Soomla's stored coin balance is
        // overwritten with it once the store is ready.
        VirtualItem item = StoreInfo.GetItemByItemId("currency_coin");
        item.ResetBalance(PlayerData.Instance.Coins, false); //fix the bad data
    }


    public void OnIabServiceStarted()
    {

    }

    public void OnIabServiceStopped()
    {

    }


    #endregion

}

/// <summary>
/// 用来校验的数据类型
/// </summary>
public class VerificationInfo
{
    /// <summary>
    /// Order id of ios, token of android
    /// </summary>
    public string PurchaseInfo { get; set; }
    /// <summary>
    /// Signature of ios, signature of android
    /// </summary>
    public string Signature { get; set; }
    /// <summary>
    /// Verify sets this to a fixed string, and the server receives it under the property's own
    /// name.
    /// </summary>
    public string AppId { get; set; }
    /// <summary>
    /// Verify sets this to "Google".
    /// </summary>
    public string Provider { get; set; }
}
