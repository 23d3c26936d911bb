/*
 * Runs the classic page's end-of-level and game-over logic: it awards coins, checks how low the
 * bubbles have dropped, runs the coin-paid "save me" continuation, plays a role scale animation
 * that clears the top row, tests for a cleared board and works out score, stars and coin rewards.
 * CheckGameOver and the SaveMe, UnSaveMe and SaveMeComplete methods share their state through the
 * ClassicGameConfig flags willOver, usingSaveMe and hasUsedSaveMe. The scale animation is chained
 * through DOTween OnComplete callbacks. Update opens the pause popup on Escape.
 */
using UnityEngine;
using DG.Tweening;
using Assets.Scripts.Component;
using Assets.Scripts.Util;
using Assets.Scripts.Data;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Popup;
using Soomla.Store;

namespace Assets.Scripts.Component.Page
{
	public partial class ClassicGamePage : BaseGamePage
	{
		/// <summary>
		/// Adds exactly one coin, sets it as the target of the animated counter, logs it and saves
		/// "PlayerData", then spawns a "+1" floater at the counter label's position.
		/// </summary>
		public void GetCoin()
		{
			++PlayerData.Instance.Coins;
			this.moneyEle.tarNumber = PlayerData.Instance.Coins;

			AeTracker.GetCurrency(StoreData.COIN_CURRENCY.Name, 1, PlayerData.Instance.Coins, CurSceneData.SceneName + "GetCoins");

			GameRoot.Instance.DataSave("PlayerData");
			var scoreUp = this.frontContainer.gameObject.AddGo("GetCoinUp").AddComponent<ScoreUpEle>();
			scoreUp.Initialize_CoinAdd("+1", this.moneyEle.numberLabel.gameObject.transform.position);
		}

		private void bubbleLyrDownComplete()
		{
			this.bubbleLyrNeedDown = false;
		}

		void CheckGameOver()
		{
			// No check runs while a row is being added or the board is moving down.
			if (addBubble)
			{
				return;
			}
			if (moveDown)
			{
				return;
			}
			endThisCheck = false;
			this.dangrousLineGo.GetComponent<JiGuangEle>().playLineEffect = false;
			moveDownCheck = true;
			// Rows are scanned from the bottom up. Any bubble found sets endThisCheck, so only the
			// first bubble of the lowest occupied row is measured.
			for (int i = GRID_Y_SIZE - 1; i >= 0; i--)
			{ //for each row
				for (int j = 0; j < GRID_X_SIZE; j++)
				{ //for each column
					if (ExsitBubble[i][j] != null)
					{
						endThisCheck = true;

						// The bubble's height is its local y plus the container offset. At or
						// below -170, the first time (when willOver and usingSaveMe are both
						// unset) only sets WillOver and returns, so the game can offer a save.
						// During a save it returns. Once willOver is already set, the game ends.
						if (ExsitBubble[i][j].transform.localPosition.y + this.gameObjContainer.transform.localPosition.y <= -170)
						{
							if (!ClassicGameConfig.willOver && !ClassicGameConfig.usingSaveMe)
							{
								ClassicGameConfig.gameState = GameState.WillOver;
								ClassicGameConfig.willOver = true;
								return;
							}
							else if (ClassicGameConfig.usingSaveMe)
							{
								return;
							}

							ClassicGameConfig.gameState = GameState.GameOver;
							this.rolePlayEle.ChangeStyle(RoundyState.Fail);
							if (CommonSetting.Instance.IsSound)
							{
								AudioSource.PlayClipAtPoint(Res.AudioClips["roundyCry"], this.gameContainer.transform.position);
							}
							endThisCheck = true;
							if (nextSprite != null)
							{
								nextSprite.gameObject.SetActive(false);
								GameObject.Destroy(nextSprite);
							}
							break;
						}
						else if (ExsitBubble[i][j].transform.localPosition.y + this.gameObjContainer.transform.localPosition.y <= -70)
						{
							moveDownCheck = false;
							this.dangrousLineGo.GetComponent<JiGuangEle>().playLineEffect = true;
							this.rolePlayEle.ChangeStyle(RoundyState.Nervous);
							break;
						}
						else
						{
							this.rolePlayEle.ChangeStyle(RoundyState.Idle);
							// Above -70 the role is idle. Move-down stays allowed only if the
							// bubble is above 330; a bubble at 400 allows it, one at 300 blocks
							// it.
							if (ExsitBubble[i][j].transform.localPosition.y + this.gameObjContainer.transform.localPosition.y <= 330)
							{
								moveDownCheck = false;
							}
							break;
						}
					}
				}
				if (endThisCheck || !moveDownCheck)
				{
					break;
				}
			}


			// After any save has been used, an empty board or a high enough lowest bubble resets
			// the shot counters and starts a move-down from the container's current y.
			if (moveDownCheck && ClassicGameConfig.hasUsedSaveMe)
			{
				shootNum = 0;
				unAddNum = 24;
				moveDown = true;
				nowPositionY = this.gameObjContainer.transform.localPosition.y;
			}

		}

