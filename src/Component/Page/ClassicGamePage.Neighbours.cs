/*
 * Handles board analysis for the classic mode: it picks the colour of the next shot bubble, finds
 * hex-grid neighbours, flood-fills matching groups and unsupported bubbles, bounces the moving
 * shot off the side walls, detects contact, and places a bubble in the top row. All searches work
 * on the shared ExsitBubble grid, indexed as [newGridX][gridY], with newGridX bounded by
 * GRID_Y_SIZE and gridY by GRID_X_SIZE. Each search clears a per-bubble flag (destroyChecked or
 * fallChecked) before it starts, so it can use that flag as its visited mark. CheckSpriteCollision
 * leaves localPositionNext and collisionBubbleSprite set, and AddLeaveBubble later reads
 * localPositionNext.
 */
using Assets.Scripts.Component.Element;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Component.Page
{
    public partial class ClassicGamePage : BaseGamePage
    {
        /// <summary>
        /// 盘里存在的颜色种类
        /// </summary>
        private List<BubbleKind> CountBoardBubbles()
        {
            // Gathers the distinct colour kinds of bubbles lying low enough on screen, scanning
            // rows from the last index back toward row 0; few records whether any bubble passed
            // the height test at all.
            List<BubbleKind> list = new List<BubbleKind>();
            GameObject exsitBubbleGo;
            bool few = false;
            int layer = 0;
            // The scan stops once six rows holding at least one bubble have been seen; empty rows
            // do not count toward the six.
            for (int i = GRID_Y_SIZE - 1; i >= 0; i--)
            {
                bool same = false;
                for (int j = 0; j < GRID_X_SIZE; j++)
                {
                    exsitBubbleGo = ExsitBubble[i][j];
                    bool ok = exsitBubbleGo != null;
                    if (ok)
                    {
                        // same marks the row as occupied for the six-row limit, whatever the
                        // bubble's height.
                        same = true;
                        // Because && binds tighter than ||, this reads: screen y at most 362, or
                        // screen y below 400 while startLineEffect or bubbleLyrNeedDown is set.
                        // Screen y is the bubble's local y plus the container's local y.
                        if (exsitBubbleGo.transform.localPosition.y + gameObjContainer.transform.localPosition.y <= 362
                            || exsitBubbleGo.transform.localPosition.y + gameObjContainer.transform.localPosition.y < 400
                        && (startLineEffect || bubbleLyrNeedDown))
                        {
                            few = true;
                            BubbleEle item = exsitBubbleGo.GetComponent<BubbleEle>();
                            // Special is not in this exclusion list, so it can be returned;
                            // GetBubbleKind deals with a list holding only Special.
                            if (
                                item.kind != BubbleKind.ElectricEffect
                                && item.kind != BubbleKind.Bomb
                                && item.kind != BubbleKind.Money
                                && item.kind != BubbleKind.Air
                                && item.kind != BubbleKind.Wood
                                && item.kind != BubbleKind.IronBall
                                && item.kind != BubbleKind.Ice
                                && !list.Contains(item.kind))
                            {
                                list.Add(item.kind);
                            }
                        }
                    }
                }
                if (same)
                {
                    layer++;
                }
                if (layer >= 6)
                {
                    break;
                }
            }
            // If bubbles passed the height test but none had a plain colour, Green is returned so
            // the list is not empty.
            if (list.Count == 0 && few)
            {
                list.Add(BubbleKind.Green);
            }
            return list;
        }
        /// <summary>
        /// 创建发射泡泡颜色,自动补充是否是特殊情况
        /// </summary>
        private BubbleKind GetBubbleKind()
        {
            // The shot colour comes from the colours CountBoardBubbles found near the bottom. An
            // empty list falls through to Green at the end.
            List<BubbleKind> list = CountBoardBubbles();
            if (list.Count != 0)
            {
                // With the bt4 battery, roll 0..99 against the configured effect value times
                // bt4GeneratePropScale, and only while bt4GenerateCount is below 5. For example, a
                // product of 10 lets rolls 0-9 pass, one time in ten. A pass then gives Special or
                // Bomb with equal chance.
                if (batteryType == BatteryType.bt4 && UnityEngine.Random.Range(0, 100) < RoleBatteryConfig.BatteryEffectValue[batteryType] * bt4GeneratePropScale && bt4GenerateCount < 5)
                {
                    if (UnityEngine.Random.Range(0, 100) < 50)
                    {
                        return BubbleKind.Special;
                    }
                    return BubbleKind.Bomb;
                }
                bool ok = false;
                // ok becomes true as soon as one entry other than Special is found.
                foreach (BubbleKind item in list)
                {
                    if (item != BubbleKind.Special)
                    {
                        ok = true;
                        break;
                    }
                }
                if (!ok)
                {
                    // Once toHandKind holds a kind, later calls return that same kind until it is
                    // set back to Null.
                    if (toHandKind == BubbleKind.Null)
                    {
                        // The int overload of Random.Range excludes its upper bound, so this
                        // yields 0..8. Index 8 falls to default (Blue), and each of the nine kinds
                        // has a one-in-nine chance.
                        int randomIndex = UnityEngine.Random.Range(0, 9);
                        switch (randomIndex)
                        {
                            case 0:
                                toHandKind = BubbleKind.Green;
                                break;
                            case 1:
                                toHandKind = BubbleKind.Yellow;
                                break;
                            case 2:
                                toHandKind = BubbleKind.Red;
                                break;
                            case 3:
                                toHandKind = BubbleKind.LightBlue;
                                break;
                            case 4:
                                toHandKind = BubbleKind.LightRed;
                                break;
                            case 5:
                                toHandKind = BubbleKind.Orange;
                                break;
                            case 6:
                                toHandKind = BubbleKind.Purple;
                                break;
                            case 7:
                                toHandKind = BubbleKind.Dark;
                                break;
                            default:
                                toHandKind = BubbleKind.Blue;
                                break;
                        }
                    }
                    return toHandKind;
                }
                BubbleKind bubbleKind = BubbleKind.Null;
                // The draw repeats until it gets an entry that is neither Null nor Special. The
                // check above has already found at least one entry that is not Special.
                while (bubbleKind == BubbleKind.Null || bubbleKind == BubbleKind.Special)
                {
                    bubbleKind = list[UnityEngine.Random.Range(0, list.Count)];
                }
                return bubbleKind;
            }
            return BubbleKind.Green;
        }
        public List<GameObject> GetSameKindNeighbors(GameObject ABobbleSprite)
        {
            // Builds the group connected to the given bubble that shares its kind. The list is
            // seeded with the bubble found at the sprite's own grid cell.
            GameObject bubble = ExsitBubble[ABobbleSprite.GetComponent<BubbleEle>().newGridX][ABobbleSprite.GetComponent<BubbleEle>().gridY];
            List<GameObject> list = new List<GameObject>();
            // Clearing destroyChecked on every bubble must happen first, because the recursive
            // fill treats a set flag as already visited. Only the bubble at the sprite's cell is
            // pre-marked and added.
            for (int i = 0; i < GRID_Y_SIZE; i++)
            {
                for (int j = 0; j < GRID_X_SIZE; j++)
                {
                    bubble = ExsitBubble[i][j];
                    if (bubble != null)
                    {
                        bubble.GetComponent<BubbleEle>().destroyChecked = false;
                        if (i == ABobbleSprite.GetComponent<BubbleEle>().newGridX && j == ABobbleSprite.GetComponent<BubbleEle>().gridY)
                        {
                            bubble.GetComponent<BubbleEle>().destroyChecked = true;
                            list.Add(bubble);
                        }
                    }
                }
            }
            // The fill starts from the sprite's cell, using the sprite's own kind and order index
            // 0.
            GetSameKindNeighbors(list, ABobbleSprite.GetComponent<BubbleEle>().newGridX, ABobbleSprite.GetComponent<BubbleEle>().gridY, ABobbleSprite.GetComponent<BubbleEle>().kind, 0);
            return list;
        }
        private List<GameObject> GetSameKindNeighbors(GameObject ABobbleSprite, BubbleKind kind)
        {
            // Same as the overload above, except that the fill matches the supplied kind rather
            // than the sprite's own kind.
            GameObject bubble = ExsitBubble[ABobbleSprite.GetComponent<BubbleEle>().newGridX][ABobbleSprite.GetComponent<BubbleEle>().gridY];
            List<GameObject> list = new List<GameObject>();
            for (int i = 0; i < GRID_Y_SIZE; i++)
            {
                for (int j = 0; j < GRID_X_SIZE; j++)
                {
                    bubble = ExsitBubble[i][j];
                    if (bubble != null)
                    {
                        bubble.GetComponent<BubbleEle>().destroyChecked = false;
                        if (i == ABobbleSprite.GetComponent<BubbleEle>().newGridX && j == ABobbleSprite.GetComponent<BubbleEle>().gridY)
                        {
                            bubble.GetComponent<BubbleEle>().destroyChecked = true;
                            list.Add(bubble);
                        }
                    }
                }
            }
            GetSameKindNeighbors(list, ABobbleSprite.GetComponent<BubbleEle>().newGridX, ABobbleSprite.GetComponent<BubbleEle>().gridY, kind, 0);
            return list;
        }
        /// <summary>
        /// 筛选方式3.特定位 取得同类型相邻泡泡
        /// </summary>
        public void GetSameKindNeighbors(List<GameObject> SameKindNeighbors, int newGridX, int gridY, BubbleKind Kind, int OrderIndex)
        {
            // Depth-first flood fill from one cell. It appends every unvisited neighbour of kind
            // Kind or Special to SameKindNeighbors and stamps each with an orderIndex.
            // specialIndex starts at the incoming OrderIndex and counts Special hits separately.
            int specialIndex = OrderIndex;
            List<GameObject> neighbors = GetNeighbors(newGridX, gridY);
            for (int i = 0; i < neighbors.Count; i++)
            {
                GameObject neighbor = neighbors[i];
                // A neighbour is marked visited even when its kind does not match, so later
                // branches of the same search skip it.
                if (neighbor != null && !neighbor.GetComponent<BubbleEle>().destroyChecked)
                {
                    neighbor.GetComponent<BubbleEle>().destroyChecked = true;
                    if (neighbor.GetComponent<BubbleEle>().kind == Kind)
                    {
                        // The first match at this level gets the incoming OrderIndex, and each
                        // further match gets one more. For example, entering with 0, two matches
                        // get 0 and 1, and they recurse with 1 and 2.
                        neighbor.GetComponent<BubbleEle>().orderIndex = OrderIndex;
                        SameKindNeighbors.Add(neighbor);
                        short neighborGridX = (short)neighbor.GetComponent<BubbleEle>().newGridX;
                        short neighborGridY = (short)neighbor.GetComponent<BubbleEle>().gridY;
                        OrderIndex++;
                        GetSameKindNeighbors(SameKindNeighbors, neighborGridX, neighborGridY, neighbor.GetComponent<BubbleEle>().kind, OrderIndex);
                    }
                    else if (neighbor.GetComponent<BubbleEle>().kind == BubbleKind.Special)
                    {
                        // The Special gets the current OrderIndex, which may already have been
                        // raised by earlier matches at this level, while its recursion uses
                        // specialIndex.
                        neighbor.GetComponent<BubbleEle>().orderIndex = OrderIndex;
                        SameKindNeighbors.Add(neighbor);
                        short neighborGridX = (short)neighbor.GetComponent<BubbleEle>().newGridX;
                        short neighborGridY = (short)neighbor.GetComponent<BubbleEle>().gridY;
                        specialIndex++;
                        GetSameKindNeighbors(SameKindNeighbors, neighborGridX, neighborGridY, Kind, specialIndex);
                    }
                }
            }
        }
        private List<GameObject> GetNeighbors(int newGridX, int gridY)
        {
            // Returns the occupied cells next to a cell in the offset hex layout, so the list
            // holds 0 to 6 entries and never null ones. Row indexes are checked against
            // GRID_Y_SIZE and column indexes against GRID_X_SIZE.
            List<GameObject> list = new List<GameObject>();
            // Even rows pair with columns gridY-1 and gridY in the rows on either side. The
            // gridY-1 group is read only when gridY > 0, and the gridY group only when gridY <
            // GRID_X_SIZE - 1.
            if (newGridX % 2 == 0)
            {
                if (gridY > 0)
                {
                    if (ExsitBubble[newGridX][gridY - 1] != null)
                    {
                        list.Add(ExsitBubble[newGridX][gridY - 1]);
                    }
                    if (newGridX > 0 && ExsitBubble[newGridX - 1][gridY - 1] != null)
                    {
                        list.Add(ExsitBubble[newGridX - 1][gridY - 1]);
                    }
                    if (newGridX < GRID_Y_SIZE - 1 && ExsitBubble[newGridX + 1][gridY - 1] != null)
                    {
                        list.Add(ExsitBubble[newGridX + 1][gridY - 1]);
                    }
                }
                if (gridY < GRID_X_SIZE - 1)
                {
                    if (ExsitBubble[newGridX][gridY + 1] != null)
                    {
                        list.Add(ExsitBubble[newGridX][gridY + 1]);
                    }
                    if (newGridX > 0 && ExsitBubble[newGridX - 1][gridY] != null)
                    {
                        list.Add(ExsitBubble[newGridX - 1][gridY]);
                    }
                    if (newGridX < GRID_Y_SIZE - 1 && ExsitBubble[newGridX + 1][gridY] != null)
                    {
                        list.Add(ExsitBubble[newGridX + 1][gridY]);
                    }
                }
            }
            else
            {
                // Odd rows pair with columns gridY and gridY+1 in the rows on either side. The
                // same-row right cell is read only when gridY < GRID_X_SIZE - 2.
                if (gridY > 0 && ExsitBubble[newGridX][gridY - 1] != null)
                {
                    list.Add(ExsitBubble[newGridX][gridY - 1]);
                }
                if (newGridX < GRID_Y_SIZE - 1 && ExsitBubble[newGridX + 1][gridY] != null)
                {
                    list.Add(ExsitBubble[newGridX + 1][gridY]);
                }
                if (newGridX > 0 && ExsitBubble[newGridX - 1][gridY] != null)
                {
                    list.Add(ExsitBubble[newGridX - 1][gridY]);
                }
                if (gridY < GRID_X_SIZE - 1)
                {
                    if (newGridX > 0 && ExsitBubble[newGridX - 1][gridY + 1] != null)
                    {
                        list.Add(ExsitBubble[newGridX - 1][gridY + 1]);
                    }
                    if (newGridX < GRID_Y_SIZE - 1 && ExsitBubble[newGridX + 1][gridY + 1] != null)
                    {
                        list.Add(ExsitBubble[newGridX + 1][gridY + 1]);
                    }
                }
                if (gridY < GRID_X_SIZE - 2 && ExsitBubble[newGridX][gridY + 1] != null)
                {
                    list.Add(ExsitBubble[newGridX][gridY + 1]);
                }
            }
            return list;
        }
        private Vector2[] getNearPos(Vector2 bubblePos)
        {
            // Centres of the six touching slots, each 2*Radius from the bubble. 1.0471976 is π/3
            // (60°), so with Radius 22 the offsets are (±44, 0) and (±22, ±38.1). Index order: 0
            // upper-left, 1 upper-right, 2 left, 3 right, 4 lower-left, 5 lower-right.
            Vector2[] nearPos = new Vector2[6];
            nearPos[0] = new Vector2(bubblePos.x - Radius * 2f * Mathf.Cos(1.0471976f), bubblePos.y + Radius * 2f * Mathf.Sin(1.0471976f));
            nearPos[1] = new Vector2(bubblePos.x + Radius * 2f * Mathf.Cos(1.0471976f), bubblePos.y + Radius * 2f * Mathf.Sin(1.0471976f));
            nearPos[2] = new Vector2(bubblePos.x - Radius * 2f, bubblePos.y);
            nearPos[3] = new Vector2(bubblePos.x + Radius * 2f, bubblePos.y);
            nearPos[4] = new Vector2(bubblePos.x - Radius * 2f * Mathf.Cos(1.0471976f), bubblePos.y - Radius * 2f * Mathf.Sin(1.0471976f));
            nearPos[5] = new Vector2(bubblePos.x + Radius * 2f * Mathf.Cos(1.0471976f), bubblePos.y - Radius * 2f * Mathf.Sin(1.0471976f));
            return nearPos;
        }
        private int Correctionbits(BubbleEle shootBubble, BubbleEle collBubble)
        {
            // Chooses which of the six slots around the struck bubble the shot should occupy: the
            // slot whose centre is nearest the shot's current local position.
            float[] distance = new float[6];
            Vector2[] nearPos = getNearPos(collBubble.transform.localPosition);
            for (int i = 0; i < distance.Length; i++)
            {
                distance[i] = Vector2.Distance(shootBubble.transform.localPosition, nearPos[i]);
            }
            int index = -1;
            float minDistance = 0f;
            // The comparison is strict, so on equal distances the lower slot index wins.
            for (int j = 0; j < distance.Length; j++)
            {
                if (j == 0)
                {
                    index = 0;
                    minDistance = distance[0];
                }
                else if (distance[j] < minDistance)
                {
                    minDistance = distance[j];
                    index = j;
                }
            }
            // Upper slots are remapped in fixed cases. Slot 0 at gridY 0 becomes 4 on an odd row
            // and 5 on an even row. Slot 1 at gridY 9 becomes 4, and at gridY 8 becomes 5. The
            // result always lies in 0..5.
            if (index == 0)
            {
                if (collBubble.gridY == 0)
                {
                    index = ((collBubble.newGridX % 2 != 0) ? 4 : 5);
                }
            }
            else if (index == 1)
            {
                if (collBubble.gridY == 9)
                {
                    index = 4;
                }
                else if (collBubble.gridY == 8)
                {
                    index = 5;
                }
            }
            return index;
        }
        /// <summary>
        /// 找出会掉下的泡泡
        /// </summary>
        private List<GameObject> CheckFallBobble()
        {
            // Finds bubbles no longer connected to row 0: every bubble reachable through
            // neighbours from a row-0 bubble is marked, and the unmarked ones are returned.
            List<GameObject> list = new List<GameObject>();
            for (int i = 0; i < GRID_Y_SIZE; i++)
            {
                for (int j = 0; j < GRID_X_SIZE; j++)
                {
                    GameObject bubble = ExsitBubble[i][j];
                    if (bubble != null)
                    {
                        // fallChecked must be cleared on all bubbles first, since FallCheck stops
                        // at any bubble already marked.
                        bubble.GetComponent<BubbleEle>().fallChecked = false;
                    }
                }
            }
            // Each occupied top-row cell is an anchor and is marked before its fill starts.
            for (int k = 0; k < GRID_X_SIZE; k++)
            {
                if (ExsitBubble[0][k] != null)
                {
                    ExsitBubble[0][k].GetComponent<BubbleEle>().fallChecked = true;
                    FallCheck(0, k);
                }
            }
            for (int l = 0; l < GRID_Y_SIZE; l++)
            {
                for (int m = 0; m < GRID_X_SIZE; m++)
                {
                    GameObject bubble = ExsitBubble[l][m];
                    if (bubble != null && !bubble.GetComponent<BubbleEle>().fallChecked)
                    {
                        list.Add(bubble);
                    }
                }
            }
            return list;
        }
        private void FallCheck(int newGridX, int gridY)
        {
            // Recursive depth-first marking. GetNeighbors returns only non-null cells, so
            // GetComponent is always called on a real object.
            List<GameObject> neighbors = GetNeighbors(newGridX, gridY);
            for (int i = 0; i < neighbors.Count; i++)
            {
                GameObject neighbor = neighbors[i];
                BubbleEle neighborEle = neighbor.GetComponent<BubbleEle>();
                if (!neighborEle.fallChecked)
                {
                    neighborEle.fallChecked = true;
                    FallCheck(neighborEle.newGridX, neighborEle.gridY);
                }
            }
        }
        private void CheckShootBubble()
        {
            // Wall bounce for the moving shot. IronBall shots are skipped and keep moving without
            // a bounce.
            if (checkBubble != null)
            {
                if (checkBubble.GetComponent<BubbleEle>().kind == BubbleKind.IronBall)
                {
                    return;
                }
                // Integer division makes the half-width 24 for Bomb and 22 otherwise. For example,
                // with offsetDis 0 the right wall limit is 240 - 22 = 218.
                int diameter = (checkBubble.GetComponent<BubbleEle>().kind != BubbleKind.Bomb) ? 44 : 48;
                Vector3 nextMoveLocalPosition = checkBubble.GetComponent<BubbleEle>().GetNextMoveLocalPosition();
                if (nextMoveLocalPosition.x > 240 - diameter / 2 - offsetDis)
                {
                    // The shot is clamped to the wall, and its y is pulled back by the overshoot
                    // times tan(angle). For example, a next x of 224 against a limit of 218 gives
                    // an overshoot of 6. The slope uses the field angle, not MoveAngle.
                    checkBubble.transform.localPosition = new Vector2(240 - diameter / 2 - offsetDis, nextMoveLocalPosition.y - (nextMoveLocalPosition.x - (240 - diameter / 2 - offsetDis)) * Mathf.Tan(angle));
                    // Mirrors the direction about the vertical: a MoveAngle of π/3 becomes 2π/3.
                    checkBubble.GetComponent<BubbleEle>().MoveAngle = Mathf.Abs(Mathf.PI - checkBubble.GetComponent<BubbleEle>().MoveAngle);
                }
                else if (nextMoveLocalPosition.x < -240 + diameter / 2 + offsetDis)
                {
                    checkBubble.transform.localPosition = new Vector2(-240 + diameter / 2 + offsetDis, nextMoveLocalPosition.y - (-240 + diameter / 2 + offsetDis - nextMoveLocalPosition.x) * Mathf.Tan(angle));
                    checkBubble.GetComponent<BubbleEle>().MoveAngle = Mathf.Abs(Mathf.PI - checkBubble.GetComponent<BubbleEle>().MoveAngle);
                }
            }
        }
        public bool CheckSpriteCollision(GameObject Sprite, List<GameObject> ExistSprite)
        {
            // Returns true on the first listed bubble whose centre is within 2*Radius + offset of
            // the sprite's next position, and stores that bubble in collisionBubbleSprite. Later
            // bubbles in the list are not examined.
            if (Sprite == null)
            {
                return false;
            }
            // localPositionNext stays zero when ExistSprite is empty; otherwise it holds the
            // sprite's next position, which AddLeaveBubble reads afterwards.
            localPositionNext = Vector3.zero;
            for (int i = 0; i < ExistSprite.Count; i++)
            {
                GameObject bubble = ExistSprite[i];
                localPositionNext = Sprite.GetComponent<BubbleEle>().GetNextMoveLocalPosition();
                if (Vector2.Distance(localPositionNext, bubble.transform.localPosition) <= Radius * 2f + offset)
                {
                    collisionBubbleSprite = bubble;
                    return true;
                }
            }
            return false;
        }
        private void AddLeaveBubble()
        {
            // Places the shot into the top row at the column nearest localPositionNext.x. It reads
            // checkBubble's kind, so checkBubble must still be set when this runs.
            float[] distance = new float[GRID_X_SIZE];
            for (int i = 0; i < GRID_X_SIZE; i++)
            {
                // Column centres sit 44 apart starting at -197. For example, x = -140 gives
                // distances 57, 13 and 31 for columns 0-2, so column 1 is chosen.
                distance[i] = Vector2.Distance(new Vector2(-197 + i * 44, 0f), new Vector2(localPositionNext.x, 0f));
            }
            int index = -1;
            float minDistance = 0f;
            // Strict comparison keeps the lower column on a tie. Array.IndexOf below likewise
            // returns the first minimum.
            for (int j = 0; j < distance.Length; j++)
            {
                if (j == 0)
                {
                    index = 0;
                    minDistance = distance[0];
                }
                else if (distance[j] < minDistance)
                {
                    minDistance = distance[j];
                    index = j;
                }
            }
            // While the nearest top cell is taken, the search moves to the nearest column not yet
            // tried. If every column has been tried it stops.
            while (ExsitBubble[0][index] != null)
            {
                distance[index] = float.MaxValue;
                int next = Array.IndexOf(distance, distance.Min());
                if (distance[next] < float.MaxValue)
                {
                    index = next;
                }
                else
                {
                    break;
                }
            }
            // A new Bubble prefab instance fills the chosen cell, is parented to gameObjContainer
            // under the name "0_<column>", and takes row 0, that column and the shot's kind.
            ExsitBubble[0][index] = (UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]) as GameObject);
            Util.Extension.AddGo(gameObjContainer, ExsitBubble[0][index], 0 + "_" + index, string.Empty);
            ExsitBubble[0][index].GetComponent<BubbleEle>().Initialize(0, index, checkBubble.GetComponent<BubbleEle>().kind, false, false, false);
            newBubble = ExsitBubble[0][index];
            // newBubble now points at the placed bubble, and CheckList is emptied after placement.
            CheckList.Clear();
        }
    }
}
