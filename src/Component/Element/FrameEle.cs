/*
 * Plays a list of sprites as a frame animation on one UI2DSprite, changing frames every
 * SpriteFrameDelayDefault seconds. It either loops, with an optional pause of
 * SpriteFrameEndDelayDefault after each cycle, or fires CompleteAction and destroys itself after
 * the last frame.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Util;

namespace Assets.Scripts.Component.Element
{
	public class FrameEle : MonoBehaviour
	{
		#region Field

		private int index;

		private float spriteFrameDelay;

		private float spriteFrameEndDelay;

		private List<Sprite> SpriteList;

		public UI2DSprite uiSprite;

		public float SpriteFrameDelayDefault = 0.03f;

		public float SpriteFrameEndDelayDefault;

		private bool isLoop = true;

		public System.Action CompleteAction;

		#endregion

		#region Unity Function

		protected void Start()
		{
		}

		public void Initialize(int depth, List<Sprite> spriteList, bool loop = true)
		{
			// The list must hold at least one sprite, because the first one is shown straight
			// away.
			isLoop = loop;
			SpriteList = spriteList;
			
			index = 0;

			// spriteFrameDelay
			spriteFrameDelay = SpriteFrameDelayDefault;

			// UI2DSprite
			uiSprite = gameObject.AddUISprite("FrameGo", SpriteList[0], depth);
			uiSprite.gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
		}

	    public void OnComplete()
        {
            if (CompleteAction != null)
            {
                CompleteAction();
            }

            gameObject.SetActive(false);
            Destroy(gameObject);
        }

		protected void Update()
		{
			// The end pause runs only when a positive default is set and a cycle has just
			// finished.
			if (SpriteFrameEndDelayDefault > 0 && spriteFrameEndDelay > 0) {
				spriteFrameEndDelay -= Time.deltaTime;
			} else if (spriteFrameDelay > 0)
			{
				spriteFrameDelay -= Time.deltaTime;
			}
			else
			{
				index++;
				if (index > SpriteList.Count - 1)
				{
					if (!isLoop) {
                        // Destroy is deferred to the end of the frame, so the lines after this
                        // still run once.
                        OnComplete();
					}
					spriteFrameEndDelay = SpriteFrameEndDelayDefault;
					index = 0;
				}
				uiSprite.sprite2D = SpriteList[index];
				spriteFrameDelay = SpriteFrameDelayDefault;
			}
		}
		#endregion
	}
}
