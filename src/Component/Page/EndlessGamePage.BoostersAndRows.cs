/*
 * Lets the player swap the loaded shooter bubble for a booster kind, builds the opening grid of an
 * endless round, and pushes the grid down when its lower rows run empty. The grid is the jagged
 * array ExsitBubble, indexed [row][column]. Even rows hold GRID_X_SIZE cells and odd rows one
 * fewer, and odd rows sit shifted right; this row parity decides both screen position and which
 * cells above count as neighbors. HandEndlessBubble fills rows by weighted dice rolls, repairs
 * clusters with CheckFallBobble and CheckInFallList, limits wood with CheckWoodHand, then places
 * the bubbles and runs BrethEffects. ResetExsitBubble watches a band of lower rows, and when that
 * band is empty HandNewBubble shifts every bubble down, then calls SetFirstRow and CheckFallBobble
 * until CheckFallBobble returns an empty list.
 */
using Assets.Scripts.Util;
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Component.Element;
using Object = UnityEngine.Object;
using DG.Tweening;
using Assets.Scripts.Data;

namespace Assets.Scripts.Component.Page
{
    public partial class EndlessGamePage : BaseGamePage
    {
        /// <summary>
        /// 使用泡沫炮弹
        /// </summary>
        protected void BobmoUsed()
        {
            // Does nothing while fire is set or when the loaded bubble is already a Bomb.
            // Otherwise the loaded bubble is replaced rather than retyped: a fresh Bubble prefab
            // becomes a Bomb, takes the aim angle, is parented as Bubble_Cur at the launcher
            // position, and the cannon is recolored. The bomb counter then drops by one and its
            // button shows the new count.
            if (fire) return;
            if (playerSprite != null)
            {
                if (playerSprite.GetComponent<BubbleEle>().kind != BubbleKind.Bomb)
                {
                    // Hidden first so it vanishes at once, because Unity's Destroy only removes
                    // the object at the end of the frame.
                    playerSprite.gameObject.SetActive(false);
                    Destroy(playerSprite);
                    playerSprite = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                    BubbleEle ele = playerSprite.GetComponent<BubbleEle>();
                    // Row and column -1 lie outside ExsitBubble, as this bubble sits on the
                    // launcher and not in the grid.
                    ele.Initialize(-1, -1, BubbleKind.Bomb, false, false);
                    // The new object must be given the current aim angle, because the destroyed
                    // bubble's angle is not carried over.
                    playerSprite.GetComponent<BubbleEle>().MoveAngle = angle;
                    gameContainer.gameObject.AddGo(playerSprite, "Bubble_Cur", string.Empty);
                    playerSprite.transform.localPosition = BubbleEle.curBublePosition;
                    batteryPlayVEle.SetColor(ele.kind);
                    bobmoNum--;
                    propBobmoGo.GetComponent<PropBtnEle>().SetCount(bobmoNum);
                    // The aim line is recolored only while it is drawn.
                    if (drawLineOfSight)
                    {
                        batteryPlayLineVEle.SetColor(playerSprite.GetComponent<BubbleEle>().kind);
                    }
                }
            }
        }

        /// <summary>
        /// 使用百搭
        /// </summary>
        protected void BaidaUsed()
        {
            // Same swap as BobmoUsed, here to the Special kind, and it spends baidaNum.
            if (fire) return;
            if (playerSprite != null)
            {
                if (playerSprite.GetComponent<BubbleEle>().kind != BubbleKind.Special)
                {
                    playerSprite.gameObject.SetActive(false);
                    Destroy(playerSprite);
                    playerSprite = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                    BubbleEle ele = playerSprite.GetComponent<BubbleEle>();
                    ele.Initialize(-1, -1, BubbleKind.Special, false, false);
                    playerSprite.GetComponent<BubbleEle>().MoveAngle = angle;
                    gameContainer.gameObject.AddGo(playerSprite, "Bubble_Cur", string.Empty);
                    playerSprite.transform.localPosition = BubbleEle.curBublePosition;
                    batteryPlayVEle.SetColor(ele.kind);
                    baidaNum--;
                    propBaidaGo.GetComponent<PropBtnEle>().SetCount(baidaNum);
                    if (drawLineOfSight)
                    {
                        batteryPlayLineVEle.SetColor(playerSprite.GetComponent<BubbleEle>().kind);
                    }
                }
            }
        }

