/*
 * Builds and drives one level button in a level-selection grid. Initialize creates the frame,
 * button, number label, glow and three star icons once. Intial hides the glow and stars and
 * relocks the button. Set binds the button to a scene level from ClassicGameData and turns on one
 * star per star earned. Because Set only switches things on, Intial must run before an element is
 * reused for another level. Releasing an unlocked button opens ChosePropertyPage for that level,
 * and Update pulses the glow while it is visible.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Util;
using Assets.Scripts.Component.Popup;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;

namespace Assets.Scripts.Component.Element
{
	public class ClassicLevelEle : MonoBehaviour
	{
		#region Field

		/// <summary>
		/// Checked on release; while this is true, a tap does nothing.
		/// </summary>
		public bool IsLocked = true;

		public int CurSceneSerial;
		
		public int CurSceneLevelSerial;
		

		public SceneData CurSceneData;
		
		public SceneLevelData CurSceneLevelData;
		

		public System.Action SelectAction;


		private UI2DSprite containerSprite;

		private ButtonEle btnLevel;

		private UI2DSprite levelEffectSprite;
		
		private List<UI2DSprite> starSpriteList;

		
		/// <summary>
		/// Direction of the glow pulse: true while fading out, false while fading in.
		/// </summary>
		private bool tintColorFlag;

		#endregion

		#region Unity Function

		protected void Start()
		{
			
		}

		public void Initialize(int inLevelSerial)
		{
			containerSprite = gameObject.AddUISprite("UISprite");
			containerSprite.GetComponent<UIWidget>().width = 120;
			containerSprite.GetComponent<UIWidget>().height = 146;
			// The drag-scroll component passes drags that start on the element to the parent
			// scroll view, so the list still scrolls.
			containerSprite.gameObject.AddComponent<UIDragScrollView>().AddCollider();

			btnLevel = containerSprite.gameObject.AddGo("btnSelectEle").AddComponent<ButtonEle>();
			btnLevel.Initialize(4,Vector2.zero,Res.SpriteGet("choose_level","Scene_1_2"));
			// The automatic click sound is off because OnBtnSelectRelease plays its own sound, and
			// only for unlocked levels.
			btnLevel.IsPlaySound = false;
			btnLevel.OnRelease += OnBtnSelectRelease;
			btnLevel._backSprite.gameObject.AddComponent<UIDragScrollView>();

			// levelEffectSprite
			levelEffectSprite = btnLevel._backSprite.gameObject.AddUISprite("levelEffect",Res.SpriteGet("choose_level","light"),10);
			levelEffectSprite.transform.localPosition = new Vector3(0,0,0);
            levelEffectSprite.gameObject.SetActive(false);

			// levelLabel
            var levelLabel = btnLevel._backSprite.gameObject.AddTTLabel("levelLabel", Res.Arial, 38, new Vector2(0, 9));
            levelLabel.effectStyle = UILabel.Effect.Shadow;
            levelLabel.fontStyle = FontStyle.Bold;
            levelLabel.pivot = UIWidget.Pivot.Center;
            levelLabel.color = new Color(255/255f,255/255f,255/255f);
            levelLabel.text = inLevelSerial.ToString();
          
			// starSpriteList
			starSpriteList = new List<UI2DSprite>();

			// The three stars sit in a row at x -29, 2 and 32 below the number, and all stay
			// hidden until Set shows them.
			var starSprite = btnLevel._backSprite.gameObject.AddUISprite("starSprite_1", Res.SpriteGet("choose_level","star"),10);
			starSprite.transform.localPosition = new Vector3(-29,-25,0);
			starSprite.gameObject.SetActive(false);
			starSpriteList.Add(starSprite);

			var starSprite2 = btnLevel._backSprite.gameObject.AddUISprite("starSprite_2", Res.SpriteGet("choose_level","star"),10);
			starSprite2.transform.localPosition = new Vector3(2,-25,0);
			starSprite2.gameObject.SetActive(false);
			starSpriteList.Add(starSprite2);
			
			var starSprite3 = btnLevel._backSprite.gameObject.AddUISprite("starSprite_3", Res.SpriteGet("choose_level","star"),10);
			starSprite3.transform.localPosition = new Vector3(32,-25,0);
			starSprite3.gameObject.SetActive(false);
			starSpriteList.Add(starSprite3);
		}
		
		public void Intial()
		{
			IsLocked = true;

			btnLevel._autoEffect = false;
			levelEffectSprite.gameObject.SetActive (false);
			for (int i = 0; i < starSpriteList.Count; i++)
			{
				var starSprite = starSpriteList[i];
				starSprite.gameObject.SetActive(false);
			}
		}

		public void Set(int inSceneSerial, int inSceneLevelSerial, bool inIsLocked, Sprite inSprite)
		{
			CurSceneSerial = inSceneSerial;
			CurSceneLevelSerial = inSceneLevelSerial;

			CurSceneData = ClassicGameData.Instance.SceneDataGet(CurSceneSerial);
			CurSceneLevelData = CurSceneData.SceneLevelDataGet(CurSceneLevelSerial);
			IsLocked = inIsLocked;
			// Only the unlocked case is handled here; a locked level keeps the _autoEffect value
			// that Intial left, which is false.
			if (!inIsLocked) {
				btnLevel._autoEffect = true;
			}

			btnLevel.Sprite = inSprite;

			// Three or more stars earn the pulsing glow.
			if (CurSceneLevelData.MaxStarNum >= 3) {
				levelEffectSprite.gameObject.SetActive (true);
			}

			// SetStars
			if (CurSceneLevelData.MaxStarNum <= 3) {
				for (int i = 0; i < CurSceneLevelData.MaxStarNum; i++)
				{
					var starSprite = starSpriteList[i];
					starSprite.gameObject.SetActive(true);
				}
			}
		}


		private void OnBtnSelectRelease(GameObject go)
		{
			if(IsLocked)
				return;

			// The click sound plays at the element's position and respects the global sound
			// setting.
			if (CommonSetting.Instance.IsSound)
			{
				AudioSource.PlayClipAtPoint(Res.AudioClips["button_click"], transform.position);
			}
			
			ChosePropertyPage.Instance.Show(true);
			ChosePropertyPage.Instance.Intial(CurSceneData.SceneName, CurSceneData.SceneSerial, CurSceneLevelData.LevelSerial);

		}

		private void tintColor()
		{
			if (!levelEffectSprite.gameObject.activeSelf) {
				return;
			}

			// Alpha moves 1.4 per second between 0.01 and 1, so each fade takes about 0.7 s; at 60
			// fps one frame changes it by about 0.023. Reaching either bound clamps the value and
			// flips tintColorFlag.
			if (levelEffectSprite.alpha <= 1.0f && tintColorFlag)
			{
				levelEffectSprite.alpha -= 1.4f*Time.deltaTime;
			}
			else if (levelEffectSprite.alpha <= 1.0f && !tintColorFlag)
			{
				levelEffectSprite.alpha += 1.4f*Time.deltaTime;
			}
			if (levelEffectSprite.alpha <= 0.01f && tintColorFlag)
			{
				levelEffectSprite.alpha = 0.01f;
				tintColorFlag = false;
			}
			if (levelEffectSprite.alpha >= 1.0f && !tintColorFlag)
			{
				levelEffectSprite.alpha = 1.0f;
				tintColorFlag = true;
			}
		}

		protected void Update()
		{
			// tintColor
			tintColor();
		}

		#endregion
	}
}
