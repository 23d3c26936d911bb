/*
 * Runs the classic-mode scene picker. Five EarthItemEle buttons sit on a rotating disc, while five
 * star-count badges and a title sit on a fixed parent. Initialize builds these objects. Intial
 * works out lock states from ClassicGameData and restores the last selected scene. EarthItemSelect
 * either opens the level page at once or spins the disc first. The badges are hidden while the
 * disc turns, and EarthStarRefreh refills them when it stops.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Util;
using Assets.Scripts.Data;
using Assets.Scripts.Component.Popup;
using Assets.Scripts.Component.Page;
using DG.Tweening;

namespace Assets.Scripts.Component.Element
{
	public class EarthEle : MonoBehaviour
	{
		#region Field

		/// <summary>
		/// The Z rotation of the disc for the selected scene, copied from that item's
		/// SceneRotation.
		/// </summary>
		public float SelectRotation;

		public int  SelectSerial = 1;

        private GameObject earthGo;

        private GameObject earthItemContainerGo;
        
		private List<EarthItemEle> EarthItemEleList;

		private List<UILabel> StarLabelList; 
        
		#endregion

        #region Unity Function

        protected void Start()
        {
            
        }

        public void Initialize()
        {
            earthGo = gameObject.AddGo("earthGo");
            
            // The items are children of this sprite, so rotating it carries all five; the badges
            // are added to earthGo and do not rotate.
            var earthItemContainer = earthGo.AddUISprite("earthBg", Res.SpriteGet("choose_bg", "earth_1"), 10);
            earthItemContainerGo = earthItemContainer.gameObject;
            
            EarthItemEleList = new List<EarthItemEle>();
			for (int i = 1; i <= 5; i++)
            {
                var earthItemEle = earthItemContainer.gameObject.AddGo("Item").AddComponent<EarthItemEle>();
				earthItemEle.Initialize(i);
                earthItemEle.SelectAction = EarthItemSelect;
				EarthItemEleList.Add(earthItemEle);
            }

			StarLabelList = new List<UILabel>();
			for (int i = 1; i <= 5; i++) {
				var starBg = earthGo.AddUISprite("star"+i, Res.SpriteGet("choose_bg","numberofstars"),16);
				switch (i) {
				case 1:
					starBg.gameObject.transform.localPosition = new Vector3 (100f, 224f);
					break;
				case 2:
					starBg.gameObject.transform.localPosition = new Vector3 (184f, -21f);
					break;
				case 3:
					starBg.gameObject.transform.localPosition = new Vector3 (93f, -187f);
					break;
				case 4:
					starBg.gameObject.transform.localPosition = new Vector3 (-181f, -146f);
					break;
				case 5:
					starBg.gameObject.transform.localPosition = new Vector3 (-175f,  161f);
					break;
				default:
					break;
				}

				var starLabel = starBg.gameObject.AddTTLabel("starLabel", Res.Arial, 16);
				starLabel.spacingX = 1;
				starLabel.spacingY = 2;
				starLabel.fontStyle = FontStyle.Bold;
				starLabel.pivot = UIWidget.Pivot.Center;
				starLabel.color = new Color (125/255f, 208/255f, 250/255f);
				starLabel.text = "0/0";
				starLabel.transform.localPosition = new Vector3 (5f, -3f, 0f);
				StarLabelList.Add (starLabel);
			}

			var classicLabel = earthGo.AddTTLabel("classicLabel", Res.Arial, 40);
			classicLabel.color = new Color (50/255f, 189/255f, 248/255f);
            classicLabel.fontStyle = FontStyle.Bold;
			classicLabel.effectColor = new Color (0/255f, 0/255f, 0/255f, 0.8f);
			classicLabel.effectStyle = UILabel.Effect.Shadow;
			classicLabel.pivot = UIWidget.Pivot.Center;
			classicLabel.text = Res.WordsGet("words_1","PUZZLE_CLASSIC");
        }

        public void Intial()
        {
			for (int i = 1; i <= 5; i++)
			{
				var sceneData = ClassicGameData.Instance.SceneDataGet(i);
				sceneData.TotalStarNumRefresh();

				SceneData lastSceneData = null;
				if (i > 1)
				{
					lastSceneData = ClassicGameData.Instance.SceneDataGet(i-1);
					lastSceneData.TotalStarNumRefresh();
					// A scene unlocks once the previous scene holds at least 140 stars. Scene 1
					// gets no such check and keeps its stored state, and this loop only ever
					// unlocks, never relocks.
					if (lastSceneData.TotalStarNum >= 140)
					{
						sceneData.IsLocked = false;
					}
				}

				var earthItemEle = EarthItemEleList[i - 1];
				earthItemEle.SceneData = sceneData;
               
				if (!earthItemEle.SceneData.IsLocked)
				{
					earthItemEle.IsLock = false;
				}
				else
				{
					earthItemEle.IsLock = true;
				}
			}
			// Restores the last choice saved by ToChooseLevel and falls back to scene 1 when the
			// stored serial is outside 1–5. The rotation is set at once, without a tween.
			if (SelectSerial != ClassicGameData.Instance.SceneSerialLastSelected) {
				if (ClassicGameData.Instance.SceneSerialLastSelected < 1 || ClassicGameData.Instance.SceneSerialLastSelected > 5) {
					ClassicGameData.Instance.SceneSerialLastSelected = 1;
				}
				var earthItemEle = EarthItemEleList[ClassicGameData.Instance.SceneSerialLastSelected - 1];
				SelectSerial = earthItemEle.SceneSerial;
				SelectRotation = earthItemEle.SceneRotation;
				earthItemContainerGo.transform.localEulerAngles = new Vector3 (0f, 0f, SelectRotation);
			}
			EarthStarRefreh();
        }

		public void EarthStarIntial()
		{
			for (int i = 0; i < 5; i++)
			{
				var starLabel = StarLabelList[i];
				// Clears and hides every badge; EarthItemSelect calls this before spinning the
				// disc, and EarthStarRefreh brings the badges back when the spin ends.
				starLabel.text = "0/240";
				starLabel.transform.parent.gameObject.SetActive (false);
			}
		}

		public void EarthStarRefreh()
		{
			int SceneSerial = 1;
			for (int i = 0; i < 5; i++)
			{
				var starLabel = StarLabelList[i];
				// Badge slot i shows the scene at index (i + SelectSerial - 1) mod 5. For example,
				// with SelectSerial 3, slot 0 shows scene 3, and slot 3 wraps from index 5 to 0,
				// which is scene 1.
				SceneSerial = i + this.SelectSerial - 1;
				if (SceneSerial >= 5) {
					SceneSerial -= 5;
				}
				var sceneData = EarthItemEleList[SceneSerial].SceneData;
				// A locked scene keeps its badge hidden, but its label text is still updated.
				if (!sceneData.IsLocked) {
					starLabel.transform.parent.gameObject.SetActive (true);
				} else {
					starLabel.transform.parent.gameObject.SetActive (false);
				}
				sceneData.TotalStarNumRefresh();
				starLabel.text = sceneData.TotalStarNum.ToString()+"/"+240;
			}
		}

		public void EarthItemSelect(EarthItemEle inEarthItemEle)
		{
			if(inEarthItemEle == null)
				return;
			
			// Tapping the scene that is already in place goes straight to the level page.
			if (SelectSerial == inEarthItemEle.SceneSerial) {
				this.SelectSerial = inEarthItemEle.SceneSerial;
				this.SelectRotation = inEarthItemEle.SceneRotation;
				ToChooseLevel();
			} else {
				SelectSerial = inEarthItemEle.SceneSerial;
				SelectRotation = inEarthItemEle.SceneRotation;
				EarthStarIntial ();
				// The disc turns for 1 s and then refreshes the badges. The item's punch starts
				// after the same 1 s, lasts 0.8 s and then opens the level page, about 1.8 s after
				// the tap.
				earthItemContainerGo.transform
					.DOLocalRotate(new Vector3 (0f, 0f, SelectRotation), 1f).OnComplete (EarthStarRefreh);
				inEarthItemEle.transform.DOPunchScale(new Vector3(0.04f,0.04f,1f),0.8f,1,1f).SetDelay (1f).OnComplete(ToChooseLevel);
			}
		}

		public void ToChooseLevel()
		{
			// Saving the serial lets the next Intial call rotate the disc back to this scene.
			ClassicGameData.Instance.SceneSerialLastSelected = this.SelectSerial;
			ChooseClassicLevelPage.Instance.Show(true);
			ChooseClassicLevelPage.Instance.Intial(SelectSerial);
		}

		protected void Update()
		{

		}

		#endregion
	}
}
