/*
 * Builds and drives one day's tile in a daily bonus strip. Initial lays out, under this object, a
 * background, the day number, a group holding a coin sprite and the coin amount, and a hidden "got
 * it" sign. Set and GetBonus only toggle and swap those objects, so Initial must run first with a
 * day from 1 to 7. Set(today) picks the look from how this tile's day compares with today.
 * GetBonus(today) plays the claim animation on today's tile and then raises CompleteAction.
 */
using UnityEngine;
using System;
using DG.Tweening;
using Assets.Scripts.Data;
using Assets.Scripts.Util;

namespace Assets.Scripts.Component.Element
{
	public class BonusEle : MonoBehaviour
	{
		private int _day;
		private GameObject bgGo;
		private UI2DSprite bgSprite;
		private GameObject dayGo;
		private UILabel dayLabel;
		private GameObject bonusGo;
		private UI2DSprite bonusSprite;
		private UILabel bonusLabel;
		private GameObject bonusCompleteGo;
		private UI2DSprite bonusCompleteSprite;
		public Action CompleteAction;
		
		protected void Start () {}
		
		public void Initial(int day){
			// The 1 to 7 range keeps day-1 a valid index into the seven-entry coin table below;
			// outside it nothing is built and _day stays 0.
			if(day < 1 || day > 7) return;
			
			_day = day;
			
			bgSprite = gameObject.AddUISprite("bgGo", Res.SpriteGet("DailyBonus", "day"));
			bgSprite.sprite2D = Res.SpriteGet("DailyBonus", "day");
			bgGo = bgSprite.gameObject;
			bgGo.transform.localPosition = new Vector3(
				0,
				0,
				0
			);
			bgGo.transform.localScale = new Vector3(
				0.9f,
				0.9f,
				0
			);
			
			dayLabel = bgGo.AddBMLabel("dayGo", Res.UIFonts["bonus"], 39, new Vector2(0,0), 100, UILabel.Overflow.ResizeFreely);
			dayLabel.text = day.ToString();
			dayLabel.transform.localPosition = new Vector3(
				0,
				5,
				0
			);
			dayGo = dayLabel.gameObject;
			
			bonusGo = bgGo.AddGo("bonusGo");
			bonusGo.transform.localPosition = new Vector3(
				0,
				2.6f,
				0
			);
			
			bonusSprite = bonusGo.AddUISprite("bonusSprite", Res.SpriteGet("DailyBonus", "coin"));
			bonusSprite.transform.localPosition = new Vector3(
				-25.6f,
				-31.3f,
				0
			);
			
			bonusLabel = bonusGo.AddTTLabel("bonusLabel", Res.Arial, 22);
			bonusLabel.fontStyle = FontStyle.Bold;
			bonusLabel.pivot = UIWidget.Pivot.Left;
			
			// Channels are written as bytes over 255 to give Unity's 0 to 1 range, so this is an
			// opaque yellow.
			bonusLabel.color = new Color(
				255f/255f, 
				230f/255f, 
				0f/255f
			);
			
			bonusLabel.effectStyle = UILabel.Effect.Outline8;
			bonusLabel.effectColor = new Color(
				0f/255f, 
				0f/255f, 
				0f/255f,
				0.19f
			);
			
			// Days are 1-based, so day 1 shows the amount at index 0.
			bonusLabel.text = GameConfig.dailyBonusCoin[day-1].ToString();
			bonusLabel.transform.localPosition = new Vector3(
				-10.3f,
				-33.8f,
				0
			);
			
			bonusCompleteSprite = bgGo.AddUISprite("bonusCompleteGo", Res.SpriteGet("DailyBonus", "get_sign"));
			bonusCompleteSprite.transform.localPosition = new Vector3(
				0,
				-29f,
				0
			);
			bonusCompleteGo = bonusCompleteSprite.gameObject;
			// Hidden until Set or GetBonus marks this day as claimed.
			bonusCompleteGo.SetActive(false);
		}
		
		public void Set(int today){
			// For example, with _day 5 and today 5 the tile gets the current-day background and
			// still shows its coin, while with _day 3 and today 5 it shows the claimed sign
			// instead.
			if(_day == today){
				bgSprite.sprite2D = Res.SpriteGet("DailyBonus", "current_day");
			}else{
				bgSprite.sprite2D = Res.SpriteGet("DailyBonus", "day");
			}
			
			if(_day < today){
				bonusGo.SetActive(false);
				bonusCompleteGo.SetActive(true);
			}else{
				bonusGo.SetActive(true);
				bonusCompleteGo.SetActive(false);
			}
		}
		
		public void GetBonus(int today){
			// Only the tile whose day equals today reacts; the others ignore the call.
			if(_day != today) return;
			bonusGo.SetActive(false);
			bonusCompleteGo.SetActive(true);
			
			// Starting from zero scale makes DOScale(1, 1) grow the sign to full size over one
			// second before Complete runs.
			bonusCompleteGo.transform.localScale = new Vector3(0,0,1);
			bonusCompleteGo.transform.DOScale(1, 1).OnComplete(new TweenCallback(Complete));
		}
		
		/// <summary>
		/// Runs once the tween ends; does nothing when no listener is set.
		/// </summary>
		private void Complete(){
			if(CompleteAction != null){
				CompleteAction();
			}
		}

		protected void Update () {
		}
	
	}

}