		public void SaveMe()
		{
			// A save costs 100 times useSaveTime unless the first one is free. With useSaveTime at
			// 1 it costs 100, and the doubling makes the next one cost 200.
			if (isFirstSavemeFree || PlayerData.Instance.Coins >= 100 * ClassicGameConfig.useSaveTime)
			{
				if (!isFirstSavemeFree)
				{
					var val = 100 * ClassicGameConfig.useSaveTime;
					PlayerData.Instance.Coins -= val;

					AeTracker.ConsumeCurrency(StoreData.COIN_CURRENCY.Name, val, PlayerData.Instance.Coins, CurSceneData.SceneName + "Saveme");

					this.moneyEle.tarNumber = PlayerData.Instance.Coins;
					ClassicGameConfig.useSaveTime *= 2;
				}
				else
				{
					isFirstSavemeFree = false;
				}
				ClassicGameConfig.popupSaveTip = false;
				ClassicGameConfig.willOver = false;
				ClassicGameConfig.gameState = GameState.Playing;
				usingProtoSave = true;
				ClassicGameConfig.usingSaveMe = true;
				ClassicGameConfig.hasUsedSaveMe = true;
				ClassicGameConfig.useSaveCount++;
			}
			else
			{
				ClassicGameConfig.gameState = GameState.Playing;
				ClassicGameConfig.usingSaveMe = false;
			}
			Current.enabled = true;
		}

		/// <summary>
		/// Clearing usingSaveMe lets CheckGameOver end the game again.
		/// </summary>
		public void SaveMeComplete()
		{
			ClassicGameConfig.usingSaveMe = false;
		}

		public void UnSaveMe()
		{
			ClassicGameConfig.gameState = GameState.Playing;
			ClassicGameConfig.usingSaveMe = false;
			Current.enabled = true;
		}

		/// <summary>
		/// Scales the role to 0.56 over one second, then to 0.62 over one second, then calls
		/// ReindeerScaleComplete.
		/// </summary>
		public void ReindeerScaleStep1Complete()
		{
			this.roleGo.transform.DOScale(.56f, 1f).OnComplete(ReindeerScaleStep2Complete);
		}
        
        public void ReindeerScaleStep2Complete()
        {
            this.roleGo.transform.DOScale(.62f, 1f).OnComplete(ReindeerScaleComplete);
        }

		public void ReindeerScaleComplete()
		{
			if (CommonSetting.Instance.IsSound)
			{
				AudioSource.PlayClipAtPoint(Res.AudioClips["ele"], this.gameContainer.transform.position);
			}
			electricEffectStart = true;
			// This loop runs only for i = 0, the top row. Every bubble in that row is marked to
			// fall with an effect, queued for removal and cleared from the grid.
			for (int i = 0; i >= 0; i--)
			{ //for each row
				for (int j = 0; j < GRID_X_SIZE; j++)
				{ //for each column
					if (ExsitBubble[i][j] != null)
					{
						ExsitBubble[i][j].GetComponent<BubbleEle>().state = BubbleState.WillFall;
						ExsitBubble[i][j].GetComponent<BubbleEle>().effect = true;
						RemoveList.Add(ExsitBubble[i][j]);
						ExsitBubble[i][j] = null;
					}
				}
			}
			// Bubbles left without support are moved from the grid into FallList by their newGridX
			// and gridY. The whole count is added to totalFallCount.
			fallKindNeighbors = CheckFallBobble();
			if (fallKindNeighbors != null)
			{
				for (int i = 0; i < fallKindNeighbors.Count; i++)
				{
					int m = fallKindNeighbors[i].GetComponent<BubbleEle>().newGridX;
					int n = fallKindNeighbors[i].GetComponent<BubbleEle>().gridY;
					if (ExsitBubble[m][n] != null)
					{
						FallList.Add(ExsitBubble[m][n]);
						ExsitBubble[m][n] = null;
					}
				}
				totalFallCount += fallKindNeighbors.Count;
			}

			// Firing is allowed again after the clear.
			isFireForbiddenByRole = false;
		}