        /// <summary>
        /// 使用铁球炮弹
        /// </summary>
        protected void IronBallUsed()
        {
            // Same swap as BobmoUsed, here to IronBall, and it spends ironBallNum.
            if (fire) return;
            if (playerSprite != null)
            {
                if (playerSprite.GetComponent<BubbleEle>().kind != BubbleKind.IronBall)
                {
                    playerSprite.gameObject.SetActive(false);
                    Destroy(playerSprite);
                    playerSprite = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                    BubbleEle ele = playerSprite.GetComponent<BubbleEle>();
                    ele.Initialize(-1, -1, BubbleKind.IronBall, false, false);
                    playerSprite.GetComponent<BubbleEle>().MoveAngle = angle;
                    gameContainer.gameObject.AddGo(playerSprite, "Bubble_Cur", string.Empty);
                    playerSprite.transform.localPosition = BubbleEle.curBublePosition;
                    batteryPlayVEle.SetColor(ele.kind);
                    ironBallNum--;
                    propIronBallGo.GetComponent<PropBtnEle>().SetCount(ironBallNum);
                    if (drawLineOfSight)
                    {
                        batteryPlayLineVEle.SetColor(playerSprite.GetComponent<BubbleEle>().kind);
                    }
                }
            }
        }

        /// <summary>
        /// Same swap as BobmoUsed, here to ElectricEffect, and it spends lightningNum.
        /// </summary>
        protected void LightningUsed()
        {
            if (fire) return;
            if (playerSprite != null)
            {
                if (playerSprite.GetComponent<BubbleEle>().kind != BubbleKind.ElectricEffect)
                {
                    playerSprite.gameObject.SetActive(false);
                    Destroy(playerSprite);
                    playerSprite = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                    BubbleEle ele = playerSprite.GetComponent<BubbleEle>();
                    ele.Initialize(-1, -1, BubbleKind.ElectricEffect, false, false);
                    playerSprite.GetComponent<BubbleEle>().MoveAngle = angle;
                    gameContainer.gameObject.AddGo(playerSprite, "Bubble_Cur", string.Empty);
                    playerSprite.transform.localPosition = BubbleEle.curBublePosition;
                    batteryPlayVEle.SetColor(ele.kind);
                    lightningNum--;
                    propLightningGo.GetComponent<PropBtnEle>().SetCount(lightningNum);
                    if (drawLineOfSight)
                    {
                        batteryPlayLineVEle.SetColor(playerSprite.GetComponent<BubbleEle>().kind);
                    }
                }
            }
        }




        /// <summary>
        /// Only forwards to the base class's pause-release handling.
        /// </summary>
        protected override void OnPauseRelease(GameObject go)
        {
            base.OnPauseRelease(go);
        }

        #region 关卡泡泡操作


