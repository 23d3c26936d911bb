/*
 * Builds one row of a role shop list: a role image, a description, a price and either an unlock or
 * a select button. The public fields (IsMoney, CurPrice, IAP, IsUnlocked, the sprites) must be set
 * before Initialize, because it builds the price display and the initial layout from them.
 * Unlocking is paid in coins directly, or through a store purchase whose completion arrives in
 * RoleUnlock. Both paths mark the entry in RoleBatteryData.RoleUnlocked, save, relayout through
 * UnlockRefresh and then select the role. SelectRefresh lets the owner update the selected or
 * unselected button icon after any selection change.
 */
using System.Linq;

using Assets.Scripts.Data;
using Assets.Scripts.Util;
using Assets.Scripts.Component.Popup;
using Assets.Scripts.Component.Page;

using UnityEngine;
using System;
using Soomla.Store;
using Soomla;

namespace Assets.Scripts.Component.Element
{
public class RoleEle : MonoBehaviour {
    public RoleType CurRoleType;//此Item代表的类型

	public bool IsUnlocked;
	
	public bool IsMoney;
	
	public float CurPrice;
	
	/// <summary>
	/// Store item id used for purchases and to match purchase callbacks in RoleUnlock.
	/// </summary>
	public string IAP;
	public string IAPIOS;
	public string IAPMS;
	
	public Sprite coinSprite;
	public Sprite unlockBtnSprite;
	
	public Sprite SelectSprite;
	public Sprite UnSelectSprite;

    UI2DSprite containerSprite;

    UI2DSprite roleSprite;//角色的Sprite
    UILabel roleLabel;//角色的文本

    GameObject priceGo;
    UILabel priceLabel;

    ButtonEle btnSelectEle;
	ButtonEle btnUnlockEle;

    public Action SelectAction;
    public Action UnlockAction;
    // Use this for initialization
    void Start () {
		
	}
	