		/// <summary>
		/// Returns true only when no bubble is being checked, the remove and fall lists are empty,
		/// no iron-ball fall is pending and every grid cell is null.
		/// </summary>
		private bool ReadyLevelUp()
		{
			if (checkBubble != null)
			{
				return false;
			}

			if (RemoveList.Count > 0)
			{
				return false;
			}

			if (FallList.Count > 0)
			{
				return false;
			}

			if (fireIronball && totalFallCount > 0)
			{
				return false;
			}

			for (int i = 0; i < GRID_Y_SIZE; i++)
			{
				for (int j = 0; j < GRID_X_SIZE; j++)
				{
					if (ExsitBubble[i][j] != null)
					{
						return false;
					}
				}
			}

			return true;
		}

		private void SetData(bool levelPass)
		{
			// Batteries bt2 and bt5 give a bonus of Score times their effect value, truncated to
			// an int.
			if (batteryType == BatteryType.bt2 || batteryType == BatteryType.bt5)
			{
				CurSceneLevelData.BonusScore = (int)(CurSceneLevelData.Score * RoleBatteryConfig.BatteryEffectValue[batteryType]);
			}

			// A daily challenge skips the record, star and coin updates.
			if (isDailyChallenge)
			{
			}
			else
			{
				if (CurSceneLevelData.Score + CurSceneLevelData.BonusScore > CurSceneLevelData.HighScore)
				{
					CurSceneLevelData.HighScore = CurSceneLevelData.Score + CurSceneLevelData.BonusScore;
					CurSceneLevelData.IsNewRecord = true;
				}
				else
				{
					CurSceneLevelData.IsNewRecord = false;
				}

				int starNum = 0;
				// Stars compare Score plus BonusScore with totalBubbleScore times the starRate
				// thresholds. With a total of 1000, rates of 0.3, 0.6 and 0.9 and a score of 700,
				// the result is 2 stars.
				if (CurSceneLevelData.Score + CurSceneLevelData.BonusScore < totalBubbleScore * starRate[0])
				{
					starNum = 0;
				}
				else if (CurSceneLevelData.Score + CurSceneLevelData.BonusScore < totalBubbleScore * starRate[1])
				{
					starNum = 1;
				}
				else if (CurSceneLevelData.Score + CurSceneLevelData.BonusScore < totalBubbleScore * starRate[2])
				{
					starNum = 2;
				}
				else
				{
					starNum = 3;
				}

				CurSceneLevelData.StarNum = starNum;
				CurSceneLevelData.GetCoin = 0;
				// Coins are paid only on a pass, at 10 per star above the previous best. Going
				// from 1 star to 3 pays 20 coins and raises the best to 3.
				if (levelPass)
				{
					if (CurSceneLevelData.StarNum > CurSceneLevelData.MaxStarNum)
					{
						CurSceneLevelData.GetCoin = (CurSceneLevelData.StarNum - CurSceneLevelData.MaxStarNum) * 10;
						CurSceneLevelData.MaxStarNum = CurSceneLevelData.StarNum;
					}
					else
					{
						CurSceneLevelData.GetCoin = 0;
					}
				}
			}
		}

		protected override void Update()
		{
			base.Update();
			// Escape opens the pause popup only when GameRoot exists and its current layer is
			// "UI".
			if (Input.GetKeyDown(KeyCode.Escape) && GameRoot.Instance != null && GameRoot.Instance.CurLayer == "UI")
			{
				PausePop.Instance.Show(true);
			}
		}
	}
}
