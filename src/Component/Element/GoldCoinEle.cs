/*
 * Animates a spinning gold coin that pops out, drops slightly and then flies to a target. It loops
 * twelve sprites every 0.03 s while DOTween moves it, then calls CompleteAction and destroys
 * itself on arrival.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Util;
using DG.Tweening;

namespace Assets.Scripts.Component.Element
{
	public class GoldCoinEle : MonoBehaviour
	{
		#region Field

		private const float spriteFrameDelayDefault = 0.03f;

		private int index;

		private float spriteFrameDelay;

		private List<Sprite> SpriteList;
		
		private UI2DSprite uiSprite;

        public System.Action CompleteAction;

		#endregion

		#region Unity Function

		protected void Start()
		{

		}

        public void Initialize(Vector3 curPosition, Vector3 tarPosition)
		{
			SpriteList = new List<Sprite>();
			for (int i = 0; i < 12; i++)
			{
				SpriteList.Add(Res.SpriteGet("PlayScreen", "goldcoin_" + i));
			}

			index = 0;
			
            // spriteFrameDelay
            spriteFrameDelay = spriteFrameDelayDefault;
			
            uiSprite = gameObject.AddUISprite("Sprite",SpriteList[0],120);
		    transform.localScale = new Vector3(0f, 0f, 1f);
		    // curPosition is a world position, while tarPosition is later used as a local
		    // position.
		    transform.position = curPosition;

            transform.DOScale(new Vector3(0.8f, 0.8f, 1f), 0.3f);
            transform.DOLocalMoveY(transform.localPosition.y - 44f, 0.3f);

            // The second scale and move wait 0.9 s, after the 0.3 s pop, and finish about 1.3 s
            // after Initialize.
            transform.DOScale(new Vector3(0.4f, 0.4f, 1f), 0.4f).SetDelay(0.9f);
            transform.DOLocalMove(tarPosition, 0.4f).SetDelay(0.9f).OnComplete(OnComplete);
            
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
            if (spriteFrameDelay > 0)
			{
                spriteFrameDelay -= Time.deltaTime;
			}
			else
			{
				index++;
				// After goldcoin_11 the index wraps back to 0, so the spin loops until the object
				// is destroyed.
				if (index > SpriteList.Count - 1)
				{
					index = 0;
				}
				uiSprite.sprite2D = SpriteList[index];
                spriteFrameDelay = spriteFrameDelayDefault;
			}
		}

		#endregion
	}
}