        /// <summary>
        /// Builds the opening board. It draws the round's colors, fills all but the last ten rows
        /// by dice rolls, repairs clusters until CheckFallBobble returns an empty list, recolors
        /// wood that no longer passes CheckWoodHand, positions every bubble, and starts
        /// BrethEffects from the first bubble found below row 0.
        /// </summary>
        private void HandEndlessBubble()
        {
            // Colored bubbles take the chance the special kinds leave, so the six bands below
            // together span 0 to 100. Example: ele, air, coin, wood and ice at 5 each give
            // probabilityBubble 75.
            EndlessGameConfig.probabilityBubble = 100 - EndlessGameConfig.probabilityEle - EndlessGameConfig.probabilityAir - EndlessGameConfig.probabilityCoin - EndlessGameConfig.probabilityWood - EndlessGameConfig.probabilityIce;

            // Pool of nine colors from which the round's palette is drawn.
            allKind.Add(BubbleKind.Dark);
            allKind.Add(BubbleKind.Orange);
            allKind.Add(BubbleKind.Blue);
            allKind.Add(BubbleKind.Red);
            allKind.Add(BubbleKind.LightBlue);
            allKind.Add(BubbleKind.LightRed);
            allKind.Add(BubbleKind.Purple);
            allKind.Add(BubbleKind.Yellow);
            allKind.Add(BubbleKind.Green);

            // Every row gets GRID_X_SIZE slots, even odd rows; the last slot of an odd row is
            // never filled here.
            ExsitBubble = new GameObject[EndlessGameConfig.maxRow][];

            for (int i = 0; i < EndlessGameConfig.maxRow; i++)
            {
                ExsitBubble[i] = new GameObject[GRID_X_SIZE];
            }

            // Each pick is removed from allKind, so the palette has bubbleTypeColor distinct
            // colors. For example, 4 means 4 of the 9.
            for (int i = 0; i < EndlessGameConfig.bubbleTypeColor; i++)
            {
                BubbleKind kind = allKind[Random.Range(0, allKind.Count)];
                chooseKind.Add(kind);
                allKind.Remove(kind);
            }

            noHandTime = 0;

            // Rows alternate full and one-short widths by parity. The last ten of maxRow rows are
            // left empty.
            for (int i = 0; i < EndlessGameConfig.maxRow - 10; i++)
            {
                int maxRow;
                if (i % 2 == 0)
                {
                    maxRow = GRID_X_SIZE;
                }
                else
                {
                    maxRow = GRID_X_SIZE - 1;
                }

                for (int j = 0; j < maxRow; j++)
                {
                    //随机手动生成
                    int random = Random.Range(0, 100);

                    bool bubble = true;
                    // First roll: below probabilityNoHand the cell stays empty, noHandTime counts
                    // it, and the color chain is broken.
                    if (random < EndlessGameConfig.probabilityNoHand)
                    {
                        bubble = false;
                        noHandTime++;
                    }

                    if (bubble)
                    {
                        // Second roll picks the kind from consecutive bands in this order: color,
                        // electric, wood, air, coin, ice. With the example above these are color
                        // 0–74, electric 75–79, wood 80–84, air 85–89, coin 90–95 and ice 96–99.
                        random = Random.Range(0, 100);
                        if (random >= 0 && random < EndlessGameConfig.probabilityBubble)
                        {
                            // A color left in lastBubbleKind is copied into this cell, and the
                            // chain is used up. The special kinds in this test never stay in
                            // lastBubbleKind, because their branches reset it to Null.
                            if (lastBubbleKind != BubbleKind.Null && lastBubbleKind != BubbleKind.ElectricEffect && lastBubbleKind != BubbleKind.Bomb && lastBubbleKind != BubbleKind.Money && lastBubbleKind != BubbleKind.Wood && lastBubbleKind != BubbleKind.Ice)
                            {
                                ExsitBubble[i][j] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                                BubbleEle ele = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                ele.Initialize(i, j, lastBubbleKind);
                                lastBubbleKind = BubbleKind.Null;
                            }
                            else
                            {
                                // Values 0 to 5 pass, so about 6 in 100 freshly drawn colored
                                // bubbles start locked; copied colors never do.
                                bool bLock = (Random.Range(0, 100) <= 5);
                                ExsitBubble[i][j] = (GameObject)Object.Instantiate(Res.GameObjects["Bubble"]);
                                BubbleEle ele = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                ele.Initialize(i, j, chooseKind[Random.Range(0, chooseKind.Count)], bLock);
                                lastBubbleKind = ele.kind;
                            }

                            // Chain roll: below probabilitySame the next colored cell repeats this
                            // bubble's color; otherwise the chain ends. lastBubbleKind is not
                            // reset at a row start, so a chain can carry from the end of one row
                            // into the next.
                            int zhitiao = Random.Range(0, 100);
                            if (zhitiao < EndlessGameConfig.probabilitySame)
                            {
                                if (lastBubbleKind == BubbleKind.Null)
                                {
                                    lastBubbleKind = ExsitBubble[i][j].GetComponent<BubbleEle>().kind;
                                }
                            }
                            else
                            {
                                lastBubbleKind = BubbleKind.Null;
                            }
                        }
                        else if (random >= EndlessGameConfig.probabilityBubble && random < EndlessGameConfig.probabilityBubble + EndlessGameConfig.probabilityEle)
                        {
                            ExsitBubble[i][j] = (GameObject)Object.Instantiate(Res.GameObjects["Bubble"]);
                            BubbleEle ele = ExsitBubble[i][j].GetComponent<BubbleEle>();
                            ele.Initialize(i, j, BubbleKind.ElectricEffect);
                            lastBubbleKind = BubbleKind.Null;
                        }
                        else if (random >= EndlessGameConfig.probabilityBubble + EndlessGameConfig.probabilityEle && random < EndlessGameConfig.probabilityBubble + EndlessGameConfig.probabilityEle + EndlessGameConfig.probabilityWood)
                        {
                            // Wood goes in only where CheckWoodHand allows it; otherwise the cell
                            // gets an unlocked random palette color.
                            if (CheckWoodHand(i, j))
                            {
                                ExsitBubble[i][j] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                                BubbleEle ele = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                ele.Initialize(i, j, BubbleKind.Wood);
                            }
                            else
                            {
                                ExsitBubble[i][j] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                                BubbleEle ele = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                ele.Initialize(i, j, chooseKind[Random.Range(0, chooseKind.Count)]);
                            }
                            lastBubbleKind = BubbleKind.Null;
                        }
                        else if (random >= EndlessGameConfig.probabilityBubble + EndlessGameConfig.probabilityEle + EndlessGameConfig.probabilityWood && random < EndlessGameConfig.probabilityBubble + EndlessGameConfig.probabilityEle + EndlessGameConfig.probabilityWood + EndlessGameConfig.probabilityAir)
                        {
                            ExsitBubble[i][j] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                            BubbleEle ele = ExsitBubble[i][j].GetComponent<BubbleEle>();
                            ele.Initialize(i, j, BubbleKind.Air);
                            lastBubbleKind = BubbleKind.Null;
                        }
                        else if (random >= EndlessGameConfig.probabilityBubble + EndlessGameConfig.probabilityEle + EndlessGameConfig.probabilityWood + EndlessGameConfig.probabilityAir && random <= EndlessGameConfig.probabilityBubble + EndlessGameConfig.probabilityEle + EndlessGameConfig.probabilityWood + EndlessGameConfig.probabilityAir + EndlessGameConfig.probabilityCoin)
                        {
                            ExsitBubble[i][j] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                            BubbleEle ele = ExsitBubble[i][j].GetComponent<BubbleEle>();
                            ele.Initialize(i, j, BubbleKind.Money);
                            lastBubbleKind = BubbleKind.Null;
                        }
                        else if (random >= EndlessGameConfig.probabilityBubble + EndlessGameConfig.probabilityEle + EndlessGameConfig.probabilityWood + EndlessGameConfig.probabilityAir + EndlessGameConfig.probabilityCoin && random <= 100)
                        {
                            ExsitBubble[i][j] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                            BubbleEle ele = ExsitBubble[i][j].GetComponent<BubbleEle>();
                            ele.Initialize(i, j, BubbleKind.Ice);
                            lastBubbleKind = BubbleKind.Null;
                        }
                    }
                    else
                    {
                        lastBubbleKind = BubbleKind.Null;
                    }

                }
            }
            // Repair loop over the list CheckFallBobble returns; it runs until that list is empty.
            List<GameObject> ClusterBubble = CheckFallBobble();
            bool index = false;
            while (ClusterBubble.Count != 0)
            {
                index = false;
                // An upper neighbor is the cell in the row above in the same column, plus column -
                // 1 on even rows or column + 1 on odd rows. If any listed bubble has such a
                // neighbor that CheckInFallList reports as unlisted, the list is simply
                // recomputed.
                for (int i = 0; i < ClusterBubble.Count; i++)
                {
                    if (ClusterBubble[i].GetComponent<BubbleEle>().newGridX >= 1)
                    {
                        if (ClusterBubble[i].GetComponent<BubbleEle>().newGridX % 2 == 0)
                        {
                            if ((ExsitBubble[ClusterBubble[i].GetComponent<BubbleEle>().newGridX - 1][ClusterBubble[i].GetComponent<BubbleEle>().gridY] != null && CheckInFallList(ExsitBubble[ClusterBubble[i].GetComponent<BubbleEle>().newGridX - 1][ClusterBubble[i].GetComponent<BubbleEle>().gridY], ClusterBubble)) ||
                            (ClusterBubble[i].GetComponent<BubbleEle>().gridY >= 1 && ExsitBubble[ClusterBubble[i].GetComponent<BubbleEle>().newGridX - 1][ClusterBubble[i].GetComponent<BubbleEle>().gridY - 1] != null && CheckInFallList(ExsitBubble[ClusterBubble[i].GetComponent<BubbleEle>().newGridX - 1][ClusterBubble[i].GetComponent<BubbleEle>().gridY - 1], ClusterBubble)))
                            {
                                index = true;
                                break;
                            }
                        }
                        else
                        {
                            if ((ExsitBubble[ClusterBubble[i].GetComponent<BubbleEle>().newGridX - 1][ClusterBubble[i].GetComponent<BubbleEle>().gridY] != null && CheckInFallList(ExsitBubble[ClusterBubble[i].GetComponent<BubbleEle>().newGridX - 1][ClusterBubble[i].GetComponent<BubbleEle>().gridY], ClusterBubble)) ||
                            (ClusterBubble[i].GetComponent<BubbleEle>().gridY < (GRID_X_SIZE - 1) && ExsitBubble[ClusterBubble[i].GetComponent<BubbleEle>().newGridX - 1][ClusterBubble[i].GetComponent<BubbleEle>().gridY + 1] != null && CheckInFallList(ExsitBubble[ClusterBubble[i].GetComponent<BubbleEle>().newGridX - 1][ClusterBubble[i].GetComponent<BubbleEle>().gridY + 1], ClusterBubble)))
                            {
                                index = true;
                                break;
                            }
                        }


                    }
                }
                if (index)
                {
                    ClusterBubble = CheckFallBobble();
                }
                else
                {
                    // Otherwise, each listed bubble below row 0 in column 9 is destroyed and its
                    // slot nulled. Any other listed bubble gets a copy of its own kind placed in
                    // the empty cell straight above it. Then the list is recomputed.
                    for (int i = 0; i < ClusterBubble.Count; i++)
                    {
                        if (ClusterBubble[i].GetComponent<BubbleEle>().newGridX >= 1)
                        {
                            if (ClusterBubble[i].GetComponent<BubbleEle>().gridY == 9)
                            {
                                ExsitBubble[ClusterBubble[i].GetComponent<BubbleEle>().newGridX][ClusterBubble[i].GetComponent<BubbleEle>().gridY].SetActive(false);
                                Destroy(ExsitBubble[ClusterBubble[i].GetComponent<BubbleEle>().newGridX][ClusterBubble[i].GetComponent<BubbleEle>().gridY]);
                                ExsitBubble[ClusterBubble[i].GetComponent<BubbleEle>().newGridX][ClusterBubble[i].GetComponent<BubbleEle>().gridY] = null;
                            }
                            else
                            {
                                if (ExsitBubble[ClusterBubble[i].GetComponent<BubbleEle>().newGridX - 1][ClusterBubble[i].GetComponent<BubbleEle>().gridY] == null)
                                {
                                    ExsitBubble[ClusterBubble[i].GetComponent<BubbleEle>().newGridX - 1][ClusterBubble[i].GetComponent<BubbleEle>().gridY] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                                    BubbleEle ele = ExsitBubble[ClusterBubble[i].GetComponent<BubbleEle>().newGridX - 1][ClusterBubble[i].GetComponent<BubbleEle>().gridY].GetComponent<BubbleEle>();
                                    ele.Initialize(ClusterBubble[i].GetComponent<BubbleEle>().gridX - 1, ClusterBubble[i].GetComponent<BubbleEle>().gridY, ClusterBubble[i].GetComponent<BubbleEle>().kind);
                                }
                            }
                        }
                    }
                    ClusterBubble = CheckFallBobble();
                }
            }


            // Rechecks each wood bubble against the completed grid. One that now fails
            // CheckWoodHand becomes a random palette color, and SetBubble redraws it.
            for (int i = 0; i < GRID_Y_SIZE; i++)
            {
                for (int j = 0; j < GRID_X_SIZE; j++)
                {
                    if (ExsitBubble[i][j] != null && ExsitBubble[i][j].GetComponent<BubbleEle>().kind == BubbleKind.Wood && !CheckWoodHand(i, j))
                    {
                        ExsitBubble[i][j].GetComponent<BubbleEle>().kind = chooseKind[Random.Range(0, chooseKind.Count)];
                        ExsitBubble[i][j].GetComponent<BubbleEle>().SetBubble();
                    }
                }
            }

            for (int i = 0; i < GRID_Y_SIZE; i++)
            {
                for (int j = 0; j < GRID_X_SIZE; j++)
                {
                    if (ExsitBubble[i][j] != null)
                    {
                        // Each bubble is named B_row_col under gameObjContainer. Columns are 44
                        // units apart, rows step 40 units down, and odd rows start 21 units
                        // further right. Example: row 0, column 2 sits at (-109, 0); row 1, column
                        // 2 at (-88, -40).
                        gameObjContainer.gameObject.AddGo(ExsitBubble[i][j], "B_" + i + "_" + j, string.Empty);
                        if (i % 2 == 0)
                        {
                            ExsitBubble[i][j].transform.localPosition = new Vector2(-197 + j * 44, i * -40);
                        }
                        else
                        {
                            ExsitBubble[i][j].transform.localPosition = new Vector2(-176 + j * 44, i * -40);
                        }
                    }
                }
            }



            CheckFallBobble();

            // Takes the first bubble in row-major order from row 1 on. newBubble holds it only for
            // the BrethEffects call and is cleared right after.
            bool stop = false;
            for (int i = 1; i < GRID_Y_SIZE; i++)
            {
                for (int j = 0; j < GRID_X_SIZE; j++)
                {
                    if (ExsitBubble[i][j] != null)
                    {
                        newBubble = ExsitBubble[i][j];
                        stop = true;
                        if (stop)
                            break;
                    }
                }
                if (stop)
                    break;
            }
            BrethEffects(6, .05f);
            newBubble = null;
        }


