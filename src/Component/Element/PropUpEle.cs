/*
 * Builds and drives one prop slot: a square with a lock or prop icon, a stack count and a glow
 * overlay. Initialize creates the child objects and must run before anything that touches the
 * button or the count label. While unlocked, AddProp and RemoveProp change PropIndex, PropCount
 * and PropCoinCost and swap the icon. Taps route through OnBtnRelease. A locked slot opens the
 * unlock popup, which calls UnLock; UnLock charges coins, records the slot in the list for the
 * current scene type, saves, and then reopens the slot through SetUnlock.
 */
using UnityEngine;
using System.Linq;
using System;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using Assets.Scripts.Component.Popup;
using Assets.Scripts.Component.Page;

namespace Assets.Scripts.Component.Element
{
public class PropUpEle : MonoBehaviour
{   
	public SceneData CurSceneData;
	/// <summary>
	/// Slot position, used as a 1-based index into GameConfig.PropSlotPrice and stored in the
	/// unlocked-slot lists.
	/// </summary>
	public int Index;
	public bool IsLocked;
	/// <summary>
	/// Prop kind held by the slot: 0 means empty and 1..12 select an icon in SetPropSprite and a
	/// price in GameConfig.proTakePrice.
	/// </summary>
	public int PropIndex;
    private int _propCount;
	/// <summary>
	/// Setting the count also refreshes the label, so the label always matches the stored value.
	/// </summary>
	public int PropCount
	{
		get{ return _propCount;}
		set { 
			_propCount = value;
			countLabel.text = _propCount.ToString();
			// The number only appears for stacks of two or more. With 0 or 1, the icon alone shows
			// the state.
			if (_propCount <= 1)
			{
				countLabel.gameObject.SetActive(false);
			}
			else
			{
				countLabel.gameObject.SetActive(true);
			}
		}
	}
	/// <summary>
	/// Unit price of the held prop, read from the price table. It is not multiplied by PropCount.
	/// </summary>
	public int PropCoinCost;

    GameObject propGo;
    GameObject btnGo;
    ButtonEle btnEle;
    GameObject countGo;
    UILabel countLabel;

    public TintAlphaEle tintAlphaEle;

	public Action CoinRefreshAction;
	public Action<int> Select;
    public Action UnlockAction;
	
	// Use this for initialization
	void Start () {
        
	}
	
