using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Assets.Scripts.Util;
using Assets.Scripts.Data;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Popup;

namespace Assets.Scripts.Component.Page
{
    public partial class ClassicSaveGamePage : BaseGamePage
    {
            #region Methods
            /// <summary>
            /// Each call adds exactly one coin. It updates the money display target, reports the
            /// gain to the tracker with the scene name plus "GetCoins", saves, and then shows a
            /// floating "+1" label.
            /// </summary>
            public void GetCoin()
            {
                // The increment comes first, so the display target, the tracker call and the save
                // all see the new total. For example, 41 coins becomes 42, and 42 is what gets
                // shown, reported and saved.
                PlayerData.Instance.Coins++;
                moneyEle.tarNumber = PlayerData.Instance.Coins;

                AeTracker.GetCurrency(StoreData.COIN_CURRENCY.Name, 1, PlayerData.Instance.Coins, CurSceneData.SceneName + "GetCoins");

                // Passing "PlayerData" to the save routine right after the change keeps the stored
                // balance in step with the one just shown.
                GameRoot.Instance.DataSave("PlayerData");

                // The floating label is created under frontContainer but placed at the world
                // position of the money label, so it appears over the counter.
                ScoreUpEle scoreUp = this.frontContainer.gameObject.AddGo("GetCoinUp").AddComponent<ScoreUpEle>();
                scoreUp.Initialize_CoinAdd("+" + "1", moneyEle.numberLabel.gameObject.transform.position);
            }
            
            /*----------------PageEvent----------------*/
            void HitToxicPlusBubble()
            {
                // Hitting the toxic bubble ends the shot at once. Firing and aiming stop, the
                // pending CheckList is emptied, and the in-flight checkBubble is removed. The loss
                // itself is decided later, in CheckGameOver.
                if (CommonSetting.Instance.IsSound)
                    AudioSource.PlayClipAtPoint(Res.AudioClips["hit_toxic_plus_bubble"], gameContainer.transform.position);//break to pieces

                // CheckGameOver turns this flag into a Poisoned game over on a frame where no
                // bubble was added. SaveMe's Poisoned branch clears it again.
                hitToxicPlusBubble = true;
                CheckList.Clear();
                fire = false;
                setAngle = false;
                // The field must go back to null because ReadyLevelUp refuses to advance while
                // checkBubble is non-null.
                if (checkBubble != null)
                {
                    checkBubble.gameObject.SetActive(false);
                    UnityEngine.Object.Destroy(checkBubble);
                    checkBubble = null;
                }
            }



