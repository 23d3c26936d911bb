/*
 * Runs the endless mode's in-game progression. It awards coins and saves them, raises difficulty
 * every 20 shots by tuning the shared EndlessGameConfig values and the descent speed, and scans
 * the bubble grid to choose between game over, a danger state or shifting the bubble container
 * down. It also works out bonus and high score. CheckGameOver does nothing while addBubble or
 * moveDown is set; when the grid may descend, it sets moveDown and records nowPositionY. Update
 * adds an Escape-key pause and a background check each frame.
 */
using UnityEngine;
using Assets.Scripts.Data;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Util;
using Assets.Scripts.Component.Popup;
using DG.Tweening;

namespace Assets.Scripts.Component.Page
{
    public partial class EndlessGamePage : BaseGamePage
    {
        /// <summary>
        /// 获得金币
        /// </summary>
        public void GetCoin()
        {
            // The coin total is saved straight away rather than waiting for the level to finish.
            PlayerData.Instance.Coins++;
            moneyEle.tarNumber = PlayerData.Instance.Coins;
            GameRoot.Instance.DataSave("PlayerData");

            AeTracker.GetCurrency(StoreData.COIN_CURRENCY.Name, 1, PlayerData.Instance.Coins, "EndlessGetCoins");

            // A floating "+1" is created under frontContainer at the money label's position.
            ScoreUpEle scoreObj = frontContainer.gameObject.AddGo("GetCoinUp").AddComponent<ScoreUpEle>();
            scoreObj.Initialize_CoinAdd("+1", moneyEle.numberLabel.gameObject.transform.position);

        }

        private void UpDifficult()
        {
            // shootNum is reset to 0, so difficulty rises once per 20 shots.
            if (shootNum >= 20)
            {
                shootNum = 0;

                EndlessGameConfig.Difficult++;
                // Drops by 5 while above 20, so 30 goes to 25, then 20, then stops; 23 would go to
                // 18.
                if (EndlessGameConfig.probabilitySame > 20)
                {
                    EndlessGameConfig.probabilitySame -= 5;
                }
                if (EndlessGameConfig.probabilityNoHand > 20)
                {
                    EndlessGameConfig.probabilityNoHand -= 2;
                }
                // Full steps are used below 6.323333, then half steps while the result stays under
                // 9.485; otherwise the speed is clamped, e.g. 9.2 + 0.316166 = 9.516 becomes
                // 9.485.
                if (downSpeed < 6.323333f)
                {
                    downSpeed += 0.6323333f;
                }
                else if(downSpeed + 0.316166f < 9.485f)
                {
                    downSpeed += 0.316166f;
                }
                else
                {
                    downSpeed = 9.485f;
                }

                //每隔4次出现变空气的概率提高（总难度属性）
                int tempProbabilityAir = EndlessGameConfig.probabilityAir;
                // Difficult has already been incremented, so this fires at Difficult 3, 7, 11 and
                // stops once the value reaches 3.
                if (tempProbabilityAir > 3 && (EndlessGameConfig.Difficult + 1) % 4 == 0)
                {
                    EndlessGameConfig.probabilityAir--;
                }

                //每隔3次总类型数+1（总难度属性）
                if ((EndlessGameConfig.Difficult + 1) % 3 == 0 && EndlessGameConfig.bubbleTypeColor < 9)
                {
                    // This fires at Difficult 2, 5, 8 and is capped at 9 colors.
                    EndlessGameConfig.bubbleTypeColor++;
                }

                //每隔3次，木头气泡概率+1）
                if ((EndlessGameConfig.Difficult + 1) % 3 == 0 && EndlessGameConfig.probabilityWood<5)
                {
                    // Uses the same schedule as the color count, capped at 5.
                    EndlessGameConfig.probabilityWood++;
                }
            }
        }

