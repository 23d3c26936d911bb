/*
 * Handles the shooter side of a classic level: building the bubble grid from the level's row
 * string, scrolling the board into place, and turning player input into swaps, shots and booster
 * bubbles. HandExsitBubble must run before HandMove, since both read levelData and
 * HandMoveComplete scans the top row of ExsitBubble. HandMove ends in HandMoveComplete, either
 * right away or when its tween ends, and that is where the game state becomes Playing. Input
 * handlers share the fire flag, the queued bubble objects (playerSprite, nextSprite and
 * thirdSprite when three-bubble swap is on) and the aim angle. Each shot costs 100 score and
 * counts toward shootNum unless an unAddNum credit is spent.
 */
using System;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Component.Page
{
    /// <summary>
    /// 经典关卡游戏页面
    /// </summary>
    public partial class ClassicGamePage : BaseGamePage
    {
        /// <summary>
        /// Called when the pointer is released. If no shot is in flight, the cursor's local
        /// position picks the action. Inside the swap box (y from -320 to -180, x below -60) the
        /// queued bubbles rotate. Otherwise, with ShootType 1 and y from -180 to 345, the bubble
        /// fires toward the cursor. The swap box is tested first, so a point such as (-100, -180)
        /// that falls in both ranges swaps and does not fire.
        /// </summary>
        protected override void OnReleased()
        {
            // Labels 1 and 2 are only hidden when label 1 is showing, so this check keys off label
            // 1 alone.
            if (changeBubbleLabel_1.gameObject.activeSelf)
            {
                changeBubbleLabel_1.gameObject.SetActive(false);
                changeBubbleLabel_2.gameObject.SetActive(false);
                if (is3BubbleSwap)
                {
                    if (changeBubbleLabel_2 != null)
                    {
                        changeBubbleLabel_3.gameObject.SetActive(false);
                    }
                }
            }

            // While fire is true a shot is still travelling, so a release does nothing until that
            // flag is cleared.
            if (fire == false)
            {
                // A running effect or a role lock blocks both the swap and the shot.
                if (hasPlayedEffect || isFireForbiddenByRole)
                {
                    return;
                }

                // Example: cursor at (-100, -250) falls in the swap box; cursor at (0, -250) does
                // not, because x must be below -60.
                if (cursorGo.transform.localPosition.y <= -180f && cursorGo.transform.localPosition.y >= -320f && cursorGo.transform.localPosition.x < -60f)
                {
                    if (playerSprite != null)
                    {
                        // Kinds are read before the old objects are destroyed, because the new
                        // bubbles are rebuilt from these values.
                        BubbleKind_1 = playerSprite.GetComponent<BubbleEle>().kind;
                        BubbleKind_2 = nextSprite.GetComponent<BubbleEle>().kind;
                        playerSprite.gameObject.SetActive(false);
                        UnityEngine.Object.Destroy(playerSprite);
                        nextSprite.gameObject.SetActive(false);
                        UnityEngine.Object.Destroy(nextSprite);

                        if (is3BubbleSwap)
                        {
                            BubbleKind_3 = thirdSprite.GetComponent<BubbleEle>().kind;
                            thirdSprite.gameObject.SetActive(false);
                            UnityEngine.Object.Destroy(thirdSprite);
                        }

                        // Two-bubble swap just exchanges the pair. Example: current Red, next Blue
                        // becomes current Blue, next Red.
                        if (is3BubbleSwap == false)
                        {
                            playerSprite = UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                            BubbleEle BubbleScript_2 = playerSprite.GetComponent<BubbleEle>();
                            BubbleScript_2.Initialize(-1, -1, BubbleKind_2, false, false, false);
                            Extension.AddGo(batteryAndBubbleGo.gameObject, playerSprite, "Bubble_Cur");
                            playerSprite.transform.localPosition = BubbleEle.curBublePosition;

                            nextSprite = UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                            BubbleEle BubbleScript_3 = nextSprite.GetComponent<BubbleEle>();
                            BubbleScript_3.Initialize(-1, -1, BubbleKind_1, false, false, false);
                            Extension.AddGo(batteryAndBubbleGo, nextSprite, "Bubble_Sec");
                            nextSprite.transform.localPosition = BubbleEle.secBublePosition;
                        }
                        else
                        {
                            // Three-bubble swap rotates the queue forward by one. Example: current
                            // Red, next Blue, third Green becomes current Blue, next Green, third
                            // Red.
                            playerSprite = UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                            BubbleEle BubbleScript_2 = playerSprite.GetComponent<BubbleEle>();
                            BubbleScript_2.Initialize(-1, -1, BubbleKind_2, false, false, false);
                            Extension.AddGo(batteryAndBubbleGo.gameObject, playerSprite, "Bubble_Cur");
                            playerSprite.transform.localPosition = BubbleEle.curBublePosition;

                            nextSprite = UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                            BubbleEle BubbleScript_3 = nextSprite.GetComponent<BubbleEle>();
                            BubbleScript_3.Initialize(-1, -1, BubbleKind_3, false, false, false);
                            Extension.AddGo(batteryAndBubbleGo, nextSprite, "Bubble_Sec");
                            nextSprite.transform.localPosition = BubbleEle.secBublePosition;

                            thirdSprite = UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                            BubbleEle BubbleScript_4 = thirdSprite.GetComponent<BubbleEle>();
                            BubbleScript_4.Initialize(-1, -1, BubbleKind_1, false, false, false);
                            Extension.AddGo(batteryAndBubbleGo, thirdSprite, "Bubble_Thi");
                            thirdSprite.transform.localPosition = BubbleEle.thirdBublePosition;
                        }

                        // The battery and, when shown, the sight line are recoloured to match the
                        // new current bubble's kind.
                        batteryVGo.GetComponent<BatteryPlayVEle>().SetColor(playerSprite.GetComponent<BubbleEle>().kind);
                        if (isDrawLineOfSight)
                        {
                            batteryPlayLineVEle.SetColor(playerSprite.GetComponent<BubbleEle>().kind);
                        }
                        if (CommonSetting.Instance.IsSound)
                        {
                            AudioSource.PlayClipAtPoint(Res.AudioClips["change_bubble"], gameContainer.transform.position);
                        }
                    }
                }
                else
                {
                    if (CommonSetting.Instance.ShootType == 1)
                    {
                        if (cursorGo.transform.localPosition.y >= -180f && cursorGo.transform.localPosition.y <= 345f)
                        {
                            if (playerSprite != null)
                            {
                                // R is the straight-line distance from the current bubble to the
                                // cursor in the shared local space.
                                float R = Mathf.Sqrt(
                                (cursorGo.transform.localPosition.y - playerSprite.transform.localPosition.y)
                                * (cursorGo.transform.localPosition.y - playerSprite.transform.localPosition.y)
                                + (cursorGo.transform.localPosition.x - playerSprite.transform.localPosition.x)
                                * (cursorGo.transform.localPosition.x - playerSprite.transform.localPosition.x));


                                // A cursor exactly on the bubble gives R of 0, so angle falls back
                                // to 0 instead of dividing by zero.
                                if (R <= 0)
                                {
                                    angle = 0;
                                }
                                else
                                {
                                    // Acos of dx / R gives an angle from 0 to PI measured from the
                                    // positive x axis. Only the sign of dx decides left or right.
                                    // Example: dx = 0 gives PI/2, and dx = -R/√2 gives 3PI/4.
                                    angle = Mathf.Acos((cursorGo.transform.localPosition.x - playerSprite.transform.localPosition.x) / R);
                                }

                                // The battery's z rotation in degrees is the aim angle minus PI/2,
                                // so straight up is 0°. Example: angle 3PI/4 gives (3PI/4 - PI/2)
                                // * 180 / PI = 45°.
                                batteryVGo.transform.localEulerAngles = new Vector3(0f, 0f, Convert.ToSingle((angle - Mathf.PI / 2) * 180 / Mathf.PI));
                                // Setting fire here is what makes later releases, OnShoot and the
                                // booster methods return early until the flag is cleared.
                                fire = true;
                                if (CommonSetting.Instance.IsSound)
                                {
                                    AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_shoot"], gameContainer.transform.position);
                                }

                                // Every shot costs 100 points, and the score is floored at 0.
                                // Example: 60 goes to -40, then is clamped to 0.
                                CurSceneLevelData.Score -= 100;
                                if (CurSceneLevelData.Score <= 0)
                                {
                                    CurSceneLevelData.Score = 0;
                                }

                                // A positive unAddNum is used up in place of counting the shot.
                                // Example: with unAddNum 2, the next two shots leave shootNum
                                // unchanged.
                                if (unAddNum > 0)
                                {
                                    unAddNum--;
                                }
                                else
                                {
                                    shootNum++;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fires the current bubble along the angle already set, with no cursor checks. It uses the
        /// same guards, score cost and shot counting as the release path in OnReleased.
        /// </summary>
        protected void OnShoot()
        {
            if (fire == false)
            {
                if (hasPlayedEffect || isFireForbiddenByRole)
                {
                    return;
                }

                if (playerSprite != null)
                {
                    fire = true;
                    if (CommonSetting.Instance.IsSound)
                    {
                        AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_shoot"], gameContainer.transform.position);
                    }

                    CurSceneLevelData.Score -= 100;
                    if (CurSceneLevelData.Score <= 0)
                    {
                        CurSceneLevelData.Score = 0;
                    }

                    if (unAddNum > 0)
                    {
                        unAddNum--;
                    }
                    else
                    {
                        shootNum++;
                    }
                }
            }
        }

        /// <summary>
        /// Turns the current bubble into a Bomb before firing. Nothing happens while a shot is in
        /// flight, when there is no current bubble, or when it is already a Bomb. In those cases no
        /// booster is spent.
        /// </summary>
        protected void BobmoUsed()
        {
            if (fire == true)
            {
                return;
            }

            if (playerSprite != null && playerSprite.GetComponent<BubbleEle>().kind != BubbleKind.Bomb)
            {
                playerSprite.gameObject.SetActive(false);
                UnityEngine.Object.Destroy(playerSprite);
                // The replacement bubble takes the current aim angle as its MoveAngle, so it flies
                // the same way the destroyed one would have.
                playerSprite = UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                BubbleEle BubbleScript_2 = playerSprite.GetComponent<BubbleEle>();
                BubbleScript_2.Initialize(-1, -1, BubbleKind.Bomb, false, false, false);
                playerSprite.GetComponent<BubbleEle>().MoveAngle = angle;
                Extension.AddGo(batteryAndBubbleGo.gameObject, playerSprite, "Bubble_Cur");
                playerSprite.transform.localPosition = BubbleEle.curBublePosition;
                batteryPlayVEle.SetColor(BubbleScript_2.kind);
                // The booster count is lowered and pushed to its button. This method does not
                // check the count itself.
                bobmoNum--;
                propBobmoGo.GetComponent<PropBtnEle>().SetCount(bobmoNum);

                if (isDrawLineOfSight)
                {
                    batteryPlayLineVEle.SetColor(playerSprite.GetComponent<BubbleEle>().kind);
                }
            }
        }

        /// <summary>
        /// Same flow as BobmoUsed, but the bubble becomes Special and baidaNum is spent. The same
        /// Special kind is what "A" produces in level rows.
        /// </summary>
        protected void BaidaUsed()
        {
            if (fire == true)
            {
                return;
            }

            if (playerSprite != null && playerSprite.GetComponent<BubbleEle>().kind != BubbleKind.Special)
            {
                playerSprite.gameObject.SetActive(false);
                UnityEngine.Object.Destroy(playerSprite);
                playerSprite = UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                BubbleEle BubbleScript_2 = playerSprite.GetComponent<BubbleEle>();
                BubbleScript_2.Initialize(-1, -1, BubbleKind.Special, false, false, false);
                playerSprite.GetComponent<BubbleEle>().MoveAngle = angle;
                Extension.AddGo(batteryAndBubbleGo.gameObject, playerSprite, "Bubble_Cur");
                playerSprite.transform.localPosition = BubbleEle.curBublePosition;
                batteryPlayVEle.SetColor(BubbleScript_2.kind);
                baidaNum--;
                propBaidaGo.GetComponent<PropBtnEle>().SetCount(baidaNum);

                if (isDrawLineOfSight)
                {
                    batteryPlayLineVEle.SetColor(playerSprite.GetComponent<BubbleEle>().kind);
                }
            }
        }

        /// <summary>
        /// Same flow as BobmoUsed, but the bubble becomes IronBall and ironBallNum is spent. If the
        /// current bubble is already an IronBall, nothing is charged.
        /// </summary>
        protected void IronBallUsed()
        {
            if (fire == true)
            {
                return;
            }

            if (playerSprite != null && playerSprite.GetComponent<BubbleEle>().kind != BubbleKind.IronBall)
            {
                playerSprite.gameObject.SetActive(false);
                UnityEngine.Object.Destroy(playerSprite);
                playerSprite = UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                BubbleEle BubbleScript_2 = playerSprite.GetComponent<BubbleEle>();
                BubbleScript_2.Initialize(-1, -1, BubbleKind.IronBall, false, false, false);
                playerSprite.GetComponent<BubbleEle>().MoveAngle = angle;
                Extension.AddGo(batteryAndBubbleGo.gameObject, playerSprite, "Bubble_Cur");
                playerSprite.transform.localPosition = BubbleEle.curBublePosition;
                batteryPlayVEle.SetColor(BubbleScript_2.kind);
                ironBallNum--;
                propIronBallGo.GetComponent<PropBtnEle>().SetCount(ironBallNum);

                if (isDrawLineOfSight)
                {
                    batteryPlayLineVEle.SetColor(playerSprite.GetComponent<BubbleEle>().kind);
                }
            }
        }

        /// <summary>
        /// Same flow as BobmoUsed, but the bubble becomes ElectricEffect and lightningNum is spent.
        /// That is the same kind that "E" places in level rows.
        /// </summary>
        protected void LightningUsed()
        {
            if (fire == true)
            {
                return;
            }

            if (playerSprite != null && playerSprite.GetComponent<BubbleEle>().kind != BubbleKind.ElectricEffect)
            {
                playerSprite.gameObject.SetActive(false);
                UnityEngine.Object.Destroy(playerSprite);
                playerSprite = UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                BubbleEle BubbleScript_2 = playerSprite.GetComponent<BubbleEle>();
                BubbleScript_2.Initialize(-1, -1, BubbleKind.ElectricEffect, false, false, false);
                playerSprite.GetComponent<BubbleEle>().MoveAngle = angle;
                Extension.AddGo(batteryAndBubbleGo.gameObject, playerSprite, "Bubble_Cur");
                playerSprite.transform.localPosition = BubbleEle.curBublePosition;
                batteryPlayVEle.SetColor(BubbleScript_2.kind);
                lightningNum--;
                propLightningGo.GetComponent<PropBtnEle>().SetCount(lightningNum);

                if (isDrawLineOfSight)
                {
                    batteryPlayLineVEle.SetColor(playerSprite.GetComponent<BubbleEle>().kind);
                }
            }
        }

        /// <summary>
        /// Hands the player's current coin total to the money display as its target value.
        /// </summary>
        private void CoinRefresh()
        {
            moneyEle.tarNumber = PlayerData.Instance.Coins;
        }

        /// <summary>
        /// Adds nothing beyond the base pause-release handling.
        /// </summary>
        protected override void OnPauseRelease(GameObject go)
        {
            base.OnPauseRelease(go);
        }

        /// <summary>
        /// Builds the starting grid from levelData.Rows. Rows are split on ';' and each character
        /// of a row fills one column. An empty row leaves that whole row null.
        /// </summary>
        private void HandExsitBubble()
        {
            // A jagged array of GRID_Y_SIZE rows, each with GRID_X_SIZE slots. A null slot means
            // no bubble is there.
            ExsitBubble = new GameObject[GRID_Y_SIZE][];

            for (int i = 0; i < GRID_Y_SIZE; i++)
            {
                ExsitBubble[i] = new GameObject[GRID_X_SIZE];
            }

            // Daily challenges skip this lookup and use whatever levelData already holds. Classic
            // levels load it by scene and level serial.
            if (isDailyChallenge == false)
            {
                levelData = ClassicSceneLevelData.Instance.LevelDataGet(CurSceneData.SceneSerial, CurSceneLevelData.LevelSerial);
            }

            // Row i of the grid is the i-th ';'-separated segment, so the segment count must not
            // exceed GRID_Y_SIZE.
            string[] ArrayRows = levelData.Rows.Split(';');

            for (int i = 0; i < ArrayRows.Length; i++)
            {
                string cr_row = ArrayRows[i];

                if (cr_row == null)
                {
                    cr_row = string.Empty;
                }

                // Substring(j, 1) reads one character per column, so any non-empty row must be at
                // least GRID_X_SIZE characters long.
                for (int j = 0; j < GRID_X_SIZE; j++)
                {
                    if (cr_row != string.Empty)
                    {
                        // Uppercase letters give plain bubbles of a kind. Lowercase letters give
                        // the same colour kinds with the first flag set to true. Any other
                        // character, such as a filler, leaves the slot null.
                        switch (cr_row.Substring(j, 1))
                        {
                            case "Y":
                                ExsitBubble[i][j] = UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                                BubbleEle BubbleScript_4 = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                BubbleScript_4.Initialize(i, j, BubbleKind.Yellow, false, false, false);
                                break;
                            case "R":
                                ExsitBubble[i][j] = UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                                BubbleEle BubbleScript_5 = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                BubbleScript_5.Initialize(i, j, BubbleKind.Red, false, false, false);
                                break;
                            case "B":
                                ExsitBubble[i][j] = UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                                BubbleEle BubbleScript_6 = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                BubbleScript_6.Initialize(i, j, BubbleKind.Blue, false, false, false);
                                break;
                            case "G":
                                ExsitBubble[i][j] = UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                                BubbleEle BubbleScript_7 = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                BubbleScript_7.Initialize(i, j, BubbleKind.Green, false, false, false);
                                break;
                            case "D":
                                ExsitBubble[i][j] = UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                                BubbleEle BubbleScript_8 = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                BubbleScript_8.Initialize(i, j, BubbleKind.Dark, false, false, false);
                                break;
                            case "P":
                                ExsitBubble[i][j] = UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                                BubbleEle BubbleScript_9 = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                BubbleScript_9.Initialize(i, j, BubbleKind.Purple, false, false, false);
                                break;
                            case "O":
                                ExsitBubble[i][j] = UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                                BubbleEle BubbleScript_10 = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                BubbleScript_10.Initialize(i, j, BubbleKind.Orange, false, false, false);
                                break;
                            case "X":
                                ExsitBubble[i][j] = UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                                BubbleEle BubbleScript_11 = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                BubbleScript_11.Initialize(i, j, BubbleKind.LightBlue, false, false, false);
                                break;
                            case "Z":
                                ExsitBubble[i][j] = UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                                BubbleEle BubbleScript_12 = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                BubbleScript_12.Initialize(i, j, BubbleKind.LightRed, false, false, false);
                                break;
                            case "I":
                                ExsitBubble[i][j] = UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                                BubbleEle BubbleScript_13 = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                BubbleScript_13.Initialize(i, j, BubbleKind.Money, false, false, false);
                                break;
                            case "A":
                                ExsitBubble[i][j] = UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                                BubbleEle BubbleScript_14 = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                BubbleScript_14.Initialize(i, j, BubbleKind.Special, false, false, false);
                                break;
                            case "E":
                                ExsitBubble[i][j] = UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                                BubbleEle BubbleScript_15 = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                BubbleScript_15.Initialize(i, j, BubbleKind.ElectricEffect, false, false, false);
                                break;
                            case "C":
                                ExsitBubble[i][j] = UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                                BubbleEle BubbleScript_16 = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                BubbleScript_16.Initialize(i, j, BubbleKind.Air, false, false, false);
                                break;
                            case "W":
                                ExsitBubble[i][j] = UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                                BubbleEle BubbleScript_17 = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                BubbleScript_17.Initialize(i, j, BubbleKind.Wood, false, false, false);
                                break;
                            case "S":
                                ExsitBubble[i][j] = UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                                BubbleEle BubbleScript_18 = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                BubbleScript_18.Initialize(i, j, BubbleKind.Ice, false, false, false);
                                break;
                            // From here the lowercase variants repeat the colour kinds of their
                            // uppercase letters, with the first Initialize flag set to true.
                            case "y":
                                ExsitBubble[i][j] = UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                                BubbleEle BubbleScript_19 = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                BubbleScript_19.Initialize(i, j, BubbleKind.Yellow, true, false, false);
                                break;
                            case "r":
                                ExsitBubble[i][j] = UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                                BubbleEle BubbleScript_20 = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                BubbleScript_20.Initialize(i, j, BubbleKind.Red, true, false, false);
                                break;
                            case "b":
                                ExsitBubble[i][j] = UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                                BubbleEle BubbleScript_21 = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                BubbleScript_21.Initialize(i, j, BubbleKind.Blue, true, false, false);
                                break;
                            case "g":
                                ExsitBubble[i][j] = UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                                BubbleEle BubbleScript_22 = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                BubbleScript_22.Initialize(i, j, BubbleKind.Green, true, false, false);
                                break;
                            case "d":
                                ExsitBubble[i][j] = UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                                BubbleEle BubbleScript_23 = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                BubbleScript_23.Initialize(i, j, BubbleKind.Dark, true, false, false);
                                break;
                            case "p":
                                ExsitBubble[i][j] = UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                                BubbleEle BubbleScript_24 = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                BubbleScript_24.Initialize(i, j, BubbleKind.Purple, true, false, false);
                                break;
                            case "o":
                                ExsitBubble[i][j] = UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                                BubbleEle BubbleScript_25 = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                BubbleScript_25.Initialize(i, j, BubbleKind.Orange, true, false, false);
                                break;
                            case "x":
                                ExsitBubble[i][j] = UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                                BubbleEle BubbleScript_26 = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                BubbleScript_26.Initialize(i, j, BubbleKind.LightBlue, true, false, false);
                                break;
                            case "z":
                                ExsitBubble[i][j] = UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                                BubbleEle BubbleScript_27 = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                BubbleScript_27.Initialize(i, j, BubbleKind.LightRed, true, false, false);
                                break;
                        }

                        // Only filled slots are parented under the board container and named
                        // "B_row_col". Example: row 3, column 5 becomes "B_3_5".
                        if (ExsitBubble[i][j] != null)
                        {
                            Extension.AddGo(gameObjContainer.gameObject, ExsitBubble[i][j], "B_" + i + "_" + j);
                            // Rows sit 40 units apart downward. Even rows start at x -197 and odd
                            // rows at -176, with columns 44 apart. Example: row 1, column 2 is at
                            // (-176 + 88, -40) = (-88, -40). Row 0, column 0 is at (-197, 0).
                            ExsitBubble[i][j].transform.localPosition = (i % 2 == 0) ? new Vector2(-197 + j * 44, i * -40) : new Vector2(-176 + j * 44, i * -40);
                        }
                    }
                }
            }
            // Level progress flags are cleared so that results from an earlier level do not carry
            // into this one.
            ClassicGameConfig.LevelUp = false;
            ClassicGameConfig.LevelComplete = false;
            ClassicGameConfig.LevelPass = false;
            ClassicGameConfig.LevelDataSave = false;
        }

        /// <summary>
        /// Moves the board so that its lowest rows sit just above the danger line, then finishes
        /// setup. The board is tweened up if the target is higher than where it starts; otherwise
        /// it is placed directly.
        /// </summary>
        private void HandMove()
        {
            gameObjContainer.transform.localPosition = gameObjContainerIntialPosition;
            // Rows counts ';' segments, including empty ones, matching how HandExsitBubble indexes
            // rows.
            int Rows = levelData.Rows.Split(';').Length;
            // Example: danger line y -300, 10 rows and InitRows 2 give -300 - 22 + 12 * 40 = 158.
            gameObjContainerTarPosition = new Vector3(0f, dangrousLineGoPosition.y - 22f + (Rows + levelData.InitRows) * 40, 0f);  //危险线y和首行的差

            if (gameObjContainerTarPosition.y > gameObjContainerIntialPosition.y)
            {
                // SetSpeedBased makes 120 a speed in units per second, not a duration, so taller
                // boards take longer to scroll. HandMoveComplete runs when this tween ends.
                gameObjContainer.transform.DOLocalMoveY(gameObjContainerTarPosition.y, 120f).SetSpeedBased().OnComplete(HandMoveComplete);
                // Role, battery and props start pushed down by the same distance the board rises,
                // then tween back to their initial spots at the same speed. All four therefore
                // move together. Example: a rise of 158 starts the role 158 below its initial y.
                roleGo.transform.localPosition = roleGoIntialPosition - new Vector3(0f, gameObjContainerTarPosition.y - gameObjContainerIntialPosition.y, 0f);
                roleGo.transform.DOLocalMoveY(roleGoIntialPosition.y, 120f).SetSpeedBased();
                batteryAndBubbleGo.transform.localPosition = batteryAndBubbleGoIntialPosition - new Vector3(0f, gameObjContainerTarPosition.y - gameObjContainerIntialPosition.y, 0f);
                batteryAndBubbleGo.transform.DOLocalMoveY(batteryAndBubbleGoIntialPosition.y, 120f).SetSpeedBased();
                propContainerGo.transform.localPosition = propContainerGoIntialPosition - new Vector3(0f, gameObjContainerTarPosition.y - gameObjContainerIntialPosition.y, 0f);
                propContainerGo.transform.DOLocalMoveY(propContainerGoIntialPosition.y, 120f).SetSpeedBased();
            }
            else
            {
                // When no upward scroll is needed, everything snaps to its final place and
                // completion runs at once, in the same call.
                gameObjContainer.transform.localPosition = gameObjContainerTarPosition;
                roleGo.transform.localPosition = roleGoIntialPosition;
                batteryAndBubbleGo.transform.localPosition = batteryAndBubbleGoIntialPosition;
                propContainerGo.transform.localPosition = propContainerGoIntialPosition;
                HandMoveComplete();
            }
        }

        /// <summary>
        /// Final setup once the board is in place. It starts play, sets the sight line's
        /// visibility, runs the fall check, then runs BrethEffects with newBubble set to a top-row
        /// bubble if one qualifies.
        /// </summary>
        private void HandMoveComplete()
        {
            ClassicGameConfig.gameState = GameState.Playing;

            if (isDrawLineOfSight)
            {
                batteryPlayLineVGo.SetActive(true);
            }
            else
            {
                batteryPlayLineVGo.SetActive(false);
            }

            //自动判断下落气泡
            CheckFallBobble();

            // Scans row 0 from the left for the first bubble above y 460 in the container's parent
            // space. That is the container's y plus the bubble's local y. Example: container at
            // 500 and a row-0 bubble at 0 gives 500 > 460, so it is chosen.
            bool found = false;

            for (int i = 0; i < GRID_X_SIZE; i++)
            {
                if (ExsitBubble[0][i] != null)
                {
                    if (gameObjContainer.transform.localPosition.y + ExsitBubble[0][i].transform.localPosition.y > 460f)
                    {
                        newBubble = ExsitBubble[0][i];
                        found = true;
                    }

                    // The loop stops at the first match. If no bubble qualifies, newBubble keeps
                    // its earlier value, which this method clears after BrethEffects.
                    if (found)
                    {
                        break;
                    }
                }
            }

            // BrethEffects runs while newBubble still holds the bubble picked above. The field is
            // cleared right after.
            BrethEffects(6, 0.05f);
            newBubble = null;
        }
    }
}