	public void Initialize(Sprite sprite ,string text){
		//GameObject
		containerSprite = Extension.AddUISprite(gameObject, "ItemContainer",null, 1, Vector2.zero);
		containerSprite.GetComponent<UIWidget> ().width = 480;
		containerSprite.GetComponent<UIWidget> ().height = 180;
        containerSprite.gameObject.AddComponent<UIDragScrollView>().AddCollider();
        
        roleSprite = Extension.AddUISprite(containerSprite.gameObject, "roleSprite", sprite, 0, new Vector2(-148, 0));

        roleLabel = Extension.AddTTLabel(containerSprite.gameObject, "roleLabel", Res.Arial, 16, new Vector2(-60, 0),100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
		roleLabel.spacingX = 1;
		roleLabel.spacingY = 4;
		roleLabel.fontStyle = FontStyle.Bold;
		roleLabel.pivot = UIWidget.Pivot.Left;
		roleLabel.color = Color.white;
		roleLabel.effectStyle = UILabel.Effect.Outline8;
		roleLabel.effectColor = new Color (0.2706f, 0.6431f, 0.8431f);
		// A '|' in the description text becomes a line break.
		roleLabel.text = text.Replace ("|", "\n");

		priceGo = Extension.AddGo (containerSprite.gameObject, "priceGo", string.Empty);
		if (IsMoney == false) {
            Extension.AddUISprite(priceGo, "priceCoinSprite", coinSprite, 0, new Vector2(-52, 0));

            priceLabel = Extension.AddTTLabel(priceGo, "priceLabel", Res.Arial, 20, new Vector2(0, 0), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			priceLabel.spacingX = 2;
			priceLabel.spacingY = 4;
			priceLabel.fontStyle = FontStyle.Bold;
			priceLabel.pivot = UIWidget.Pivot.Left;
			priceLabel.color = new Color (1, 0.9f, 0);
			priceLabel.effectStyle = UILabel.Effect.Outline8;
			priceLabel.effectColor = new Color (0, 0, 0, 0.29f);
			// Coin prices show with no decimals, so 1200 shows as "1200".
			priceLabel.text = CurPrice.ToString("f0");
			priceLabel.transform.localPosition = new Vector3 (-33, -5);
		} else {
            priceLabel = Extension.AddTTLabel(priceGo, "priceLabel",  Res.Arial, 20, new Vector2(-60, 0), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			priceLabel.spacingX = 2;
			priceLabel.spacingY = 4;
			priceLabel.fontStyle = FontStyle.Bold;
			priceLabel.pivot = UIWidget.Pivot.Left;
			priceLabel.color = new Color (1, 0.9f, 0);
			priceLabel.effectStyle = UILabel.Effect.Outline8;
			priceLabel.effectColor = new Color (0, 0, 0, 0.29f);
			// Money prices show two decimals with a symbol chosen by language, so 1.99 shows as
			// "$1.99", or as "￥1.99" for Simplified Chinese.
			priceLabel.text = (Res.Language == SystemLanguage.ChineseSimplified ? "￥" : "$") + CurPrice.ToString("f2");
            priceLabel.transform.localPosition = new Vector3(-60, 0);
        }

        btnSelectEle = Extension.AddGo(containerSprite.gameObject, "btnSelectEle",string.Empty).AddComponent<ButtonEle>();
        // The select and unlock buttons sit at the same spot, and UnlockRefresh keeps only one of
        // them active at a time.
        btnSelectEle.Initialize(2, new Vector2(191, 0), Res.SpriteGet("settingscreen", "btn_chose"), null, null, true);
        btnSelectEle._backSprite.GetComponent<BoxCollider2D>().size = new Vector2(80, 80);
        btnSelectEle.OnPress += OnBtnSelectPress;
        btnSelectEle.OnDragOut += OnBtnSelectDragOut;
        btnSelectEle.OnRelease += OnBtnSelectRelease;

        btnUnlockEle = Extension.AddGo(containerSprite.gameObject, "btnUnlockEle", string.Empty).AddComponent<ButtonEle>();
        btnUnlockEle.Initialize(2, new Vector2(191, 0), Res.SpriteGet("BatteryAndRole","unlock_btn"), null, null, true);
        btnUnlockEle.OnPress += OnBtnUnlockPress;
        btnUnlockEle.OnDragOut += OnBtnUnlockDragOut;
        btnUnlockEle.OnRelease += OnBtnUnlockRelease;

        UILabel unlock = Extension.AddTTLabel(btnUnlockEle.gameObject, "priceLabel", Res.Arial, 18, new Vector2(0, 0), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
        unlock.fontStyle = FontStyle.Bold;
        unlock.pivot = UIWidget.Pivot.Center;
        unlock.color = new Color(1, 1, 1);
        unlock.text = Res.WordsGet("words_1", "UNLOCK", true);

		UnlockRefresh ();
	}

    void OnBtnSelectPress(GameObject go)
    {
        go.transform.localScale = new Vector3(1, 1, 1);
        // Selection happens on press rather than on release.
        Select();
    }

    void OnBtnSelectDragOut(GameObject go)
    {
        go.transform.localScale = new Vector3(1, 1, 1);
    }

    void OnBtnSelectRelease(GameObject go)
    {
        go.transform.localScale = new Vector3(1, 1, 1);
    }

    void Select()
    {
        // Pressing the role that is already selected does nothing. Otherwise the role is selected
        // only if its unlock record exists and is unlocked, and SelectAction must then be assigned
        // because it is invoked without a check.
        if (RoleBatteryData.Instance.RoleSelected.Name == CurRoleType.ToString())
        {
            return;
        }
        else
        {
            UnlockedState unlock = RoleBatteryData.Instance.RoleUnlocked.FirstOrDefault(p => p.Name == CurRoleType.ToString());//获取解锁数据
            if (unlock != null && unlock.IsUnlocked == true)
            {
                RoleBatteryData.Instance.RoleSelected = unlock;
                SelectAction();
            }
        }
    }

    public void SelectRefresh()
    {
        if (RoleBatteryData.Instance.RoleSelected.Name == CurRoleType.ToString())
        {
            btnSelectEle.Sprite = SelectSprite;
        }
        else
        {
            btnSelectEle.Sprite = UnSelectSprite;  
        }
    }

    void OnBtnUnlockPress(GameObject go)
    {
        
    }

    void OnBtnUnlockDragOut(GameObject go)
    {
        
    }

    void OnBtnUnlockRelease(GameObject go)
    {
        Unlock();
    }

    void Unlock()
    {
        if (IsMoney == true)
        {
            // Assigning with '=' replaces any earlier listener, so only the row clicked last hears
            // the balance change. RoleUnlock then ignores items other than its own IAP.
            StoreEventHandler.Current.OnGoodBalanceChangedAction = RoleUnlock;
            StoreInventory.BuyItem(IAP); //进行rmb购买角色
        }
        else
        {
            if(PlayerData.Instance.Coins < CurPrice)
            {
                // When coins are short, a tips popup opens, and it gets the role popup's coin
                // refresh callback when one exists.
                TipsPop.Instance.Show(false);
                if (RoleBatteryPop.Instance != null && RoleBatteryPop.Instance.CoinRefreshAction != null)
                {
                    TipsPop.Instance.CoinRefreshAction = RoleBatteryPop.Instance.CoinRefreshAction;
                }
            }
            else
            {
                // The unlock record is matched by name without regard to case, and a role that is
                // already unlocked is not charged again.
                UnlockedState unlock = RoleBatteryData.Instance.RoleUnlocked.FirstOrDefault(p => p.Name.ToLower() == CurRoleType.ToString().ToLower());//获取解锁数据
                if (unlock != null && unlock.IsUnlocked == false)
                {
                    // Convert.ToInt32 rounds to the nearest integer, ties to even, so a price of
                    // 99.5 deducts 100.
                    int coin = Convert.ToInt32(CurPrice);
                    PlayerData.Instance.Coins -= coin;
                    AeTracker.ConsumeCurrency(StoreData.COIN_CURRENCY.Name, coin, PlayerData.Instance.Coins, "Unlock" + CurRoleType);
                    unlock.IsUnlocked = true;
                    IsUnlocked = true;
                    if (RoleBatteryPop.Instance != null && RoleBatteryPop.Instance.CoinRefreshAction != null)
                    {
                        RoleBatteryPop.Instance.CoinRefreshAction();
                    }
                    GameRoot.Instance.DataSave("RoleBatteryData_PlayerData");
                    UnlockRefresh();
                    Select();
                }
            } 
        }
    }
    /// <summary>
    /// Purchase completion path: it marks the role unlocked without charging coins, then refreshes,
    /// saves and selects the role like the coin path does.
    /// </summary>
    public void RoleUnlock(string itemId)
	{
		if (itemId != IAP)
			return;
		UnlockedState unlock = RoleBatteryData.Instance.RoleUnlocked.FirstOrDefault(p => p.Name.ToLower() == CurRoleType.ToString().ToLower());//获取解锁数据
		if (unlock != null && unlock.IsUnlocked == false)
		{
			unlock.IsUnlocked = true;
			IsUnlocked = true;
			if (RoleBatteryPop.Instance != null && RoleBatteryPop.Instance.CoinRefreshAction != null)
			{
				RoleBatteryPop.Instance.CoinRefreshAction();
			}
            GameRoot.Instance.DataSave("RoleBatteryData");
            UnlockRefresh();
			Select ();
		}
	}
	
	public void UnlockRefresh(){
		// The layout stacks the label above the price with a 28-unit band. For a 40-unit label,
		// allHeight is 68, the label sits at y 14 and the price at y -20.
		float loHei = roleLabel.height;
		float dif = 28;
		float allHeight = loHei + dif;
		if (IsUnlocked == false)
		{
			roleLabel.transform.localPosition = new Vector3(-60, allHeight * 0.5f - loHei * 0.5f, 0);
			
			priceGo.gameObject.SetActive(true);
			priceGo.transform.localPosition = new Vector3 (0, -allHeight * 0.5f + dif * 0.5f, 0);
			
			btnUnlockEle.gameObject.SetActive (true);
			
			btnSelectEle.gameObject.SetActive(false);
		}
		else
		{
            // Once the role is unlocked, the label recenters, the price hides and the select
            // button replaces the unlock button.
            roleLabel.transform.localPosition = new Vector3(-60, 0, 0);

			priceGo.gameObject.SetActive(false);
			priceGo.transform.localPosition = new Vector3 (0, -allHeight * 0.5f + dif * 0.5f, 0);
            btnUnlockEle.gameObject.SetActive(false);
            btnSelectEle.gameObject.SetActive(true);
        }
	}
}
}