        private void CheckGameOver()
        {
            // The check is skipped while a bubble is being added or the grid is moving down.
            if (addBubble)
                return;

            if (moveDown)
                return;

            // Flags are cleared on every check, so the danger state and line effect stay off
            // unless a bubble below still qualifies.
            beDangrous =false;
            endThisCheck = false;
            playLineEffect = false;
            dangrousLineGo.GetComponent<JiGuangEle>().playLineEffect = false;
            moveDownCheck = true;

            //has Not contact line
            if (!checkAllIn)
            {
                for (int i = 0; i < GRID_X_SIZE; i++) 
                {
                    if (ExsitBubble[0][i] != null)
                    {
                        // Once a top-row bubble is at or below 325 in container space, checkAllIn
                        // is set, HandNewBubble is called, and this block is skipped on later
                        // checks.
                        if ((ExsitBubble[0][i].GetComponent<BubbleEle>().gridX * -40) + gameObjContainer.transform.localPosition.y <= 325)
                        {
                            checkAllIn = true;

                            HandNewBubble();

                            break;
                        }
                    }
                }          
            }

            // Rows are scanned from the bottom up. In each row only the first non-null bubble
            // decides, and the scan stops once a row ends the check or clears moveDownCheck.
            for (int i = GRID_Y_SIZE - 1; i >= 0; i--)
            {
                
                for (int j = 0; j < GRID_X_SIZE; j++)
                {
                    if (ExsitBubble[i][j] != null)
                    {
                        //lower than the bottomline lose.
                        if (ExsitBubble[i][j].transform.localPosition.y + gameObjContainer.transform.localPosition.y <= -170f)
                        {
                            // A bubble at or below -170 ends the game.
                            EndlessGameConfig.gameState = GameState.GameOver;

                            rolePlayEle.ChangeStyle(RoundyState.Fail);//roundy change to fail

                            endThisCheck = true;

                            if (nextSprite != null)
                            {
                                nextSprite.gameObject.SetActive(false);
                                GameObject.Destroy(nextSprite);
                            }
                            break;
                            
                        }
                        else if (ExsitBubble[i][j].transform.localPosition.y + gameObjContainer.transform.localPosition.y <= -70f)//near the bottomline nervous
                        {
                            // A bubble between -170 and -70 turns on the danger line and blocks
                            // the move down.
                            beDangrous = true;
                            moveDownCheck = false;

                            playLineEffect = true;
                            dangrousLineGo.GetComponent<JiGuangEle>().playLineEffect = true;

                            rolePlayEle.ChangeStyle(RoundyState.Nervous);//roundy change to nervous

                            endThisCheck = true;
                            break;
                        }
                        else 
                        {
                            rolePlayEle.ChangeStyle(RoundyState.Idle);//roundy change to normal

                            // A bubble at or below 300 blocks the move down. One higher up leaves
                            // moveDownCheck set, and the scan continues to the next row.
                            if (ExsitBubble[i][j].transform.localPosition.y + gameObjContainer.transform.localPosition.y <= 300f)
                            {
                                moveDownCheck = false;
                            }
                            break;
                        } 
                    }
                }

                if (endThisCheck||!moveDownCheck)
                {
                    break;
                }
            }

            // The grid moves down only if no scanned bubble reached 300.
            if (moveDownCheck)
            {
                moveDown = true;
                nowPositionY = gameObjContainer.transform.localPosition.y;
            }

        }

        private void SetData()
        {
            if (batteryType == BatteryType.bt2 || batteryType == BatteryType.bt5)
            {
                // Only bt2 and bt5 set a bonus, truncated to an int, e.g. Score 1000 at 0.1 gives
                // 100.
                PlayerData.Instance.BonusScore =(int) (PlayerData.Instance.Score * RoleBatteryConfig.BatteryEffectValue[batteryType]);
                
            }

            // A tie with HighScore does not count as a new record.
            if (PlayerData.Instance.Score + PlayerData.Instance.BonusScore > PlayerData.Instance.HighScore)
            {
                PlayerData.Instance.HighScore = PlayerData.Instance.Score + PlayerData.Instance.BonusScore;
                PlayerData.Instance.IsNewRecord = true;
            }
            else
                PlayerData.Instance.IsNewRecord = false;
        }

        
        protected override void Update()
        {
            base.Update();

            // The pause opens only when GameRoot exists and the current layer is "UI".
            if (Input.GetKeyDown(KeyCode.Escape) && GameRoot.Instance != null && GameRoot.Instance.CurLayer == "UI")
            {
                PausePop.Instance.Show(true);
            }
            BgChangeDetection();
        }
    }
}