            /// <summary>
            /// The checks run in a fixed order: a level-up bail-out, the drown test, the water
            /// easing, the one-frame deferral for added bubbles, poisoning, and then the shot
            /// count. Reordering them changes which loss wins when several apply on the same frame.
            /// </summary>
            void CheckGameOver()
            {
                // Once the level is being passed, no loss condition is checked at all.
                if(SaveGameConfig.LevelUp)
                    return;
                
                if (!addBubble && waterGo != null && waterEle.IsEnable) //这个帧Add了新泡泡？
                {
                    // The drown line is a local y of -190. For example, water at -185 counts as
                    // reached, and water at -200 does not.
                    if (waterGo.transform.localPosition.y >= -190)
                    {
                        // Drowning is declared only when no sponge is waiting in FallList,
                        // RemoveList or fallSpongeList, since a pending sponge may still lower the
                        // water.
                        if (!HasSponge(FallList) && !HasSponge(RemoveList) && fallSpongeList.Count == 0)
                            DoGameOver(SrSaveMeType.Drown);
                        // This return runs whenever the water is at or above the line, even when a
                        // sponge stops the loss. On such frames the easing and every later check
                        // are skipped.
                        return;
                    }
                }
                
                // The water eases toward SR_WaterTarHeight at 40 units per second. Each step is
                // clamped at the target so it never overshoots. The clamp also resets x and z to
                // 0.
                if (waterGo != null && waterEle.IsEnable)
                {
                    //水面高度柔滑处理
                    if (waterGo.transform.localPosition.y != SaveGameConfig.SR_WaterTarHeight)
                    {
                        if (waterGo.transform.localPosition.y > SaveGameConfig.SR_WaterTarHeight)//向上
                        {
                            // Trace: at y -250 with a target of -300 and a deltaTime of 0.02, the
                            // water moves to -250.8. This repeats each call until y falls to -300
                            // or below, and then it snaps to exactly -300.
                            waterGo.transform.localPosition += new Vector3(0, -40, 0) * Time.deltaTime;
                            if (waterGo.transform.localPosition.y <= SaveGameConfig.SR_WaterTarHeight)
                                waterGo.transform.localPosition = new Vector3(0, SaveGameConfig.SR_WaterTarHeight, 0);
                        }
                        if (waterGo.transform.localPosition.y < SaveGameConfig.SR_WaterTarHeight)//向下
                        {
                            waterGo.transform.localPosition += new Vector3(0, 40, 0) * Time.deltaTime;
                            if (waterGo.transform.localPosition.y >= SaveGameConfig.SR_WaterTarHeight)
                                waterGo.transform.localPosition = new Vector3(0, SaveGameConfig.SR_WaterTarHeight, 0);
                        }
                    }

                    // SR_WaterCurHeight mirrors the actual eased height, so other code can read it
                    // without touching waterGo.
                    if (SaveGameConfig.SR_WaterCurHeight != waterGo.transform.localPosition.y)
                        SaveGameConfig.SR_WaterCurHeight = waterGo.transform.localPosition.y;
                }

                // The water easing above still runs on such frames; only the poisoned and
                // shot-count checks wait.
                if (addBubble) // 这个帧Add新泡泡，GameOver延后一帧
                    return;
                
                // Poisoning is tested before the shot count, so a toxic hit on the last shot is
                // reported as Poisoned rather than NoShootBubble.
                if (hitToxicPlusBubble)
                {
                    DoGameOver(SrSaveMeType.Poisoned);
                    return;
                }


                // The mascot's mood follows the remaining shots. With 11 or more it stays Idle,
                // with 1 to 10 it turns Nervous, and at 0 or below the out-of-shots loss is
                // considered.
                if (RemainShootNum > 10)
                    rolePlayEle.ChangeStyle(RoundyState.Idle);
                else if (RemainShootNum > 0)
                    rolePlayEle.ChangeStyle(RoundyState.Nervous);
                else
                {
                    // The loss waits while a shot is in flight, removals or falls are pending, or
                    // iron-ball falls are counted. These match the waits in ReadyLevelUp, so a
                    // final shot's falls finish before a loss is decided.
                    if (fire || FallList.Count > 0 || RemoveList.Count > 0 || (fireIronball && totalFallCount > 0))
                        return;
                    DoGameOver(SrSaveMeType.NoShootBubble);
                }
            }
            /// <summary>
            /// Game over happens in two stages. The first call, made while neither willOver nor
            /// usingSaveMe is set, only marks WillOver and records the cause. A later call with
            /// either flag set enters the final GameOver branch.
            /// </summary>
            void DoGameOver(SrSaveMeType saveMeType)
            {
                if (SaveGameConfig.LevelUp)
                    return;

                if (!SaveGameConfig.willOver && !SaveGameConfig.usingSaveMe)
                {
                    if (saveMeType == SrSaveMeType.Drown)
                    {
                        if (CommonSetting.Instance.IsSound)
                            AudioSource.PlayClipAtPoint(Res.AudioClips["roundy_drown"], gameContainer.gameObject.transform.position);
                    }
                    SaveGameConfig.willOver = true;
                    SaveGameConfig.gameState = GameState.WillOver;
                    // SaveMe branches on srSaveMeType to choose both the price and the kind of
                    // recovery.
                    SaveGameConfig.srSaveMeType = saveMeType;
                }
                else
                {
                    SaveGameConfig.gameState = GameState.GameOver;

                    rolePlayEle.ChangeStyle(RoundyState.Fail);

                    if (CommonSetting.Instance.IsSound)
                        AudioSource.PlayClipAtPoint(Res.AudioClips["roundyCry"], gameContainer.transform.position);
                    if (nextSprite != null)
                    {
                        nextSprite.gameObject.SetActive(false);
                        UnityEngine.Object.Destroy(nextSprite);
                    }
                }
            }
            public bool IsSaveMeNoMoney()
            {
                bool isavemeMoneyEnough = true;
                return isavemeMoneyEnough;
            }
            public void SaveMe()
            {
                // Each cause has its own price and remedy. NoShootBubble costs 220 and grants 10
                // more shots. Poisoned costs 150 and clears the toxic flag. Drown costs 150 and
                // lowers the water.
                if (SaveGameConfig.srSaveMeType == SrSaveMeType.NoShootBubble)
                {
                    // The first rescue is free, whichever cause it is used on. After that the
                    // balance must cover the price: 250 coins pays and leaves 30, while 219 skips
                    // the branch entirely.
                    if (isFirstSavemeFree || PlayerData.Instance.Coins >= 220)
                    {
                        if (isFirstSavemeFree)
                        {
                            isFirstSavemeFree = false;
                        }
                        else
                        {
                            PlayerData.Instance.Coins -= 220;

                            // The tracker receives the amount spent and the balance left after the
                            // deduction.
                            AeTracker.ConsumeCurrency(StoreData.COIN_CURRENCY.Name, 220, PlayerData.Instance.Coins, CurSceneData.SceneName + "AddShootBubble");

                            moneyEle.tarNumber = PlayerData.Instance.Coins;
                        }
                        SaveGameConfig.popupSaveTip = false;
                        SaveGameConfig.willOver = false;
                        SaveGameConfig.gameState = GameState.Playing;
                        SaveGameConfig.usingSaveMe = true;
                        SaveGameConfig.hasUsedSaveMe = true;
                        SaveGameConfig.useSaveCount++;

                        //再续10个
                        RemainShootNum += 10;
                        remainShootNumEle.SetRemainShootNum(RemainShootNum, false);

                        // With usingProtoSave false, the tail below returns the game to Playing
                        // and clears usingSaveMe. The other two causes set usingProtoSave true and
                        // clear usingSaveMe themselves.
                        usingProtoSave = false;
                    }
                }
                else if (SaveGameConfig.srSaveMeType == SrSaveMeType.Poisoned)
                {
                    if (isFirstSavemeFree || PlayerData.Instance.Coins >= 150)
                    {
                        if (isFirstSavemeFree)
                        {
                            isFirstSavemeFree = false;
                        }
                        else
                        {
                            PlayerData.Instance.Coins -= 150;

                            AeTracker.ConsumeCurrency(StoreData.COIN_CURRENCY.Name, 150, PlayerData.Instance.Coins, CurSceneData.SceneName + "MoreLife");

                            moneyEle.tarNumber = PlayerData.Instance.Coins;
                        }

                        SaveGameConfig.popupSaveTip = false;
                        SaveGameConfig.willOver = false;
                        SaveGameConfig.gameState = GameState.Playing;
                        SaveGameConfig.usingSaveMe = true;
                        SaveGameConfig.hasUsedSaveMe = true;
                        SaveGameConfig.useSaveCount++;
                        // Without clearing this flag, the next CheckGameOver call would declare
                        // Poisoned again straight away.
                        hitToxicPlusBubble = false;

                        usingProtoSave = true;
                        SaveGameConfig.usingSaveMe = false;
                    }
                }
                else if (SaveGameConfig.srSaveMeType == SrSaveMeType.Drown)
                {
                    if (isFirstSavemeFree || PlayerData.Instance.Coins >= 150)
                    {
                        if (isFirstSavemeFree)
                        {
                            isFirstSavemeFree = false;
                        }
                        else
                        {
                            PlayerData.Instance.Coins -= 150;

                            AeTracker.ConsumeCurrency(StoreData.COIN_CURRENCY.Name, 150, PlayerData.Instance.Coins, CurSceneData.SceneName + "Morelife");

                            moneyEle.tarNumber = PlayerData.Instance.Coins;
                        }

                        SaveGameConfig.popupSaveTip = false;
                        SaveGameConfig.willOver = false;
                        SaveGameConfig.gameState = GameState.Playing;
                        SaveGameConfig.usingSaveMe = true;
                        SaveGameConfig.hasUsedSaveMe = true;
                        SaveGameConfig.useSaveCount++;
                        //*Reset WaterHeight
                        waterGo.transform.localPosition = new Vector3(0, -308, 0);//保证下一颗泡泡的位置
                        SaveGameConfig.SR_WaterTarHeight = -308;

                        usingProtoSave = true;
                        SaveGameConfig.usingSaveMe = false;
                    }
                }
                

                // usingProtoSave is not reset on entry. When the player cannot pay, no branch body
                // runs, and this test sees the value left by an earlier rescue.
                if (!usingProtoSave)
                {
                    SaveGameConfig.gameState = GameState.Playing;
                    SaveGameConfig.usingSaveMe = false;
                }

                // This line runs whether or not a rescue was bought.
                Current.enabled = true;
            }
            public void SaveMeComplete()
            {
                SaveGameConfig.usingSaveMe = false;
            }
            /// <summary>
            /// Declining a rescue returns the state to Playing without charging. willOver and
            /// srSaveMeType keep the values DoGameOver set.
            /// </summary>
            public void UnSaveMe()
            {
                SaveGameConfig.gameState = GameState.Playing;//你选择继续玩
                SaveGameConfig.usingSaveMe = false;
                Current.enabled = true;
            }