	//初始化
	public void Initialize(){
		//GameObject
        propGo = Extension.AddGo(gameObject, "PropUp", string.Empty);

        UI2DSprite itemContainer = Extension.AddUISprite(propGo, "UISprite",null,2,Vector2.zero);
        itemContainer.GetComponent<UIWidget>().width = 140;
        itemContainer.GetComponent<UIWidget>().height = 140;
        // The drag-scroll view and collider make a drag that starts on the slot scroll the
        // enclosing list instead of being swallowed by the slot.
        itemContainer.gameObject.AddComponent<UIDragScrollView>().AddCollider();

        btnGo = Extension.AddGo(propGo, "btnGo", string.Empty);
        btnEle = btnGo.AddComponent<ButtonEle>();
        btnEle.Initialize(4, Vector2.zero, Res.SpriteGet("Protack", "kuang_lock"), null, null);
        btnEle.IsPlaySound = false;
        btnEle.OnRelease += OnBtnRelease;
        btnEle._backSprite.gameObject.AddComponent<UIDragScrollView>();

        countLabel = Extension.AddTTLabel(propGo, "countGo", Res.Arial, 34, new Vector2(0,0),100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
        countLabel.fontStyle = FontStyle.Bold;
        countLabel.pivot = UIWidget.Pivot.Right;
        countLabel.color = Color.white;
        countLabel.effectStyle = UILabel.Effect.Shadow;
        countLabel.text = string.Empty;
        countGo = countLabel.gameObject;
        // The right pivot plus this offset anchors the count at the slot's lower-right corner, so
        // longer numbers grow leftward.
        countGo.transform.localPosition = new Vector3(55, -38, 0);

		tintAlphaEle = Extension.AddGo(propGo, "tintAlphaEle", string.Empty).AddComponent<TintAlphaEle>();
		tintAlphaEle.Initialize (Res.SpriteGet("TRoot", "kuang_glow"), 18, 0.6f);
		tintAlphaEle.transform.localPosition = new Vector3 (0, 0, 0);
		// The glow is created switched off. Other code can reach it through the public
		// tintAlphaEle field.
		tintAlphaEle.IsTintAlpha = false;

		Index = 0;
		IsLocked = true;
        PropIndex = 0;
        PropCount = 0;
        PropCoinCost = 0;
	}

	//解锁
	public void SetUnlock(SceneData inSceneData){
		CurSceneData = inSceneData;
		IsLocked = false;
        PropIndex = 0;
        PropCount = 0;
        PropCoinCost = 0;
        btnEle.Sprite = Res.SpriteGet("Protack", "kuang");

        if (UnlockAction != null)
        {
            UnlockAction();
        }
	}

	//上锁
	public void Setlock(SceneData inSceneData){
		CurSceneData = inSceneData;
		IsLocked = true;
        PropIndex = 0;
        PropCount = 0;
        PropCoinCost = 0;
        btnEle.Sprite = Res.SpriteGet("Protack", "kuang_lock");
    }

    //添加道具
    public void AddProp(int propIndex)
    {
        // Prop kinds outside 1..12 are ignored, which keeps PropIndex - 1 inside the price table.
        if (propIndex < 1 || propIndex > 12)
        {
            return;
        }
        // A prop is accepted only into an empty slot or onto the same kind. For example, a slot
        // holding kind 3 ignores AddProp(5).
        if (PropIndex < 1 || PropIndex == propIndex)
        {
            // Kinds 2, 6, 8, 9, 10 and 11 never stack: once the slot holds one of them, further
            // adds of that kind return early. An empty slot (PropIndex 0) always passes this
            // check.
            if (PropIndex == 2 || PropIndex == 6 || PropIndex == 8 || PropIndex == 9 || PropIndex == 10 || PropIndex == 11)
            {
                if (PropCount >= 1)
                {
                    return;
                }
            }
            PropIndex = propIndex;
            PropCount += 1;
            PropCoinCost = GameConfig.proTakePrice[PropIndex - 1];

            SetPropSprite();
        }
    }

    //去除道具
    public void RemoveProp()
    {
        // Removing from an empty slot does nothing.
        if (PropCount > 0)
        {
            PropCount -= 1;
        }
        else
        {
            return;
        }

        // When the last item goes, the slot returns to empty, and SetPropSprite falls through to
        // its default empty frame.
        if (PropCount <= 0)
        {
            PropIndex = 0;
            PropCount = 0;
            SetPropSprite();
        }
    }

    //设置对应道具的图片
	void SetPropSprite(){
		switch (PropIndex){
		case 1:
			btnEle.Sprite = Res.SpriteGet("Protack", "btn_boom2");
			break;
		case 2:
			btnEle.Sprite = Res.SpriteGet("Protack", "btn_line2");
			break;
		case 3:
			btnEle.Sprite = Res.SpriteGet("Protack", "btn_baida2");
			break;
		case 4:
                btnEle.Sprite = Res.SpriteGet("Protack", "btn_lightning2");
			break;
		case 5:
                btnEle.Sprite = Res.SpriteGet("Protack", "btn_ironball2");
			break;
		case 6:
                btnEle.Sprite = Res.SpriteGet("Protack", "btn_3swap2");
			break;
		case 7:
                btnEle.Sprite = Res.SpriteGet("Protack", "btn_removesame2");
			break;
		case 8:
                btnEle.Sprite = Res.SpriteGet("Protack", "btn_prevent_toxic2");
			break;
		case 9:
                btnEle.Sprite = Res.SpriteGet("Protack", "btn_prevent_toxicplus2");
			break;
		case 10:
                btnEle.Sprite = Res.SpriteGet("Protack", "btn_prevent_autoshoot2");
			break;
		case 11:
                btnEle.Sprite = Res.SpriteGet("Protack", "btn_prevent_water2");
			break;
        case 12:
            btnEle.Sprite = Res.SpriteGet("Protack", "btn_add_shoot_count2");
            break;
        // PropIndex 0, or any value outside 1..12, shows the plain empty frame.
        default:
		        btnEle.Sprite = Res.SpriteGet("Protack", "kuang");
                break;
		}
    }

	void OnBtnRelease(GameObject go){
		// A tap on an unlocked slot takes one item back out. Select then receives the resulting
		// PropIndex, which is 0 if the slot is now empty.
		if(IsLocked == false)
		{
            RemoveProp();

			if(Select != null){
				Select(PropIndex);
			}
		}
		else
		{
            // The popup is told which slot it is for, and it gets UnLock as its confirm callback.
            TipsUnLockPropSlotPop.Instance.Intial(Index);
            TipsUnLockPropSlotPop.Instance.UnlockAction = UnLock;
            TipsUnLockPropSlotPop.Instance.Show();
        }
	}

	public void UnLock()
	{
		// Greater or equal, as the dialog checks: having exactly the slot price unlocks. Index is
		// 1-based here, so Index 0 would read outside the price table.
		if (ChosePropertyPage.Instance.nowCoin >= GameConfig.PropSlotPrice [Index-1])
		{
			// The unlock record depends on the scene type. Endless mode uses the shared
			// PropSlotData list, while classic and save scenes keep it in CurSceneData. A scene
			// name matching none of these branches unlocks nothing.
			if (CurSceneData.SceneName == PlayingData.SceneName)
			{
					// The Contains check stops a repeated confirm from charging twice for the same
					// slot.
					if (!PropSlotData.Instance.EndLessPropSlotUnlocked.Contains(Index))
					{
						PropSlotData.Instance.EndLessPropSlotUnlocked.Add(Index);
						PlayerData.Instance.Coins =PlayerData.Instance.Coins- GameConfig.PropSlotPrice [Index-1]; 
						AeTracker.ConsumeCurrency(StoreData.COIN_CURRENCY.Name, GameConfig.PropSlotPrice [Index-1], PlayerData.Instance.Coins, "Unlock" + CurSceneData.SceneName + "PropSlot");
						// Each branch saves under its own key, and it saves after the coins are
						// deducted so the unlock and the spend persist together.
						GameRoot.Instance.DataSave("PropSlotData_PlayerData");
						SetUnlock (CurSceneData);
						ChosePropertyPage.Instance.RefreshCoin();                        
                     }
			}
			else if (CurSceneData.SceneName == ClassicGameConfig.SceneName[0] ||
				CurSceneData.SceneName == ClassicGameConfig.SceneName[1] ||
				CurSceneData.SceneName == ClassicGameConfig.SceneName[2] ||
				CurSceneData.SceneName == ClassicGameConfig.SceneName[3] ||
				CurSceneData.SceneName == ClassicGameConfig.SceneName[4])
			{
					if (!CurSceneData.PropSlotUnlocked.Contains (Index))
					{
						CurSceneData.PropSlotUnlocked.Add(Index);
						PlayerData.Instance.Coins =PlayerData.Instance.Coins- GameConfig.PropSlotPrice [Index-1]; 
						AeTracker.ConsumeCurrency(StoreData.COIN_CURRENCY.Name, GameConfig.PropSlotPrice [Index-1], PlayerData.Instance.Coins, "Unlock" + CurSceneData.SceneName + "PropSlot");
						GameRoot.Instance.DataSave("ClassicGameData_PlayerData");
						SetUnlock (CurSceneData);
						ChosePropertyPage.Instance.RefreshCoin();
					}
			}
			else if (CurSceneData.SceneName == SaveGameConfig.SceneName)
			{
					if (!CurSceneData.PropSlotUnlocked.Contains (Index))
					{
						CurSceneData.PropSlotUnlocked.Add(Index);
						PlayerData.Instance.Coins = PlayerData.Instance.Coins- GameConfig.PropSlotPrice [Index-1]; 
						AeTracker.ConsumeCurrency(StoreData.COIN_CURRENCY.Name, GameConfig.PropSlotPrice [Index-1], PlayerData.Instance.Coins, "Unlock" + CurSceneData.SceneName + "PropSlot");
						GameRoot.Instance.DataSave("SaveGameData_PlayerData");
						SetUnlock (CurSceneData);
						ChosePropertyPage.Instance.RefreshCoin();
					}
			}
		}
	}

    // Update is called once per frame
    void Update () {
	
	}


}
}