        /// <summary>
        /// Returns false when FallList holds a bubble at the same newGridX and gridY, and true when
        /// none matches, so true means "not listed". An empty list gives true. Matching is by grid
        /// position, not by object identity.
        /// </summary>
        private bool CheckInFallList(GameObject bubble, List<GameObject> FallList)
        {
            for (int i = 0; i < FallList.Count; i++)
            {
                if (FallList[i].GetComponent<BubbleEle>().newGridX == bubble.GetComponent<BubbleEle>().newGridX && FallList[i].GetComponent<BubbleEle>().gridY == bubble.GetComponent<BubbleEle>().gridY)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Tells whether wood may sit at row x, column y. It returns false if wood lies anywhere in
        /// the up to three rows above, each scanned across its parity width, or in the left
        /// neighbor of the same row. Example: x = 5 scans rows 4, 3, 2, while x = 1 scans only row
        /// 0. Row x itself is skipped in the first loop and handled by the column loops.
        /// </summary>
        private bool CheckWoodHand(int x, int y)
        {
            int i = x;
            int j = y;
            for (int m = i; m >= (i > 3 ? i - 3 : 0); m--)
            {
                for (int n = 0; n < (m % 2 == 0 ? GRID_X_SIZE : GRID_X_SIZE - 1); n++)
                {
                    if (m == i)
                    {
                        continue;
                    }
                    else
                    {
                        if (ExsitBubble[m][n] != null && ExsitBubble[m][n].GetComponent<BubbleEle>().kind == BubbleKind.Wood)
                        {
                            return false;
                        }
                    }
                }
            }
            // Walks from y down to y - 1, clamped at 0, skipping y itself; for y = 0 nothing is
            // checked.
            for (int m = j; m >= (j > 1 ? j - 1 : 0); m--)
            {
                if (m == j)
                {
                    continue;
                }
                else
                {
                    if (ExsitBubble[i][m] != null && ExsitBubble[i][m].GetComponent<BubbleEle>().kind == BubbleKind.Wood)
                    {
                        return false;
                    }
                }
            }
            // a is the width of row i (GRID_X_SIZE on even rows, one less on odd) and serves as
            // the limit of the rightward scan.
            int a = (i % 2 == 0 ? GRID_X_SIZE : GRID_X_SIZE - 1);
            for (int m = j; m < (m + 1 < a ? j + 1 : a); m++)
            {
                if (m == j)
                {
                    continue;
                }
                else
                {
                    if (ExsitBubble[i][m] != null && ExsitBubble[i][m].GetComponent<BubbleEle>().kind == BubbleKind.Wood)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        #endregion




        /// <summary>
        /// Refills only when fire is not set and every row from GRID_Y_SIZE - 10 down to
        /// GRID_Y_SIZE - 10 - handRow is empty; any bubble found there ends the check. Example:
        /// with GRID_Y_SIZE - 10 = 12 and handRow 2, it scans rows 12, 11 and 10. restCheck stays
        /// raised until HandNewBubble clears it.
        /// </summary>
        private void ResetExsitBubble()
        {
            if (fire)
                return;

            for (int i = GRID_Y_SIZE - 10; i >= GRID_Y_SIZE - 10 - handRow; i--)
            {
                for (int j = 0; j < GRID_X_SIZE; j++)
                {
                    if (ExsitBubble[i][j] != null)
                        return;
                }
            }
            
            restCheck = true;
            HandNewBubble();
        }


        /// <summary>
        /// Pushes the board down by handRow + moreHandRow rows. moreHandRow counts the empty rows
        /// directly above the band ResetExsitBubble checked, stopping at the first row that holds a
        /// bubble, so those gaps close in the same push.
        /// </summary>
        private void HandNewBubble()
        {
            moreHandRow = 0;
            bool isfull = false;
            for (int i = GRID_Y_SIZE - 10 - handRow - 1; i >= 0; i--)
            {
                isfull = false;
                for (int j = 0; j < (i % 2 == 0 ? GRID_X_SIZE : GRID_X_SIZE - 1); j++)
                {
                    if (ExsitBubble[i][j] == null)
                        continue;

                    isfull = true;
                    break;
                }

                if (isfull)//不是空行
                    break;

                moreHandRow++;
            }


            // Rounded up to even so the extra rows never flip a bubble's row parity, which sets
            // its width, x offset and neighbor columns. Example: rows 9 and 8 empty with row 7
            // filled gives 2; a single empty row gives 1, rounded to 2.
            if (moreHandRow % 2 != 0)
            {
                moreHandRow++;
            }


            // Walks from the lowest row upward, so a destination cell's own bubble has already
            // moved out before another moves in. A bubble moves only if its target cell is null.
            // Only newGridX is rewritten; gridX keeps its old value.
            for (int i = GRID_Y_SIZE - 10; i >= 0; i--)
            {
                for (int j = 0; j < GRID_X_SIZE; j++)
                {
                    if (ExsitBubble[i][j] != null && ExsitBubble[i + handRow + moreHandRow][j] == null)
                    {
                        ExsitBubble[i + handRow + moreHandRow][j] = ExsitBubble[i][j];
                        ExsitBubble[i + handRow + moreHandRow][j].GetComponent<BubbleEle>().newGridX = i + handRow + moreHandRow;
                        ExsitBubble[i][j] = null;
                    }
                }
            }
           
            // pushTime counts pushes, and rowMarkIndex adds up the total rows shifted.
            pushTime++;
            
            rowMarkIndex +=  handRow + moreHandRow;

            SetFirstRow();
            // Index counts the extra SetFirstRow passes needed before CheckFallBobble returns an
            // empty list.
            int Index = 0;
            List<GameObject> ClusterBubble = CheckFallBobble();
            while (ClusterBubble.Count != 0)
            {
                SetFirstRow();//防止没有连接的炸弹球边上的球不会掉落
                ClusterBubble = CheckFallBobble();
                Index++;
            }

            // Both flags are cleared once the push has settled.
            checkAllIn = false;
            restCheck = false;
        }


    }
}