            void SetData(bool levelPass)
            {
                // Only battery types bt2 and bt5 add a bonus, and the cast truncates it. For
                // example, a Score of 12345 with an effect value of 0.1 gives 1234. For other
                // batteries, BonusScore keeps whatever value it already had.
                if (batteryType == BatteryType.bt2 || batteryType == BatteryType.bt5)
                    CurSceneLevelData.BonusScore = (int)(CurSceneLevelData.Score * RoleBatteryConfig.BatteryEffectValue[batteryType]);

                if (isDailyChallenge)
                {
                }
                else
                {
                    // Records, stars and coins all use Score plus BonusScore. The comparison is
                    // strict, so merely tying the high score is not a new record.
                    if (CurSceneLevelData.Score + CurSceneLevelData.BonusScore > CurSceneLevelData.HighScore)
                    {
                        CurSceneLevelData.HighScore = CurSceneLevelData.Score + CurSceneLevelData.BonusScore;
                        CurSceneLevelData.IsNewRecord = true;
                    }
                    else
                        CurSceneLevelData.IsNewRecord = false;

                    int StarNum;
                    // Stars come from thresholds on totalBubbleScore times each starRate entry.
                    // For example, with a total of 10000 and rates 0.3, 0.6 and 0.9, a combined
                    // score of 7000 is not below 6000 but is below 9000, so it earns 2 stars.
                    if (CurSceneLevelData.Score + CurSceneLevelData.BonusScore < totalBubbleScore * starRate[0])
                        StarNum = 0;
                    else if (CurSceneLevelData.Score + CurSceneLevelData.BonusScore < totalBubbleScore * starRate[1])
                        StarNum = 1;
                    else if (CurSceneLevelData.Score + CurSceneLevelData.BonusScore < totalBubbleScore * starRate[2])
                        StarNum = 2;
                    else
                        StarNum = 3;
                    CurSceneLevelData.StarNum = StarNum;

                    // The reset means a failed attempt reports zero coins even if it earned stars.
                    CurSceneLevelData.GetCoin = 0;
                    if (levelPass)
                    {
                        if (CurSceneLevelData.StarNum > CurSceneLevelData.MaxStarNum)
                        {
                            CurSceneLevelData.GetCoin = (CurSceneLevelData.StarNum - CurSceneLevelData.MaxStarNum) * 10;//passLevel get 10 x star rate（the stars added up）e.g. 1 to 3 get 20 coins
                            CurSceneLevelData.MaxStarNum = CurSceneLevelData.StarNum;
                        }
                        else//CurSceneLevelData.StarNum <= CurSceneLevelData.MaxStarNum, get 0
                        {
                            CurSceneLevelData.GetCoin = 0;
                        }
                    }
                }
            }

