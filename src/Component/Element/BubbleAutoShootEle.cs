/*
 * Plays a short two-frame auto-shoot bubble animation on a UI sprite. Initialize creates a child
 * sprite at the given depth, while Intial reuses the UI2DSprite on the first existing child. Both
 * load the same two frames and reset the timer. Play starts a run that Update steps through by
 * subtracting frame time until the delay runs out.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Assets.Scripts.Component;
using Assets.Scripts.Util;
using Assets.Scripts.Data;
using DG.Tweening;

namespace Assets.Scripts.Component.Element {
	public class BubbleAutoShootEle : MonoBehaviour {
		bool 		isPlay				= false;
		int 		index 				= 0;
		float		spriteFrameDelay 	= 0.0f;
		
		List<Sprite> SpriteList;
		public UI2DSprite uiSprite;
		public Action CompleteAction;
		
		public float SpriteFrameDelayDefault	= 0.3f;//畫面停留時間
		
		protected void Start () {
		}
		
		public void Initialize(int depth){
			SpriteList = new List<Sprite>();
			SpriteList.Add( Res.SpriteGet("PlayScreen", "bubbles_autoshoot_0") );
			SpriteList.Add( Res.SpriteGet("PlayScreen", "bubbles_autoshoot_1") );
			
			index = 0;
			spriteFrameDelay = SpriteFrameDelayDefault;
			
			// The sprite starts on frame 0, the resting frame.
			uiSprite = gameObject.AddUISprite( "FrameGo", SpriteList[0], depth );
			uiSprite.transform.localEulerAngles = new Vector3( 0.0f,0.0f,0.0f );
		}
		
		public void Intial(){
			SpriteList = new List<Sprite>();
			SpriteList.Add( Res.SpriteGet("PlayScreen", "bubbles_autoshoot_0") );
			SpriteList.Add( Res.SpriteGet("PlayScreen", "bubbles_autoshoot_1") );

			index = 0;
			spriteFrameDelay = SpriteFrameDelayDefault;
			// Expects a child at index 0 carrying a UI2DSprite, such as the one Initialize
			// creates.
			uiSprite = gameObject.transform.GetChild(0).GetComponent<UI2DSprite>();
			uiSprite.transform.localEulerAngles = new Vector3( 0.0f,0.0f,0.0f );
		}

		
		public void SetDepth(int inDepth){
			uiSprite.depth = inDepth;
		}
		
		public void Play(){
			isPlay = true;
			// Setting index 1 and a zero delay makes the next Update show frame 1 at once.
			index = 1;
			spriteFrameDelay	= 0.0f;
		}
		
		protected void Update () {
			if(isPlay == false ){
				return;
			}
			
			if( spriteFrameDelay > 0.0f ){
				spriteFrameDelay -= Time.deltaTime;
			}else{
				
				// Trace after Play: frame 1 shows and index becomes 2; after
				// SpriteFrameDelayDefault seconds index 2 exceeds the last index 1, so playback
				// stops and frame 0 is restored, leaving index at 1.
				if( index > SpriteList.Count-1 ){
					isPlay = false;
					index = 0;
					uiSprite.sprite2D = SpriteList[index];
				}
				
				uiSprite.sprite2D = SpriteList[index];
				index ++;
				spriteFrameDelay = SpriteFrameDelayDefault;
				
				
			}
		}
	}
}
