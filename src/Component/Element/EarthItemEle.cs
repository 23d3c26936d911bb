/*
 * One scene button on the rotating scene disc. Initialize places it in one of five slots and
 * records the disc rotation for that slot. IsLock shows or hides a padlock. Releasing the button
 * either reports the selection through SelectAction or, when the scene is locked, opens an unlock
 * popup; that popup's callback unlocks the scene and then selects it. Update keeps the padlock
 * upright while the parent rotates.
 */
using UnityEngine;
using Assets.Scripts.Util;
using Assets.Scripts.Data;
using Assets.Scripts.Component.Popup;

namespace Assets.Scripts.Component.Element
{
    public class EarthItemEle : MonoBehaviour
    {
        #region Field

		public float SceneRotation;

        public int SceneSerial = 1;

        public SceneData SceneData;

		public System.Action<EarthItemEle> SelectAction;

		private bool isLock = true;

		/// <summary>
		/// Setting this only toggles the padlock overlay; SceneData.IsLocked is changed separately.
		/// </summary>
		public bool IsLock{
			set
			{
				isLock = value;
				if (isLock) {
					Scene_Lock.gameObject.SetActive (true);
				} else {
					Scene_Lock.gameObject.SetActive (false);
				}
			}
			get
			{
				return isLock;
			}
		}


        private GameObject earthItem;

        private ButtonEle Scene_Ele;

        private UI2DSprite Scene_Lock;


        #endregion

        #region Unity Function

        protected void Start()
        {

        }

        public void Initialize(int index)
        {
            earthItem = gameObject.AddGo("earthItem");
            SceneSerial = index;
			// The five slots are 72 degrees apart, a fifth of a turn, and SceneRotation holds the
			// disc angle for the slot. Any other index sits at the centre, and SceneRotation keeps
			// its default of 0.
			switch (index) {
			case 1:
				earthItem.transform.localPosition = new Vector3 (0f,166f);
				SceneRotation = 0f;
				break;
			case 2:
				earthItem.transform.localPosition = new Vector3 (149.2f,52.7f);
				SceneRotation = 72f;
				break;
			case 3:
				earthItem.transform.localPosition = new Vector3 (86.1f,-114.8f);
				SceneRotation = 144f;
				break;
			case 4:
				earthItem.transform.localPosition = new Vector3 (-108.5f,-109.6f);
				SceneRotation = 216f;
				break;
			case 5:
				earthItem.transform.localPosition = new Vector3 (-158.7f,51f);
				SceneRotation = 288f;
				break;
			default:
				earthItem.transform.localPosition = new Vector3 (0f,0f);
				break;
			}

            Scene_Ele = earthItem.AddGo("Scene_1").AddComponent<ButtonEle>();
			Scene_Ele.Initialize(12,Vector2.zero, Res.SpriteGet("choose_bg", string.Format("btn_scene_{0}",SceneSerial)), Res.SpriteGet("choose_bg", string.Format("btn_scene_{0}_on",SceneSerial)), null, false);
			Scene_Ele.OnPress += OnScene_ElePress;
			Scene_Ele.OnDragOut += OnScene_EleDragOut;
			Scene_Ele.OnRelease += OnScene_EleRelease;
			
			Scene_Lock = Scene_Ele.gameObject.AddUISprite("lock",Res.SpriteGet("choose_bg", "btn_scene_1_locked"),14);
			Scene_Lock.transform.eulerAngles = new Vector3 (0f, 0f, 0f);
			IsLock = true;
        }

        public void Intial()
        {
			
        }

		/// <summary>
		/// Press and drag-out swap the padlock between its pressed and normal images to match the
		/// button state.
		/// </summary>
		private void OnScene_ElePress(GameObject go)
		{
			Scene_Lock.sprite2D = Res.SpriteGet("choose_bg", "btn_scene_1_locked_on"); 
		}

		private void OnScene_EleDragOut(GameObject go)
		{
			Scene_Lock.sprite2D = Res.SpriteGet("choose_bg", "btn_scene_1_locked");
		}

		private void OnScene_EleRelease(GameObject go)
		{
			Scene_Lock.sprite2D = Res.SpriteGet("choose_bg", "btn_scene_1_locked");
			if (!IsLock)
            {
				if (SelectAction != null)
				{
					SelectAction(this);
				}
			}
			else
			{
				// A locked scene opens the unlock popup, which calls back UnLockCompelte with an
				// item id.
				TipsUnLockScenePop.Instance.Intial(SceneSerial);
				TipsUnLockScenePop.Instance.UnlockAction = UnLockCompelte;
				TipsUnLockScenePop.Instance.Show();
			}
		}

		public void UnLockCompelte(string itemId)
		{
			var sceneData = ClassicGameData.Instance.SceneDataGet(SceneSerial);
			if (sceneData == null) {
				return;
			}

			// The id must match this scene's entry in ClassicGameConfig.IAPCheckOutID; any other
			// id is ignored.
			if (ClassicGameConfig.IAPCheckOutID[SceneSerial] != itemId) {
				return;
			}


			sceneData.IsLocked = false;
			sceneData.IsPayUnlock = true;
			IsLock = false;
			SelectAction(this);
		}


        protected void Update()
        {
			// eulerAngles is the world rotation, so zeroing it each frame cancels the disc's spin
			// for the padlock.
			if (Scene_Lock.transform.eulerAngles != new Vector3 (0f, 0f, 0f)) {
				Scene_Lock.transform.eulerAngles = new Vector3 (0f, 0f, 0f);
			}
        }

        #endregion
    }
}