            /// <summary>
            /// The level may advance only when every blocker has cleared: no shot in flight, no
            /// pending removals or falls, and no counted iron-ball falls. In addition, no grid cell
            /// may hold a bubble with IsHaveRoundy set.
            /// </summary>
            bool ReadyLevelUp()
            {
                if (checkBubble != null)
                    return false;

                if (RemoveList.Count > 0)
                    return false;

                if (FallList.Count > 0)
                    return false;

                if (fireIronball && totalFallCount > 0)
                    return false;

                // The grid is indexed as [row][column], over GRID_Y_SIZE rows and GRID_X_SIZE
                // columns.
                for (int i = 0; i < GRID_Y_SIZE; i++)
                {
                    for (int j = 0; j < GRID_X_SIZE; j++)
                    {
                        if (ExsitBubble[i][j] != null && ExsitBubble[i][j].GetComponent<BubbleEle>().IsHaveRoundy)
                            return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Bubbles already loaded into the third, next and player slots are subtracted from the
            /// count. For example, 5 remaining shots with all three slots filled gives 2.
            /// </summary>
            int HasShootBubbleCount(){
                int tempPreBubbleNum = 0;
                if (thirdSprite != null)
                    tempPreBubbleNum++;
                if (nextSprite != null)
                    tempPreBubbleNum++;
                if (playerSprite != null)
                    tempPreBubbleNum++;

                return RemainShootNum - tempPreBubbleNum;
            }
            /// <summary>
            /// Points grow in three tiers relative to PassRemainShootBubbleCount. With 9, the
            /// limits are round(3)=3 and round(6)=6, so p values 1–3 score 300, 4–6 score 400, and
            /// 7 or more score 500. A p of zero or less scores nothing.
            /// </summary>
            int GetLeftShootBubbleScore(int p)
            {
                if (p <= 0)
                    return 0;
                if (p <= Mathf.Round(PassRemainShootBubbleCount / 3f))
                    return 300;
                if (p <= Mathf.Round(PassRemainShootBubbleCount * 2 / 3f))
                    return 400;
                return 500;
            }
            /// <summary>
            /// Each call spends one remaining shot on a bubble fired at a random point for points.
            /// shootLeftBubbleComplete stays false until that bubble's tween finishes. It is a
            /// single shared flag: set false at each launch and true at each arrival.
            /// </summary>
            void ShootLeftBubble(bool isPlayer)
            {
                shootLeftBubbleComplete = false;
                RemainShootNum--;
                remainShootNumEle.SetRemainShootNum(RemainShootNum, true);
                
                BubbleKind kind;
                // If there is no player bubble, a kind is drawn from randomAutoShootKindList. The
                // integer Random.Range excludes its upper bound, so every index is reachable, but
                // the list must not be empty.
                if (isPlayer && playerSprite != null)
                    kind = playerSprite.GetComponent<BubbleEle>().kind;
                else
                    kind = randomAutoShootKindList[UnityEngine.Random.Range(0, randomAutoShootKindList.Count)];

                // The float overload includes both ends, so targets lie within x -220..220 and y
                // 0..312 in local coordinates.
                float tarX = UnityEngine.Random.Range(-220, 220f);
                float tarY = UnityEngine.Random.Range(0, 312f);
                
                GameObject bubbleLeft = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                bubbleLeft.GetComponent<BubbleEle>().Initialize(-1, -1, kind, false, false, false);
                this.batteryAndBubbleGo.gameObject.AddGo(bubbleLeft, "Bubble_Left");
                bubbleLeft.GetComponent<BubbleEle>().ChangeState(BubbleState.Move);
                bubbleLeft.GetComponent<BubbleEle>().IsLeftFire = true;
                
                if (bubbleLeft.GetComponent<BubbleEle>().kind == BubbleKind.IronBall)
                {
                    if (CommonSetting.Instance.IsSound)
                        AudioSource.PlayClipAtPoint(Res.AudioClips["ironball_fire"], gameContainer.transform.position);
                    
                    // The angle is the acos of dx over the distance, in radians from 0 to π, and
                    // it is written to the shared angle field. For example, dx 100 and dy 100 give
                    // a distance of 141.4 and an angle of about 0.785. The zero-distance guard
                    // avoids dividing by zero.
                    float tempA = Mathf.Sqrt((tarY - bubbleLeft.transform.localPosition.y) * (tarY - bubbleLeft.transform.localPosition.y) + (tarX - bubbleLeft.transform.localPosition.x) * (tarX - bubbleLeft.transform.localPosition.x));
                    if (tempA <= 0f)
                        angle = 0f;
                    else
                        angle = Mathf.Acos((tarX - bubbleLeft.transform.localPosition.x) / tempA);
                    
                    bubbleLeft.GetComponent<BubbleEle>().SetIronBallFire(angle);
                    bubbleLeft.GetComponent<BubbleEle>().IronBallGo.SetActive(true);
                }
                else
                {
                    if (CommonSetting.Instance.IsSound)
                        AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_shoot"], gameContainer.transform.position);
                }
                
                int scoreGet = GetLeftShootBubbleScore(RemainShootNum + 1);//+1:在泡泡发射前计算时RemainShootNum已经减少过了
                // The score is added at launch; the label that shows it appears only when the
                // bubble arrives.
                CurSceneLevelData.Score += scoreGet;
                scoreEle.tarNumber = CurSceneLevelData.Score;
                // The integer Random.Range gives a value from 400 to 699. Because of
                // SetSpeedBased, DOTween treats that value as units per second rather than as a
                // duration.
                bubbleLeft.transform.DOLocalMove(new Vector3(tarX, tarY, 0f), UnityEngine.Random.Range(400, 700), false).SetSpeedBased().OnComplete(() =>
                {
                    ScoreUpEle tempScoreUpEle = this.gameContainer.gameObject.AddGo("score", "").AddComponent<ScoreUpEle>();
                    tempScoreUpEle.Initialize_BubbleScore(scoreGet.ToString(), bubbleLeft.transform.position);

                    List<Sprite> lizi = new List<Sprite>();
                    lizi.Add(Res.SpriteGet("PlayScreen", "save_lizi_01",false));
                    lizi.Add(Res.SpriteGet("PlayScreen", "save_lizi_02",false));
                    lizi.Add(Res.SpriteGet("PlayScreen", "save_lizi_03",false));
                    ParticleEleContainer tempParticleContainer = this.frontContainer.gameObject.AddGo("ParticleEleContainer").AddComponent<ParticleEleContainer>();
                    tempParticleContainer.Depth = 140;
                    tempParticleContainer.gameObject.transform.position = bubbleLeft.transform.position;
                    tempParticleContainer.Initialize(ParticleEleContainerData.ParticleEleContainerDatas["PassLevelFireworks"], lizi);
                    tempParticleContainer.AddParticles(new Vector2(0, 0));
                    
                    bubbleLeft.gameObject.SetActive(false);
                    UnityEngine.Object.Destroy(bubbleLeft);

                    shootLeftBubbleComplete = true;
                });

                // The player bubble is removed only after its kind has been copied. Clearing the
                // field makes later calls and HasShootBubbleCount treat the slot as empty.
                if (isPlayer && playerSprite != null)
                {
                    playerSprite.gameObject.SetActive(false);
                    UnityEngine.Object.Destroy(playerSprite);
                    playerSprite = null;
                }
            }

            /// <summary>
            /// Step 1 scales the role to 0.56 over one second, step 2 scales it to 0.62 over one
            /// second, and then ReindeerScaleComplete starts the electric effect.
            /// </summary>
            public void ReindeerScaleStep1Complete()
            {
                roleGo.transform.DOScale(0.56f, 1f).OnComplete(this.ReindeerScaleStep2Complete);
            }
            public void ReindeerScaleStep2Complete()
            {
                roleGo.transform.DOScale(0.62f, 1f).OnComplete(this.ReindeerScaleComplete);
            }
            public void ReindeerScaleComplete()
            {
                if (CommonSetting.Instance.IsSound)
                    AudioSource.PlayClipAtPoint(Res.AudioClips["ele"], gameContainer.transform.position);
                electricEffectStart = true;
                for (int i = 0; i >= 0; i--) //仅第0行
                {
                    for (int j = 0; j < GRID_X_SIZE; j++)
                    {
                        if (ExsitBubble[i][j] != null)
                        {
                            // The top-row bubbles are marked WillFall with the effect flag and
                            // queued in RemoveList.
                            ExsitBubble[i][j].GetComponent<BubbleEle>().state = BubbleState.WillFall;
                            ExsitBubble[i][j].GetComponent<BubbleEle>().effect = true;

                            RemoveList.Add(ExsitBubble[i][j]);
                            // The cells are emptied before CheckFallBobble runs, so its result is
                            // computed against a grid with those bubbles already gone.
                            ExsitBubble[i][j] = null;
                        }
                    }
                }

                fallKindNeighbors = this.CheckFallBobble();
                if (fallKindNeighbors != null)
                {
                    for (int i = 0; i < fallKindNeighbors.Count; i++)
                    {
                        int x = fallKindNeighbors[i].GetComponent<BubbleEle>().newGridX;
                        int y = fallKindNeighbors[i].GetComponent<BubbleEle>().gridY;
                        // The index order here is newGridX then gridY, rows then columns, as
                        // used for the top row.
                        if (ExsitBubble[x][y] != null)
                        {
                            FallList.Add(ExsitBubble[x][y]);
                            ExsitBubble[x][y] = null;
                        }
                    }
                    // Every returned neighbour is counted, including those whose cell was already
                    // empty.
                    totalFallCount += fallKindNeighbors.Count;
                }

                // Clearing the flag at the end lets firing resume only after the whole sequence
                // has run.
                isFireForbiddenByRole = false;
            }

            protected override void Update()
            {
                base.Update();
                // Escape, which Unity also reports for the Android back button, opens the pause
                // popup only when GameRoot exists and its current layer is "UI".
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    if (GameRoot.Instance != null && GameRoot.Instance.CurLayer == "UI")
                        PausePop.Instance.Show();
                }
            }
            #endregion
    }
}
