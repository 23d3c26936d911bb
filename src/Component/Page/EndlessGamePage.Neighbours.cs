/*
 * Builds the opening rows of the endless-mode hex board, picks the colour of the next shot from
 * the colours on screen, finds connected same-kind groups, finds bubbles no longer linked to the
 * top row, and handles wall bounce and collision for the moving shot. All of it works on the
 * jagged grid ExsitBubble, indexed [row][column], where even rows are filled to GRID_X_SIZE cells
 * and odd rows to one fewer, shifted half a cell right. Group and fall searches both walk the grid
 * through GetNeighbors and rely on per-bubble flags that their entry methods reset first. A
 * positive CheckSpriteCollision stores the hit bubble, and Correctionbits picks which of six slots
 * around such a bubble the shot lands in.
 */
using Assets.Scripts.Component.Element;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Component.Page
{
    /// <summary>
    /// 无尽模式画面组件
    /// </summary>
    public partial class EndlessGamePage : BaseGamePage
    {
        /// <summary>
        /// 九宫格颜色设置
        /// </summary>
        private void SetFirstRow()
        {
            // Destroys any bubbles left in the opening rows. SetActive(false) hides each one at
            // once, because Destroy only takes effect at the end of the frame. The slots are not
            // nulled here, but the fill loop below overwrites every one of them.
            for (int i = 0; i < this.handRow + this.moreHandRow; i++)
            {
                for (var j = 0; j < (i % 2 == 0 ? this.GRID_X_SIZE : this.GRID_X_SIZE - 1); j++)
                {
                    if (this.ExsitBubble[i][j] != null)
                    {
                        this.ExsitBubble[i][j].SetActive(false);
                        UnityEngine.GameObject.Destroy(this.ExsitBubble[i][j]);
                    }
                }
            }

            // Ordinary colours get whatever share the special kinds leave, so the six bands add up
            // to 100. For example, Ele 5, Air 5, Coin 3, Wood 4 and Ice 3 give Bubble 80.
            EndlessGameConfig.probabilityBubble = 100 - EndlessGameConfig.probabilityEle - EndlessGameConfig.probabilityAir - EndlessGameConfig.probabilityCoin - EndlessGameConfig.probabilityWood - EndlessGameConfig.probabilityIce;

            // Moves random kinds from allKind into chooseKind until it holds bubbleTypeColor
            // entries. Removing each pick keeps the chosen colours distinct. Neither list is reset
            // here, so a later call keeps the colours already chosen.
            while (this.chooseKind.Count < EndlessGameConfig.bubbleTypeColor)
            {
                BubbleKind tempKind = this.allKind[UnityEngine.Random.Range(0, this.allKind.Count)];
                this.chooseKind.Add(tempKind);
                this.allKind.Remove(tempKind);
            }

            // Counts the slots left empty in this opening layout.
            this.noHandTime = 0;
            // 控制每一小局开始特殊泡泡出现比例
            bool isHand = true;
            for (int i = 0; i < this.handRow + this.moreHandRow; i++)
            {
                int end = 0;
                if (i % 2 == 0)
                {
                    end = this.GRID_X_SIZE;
                }
                else
                {
                    end = this.GRID_X_SIZE - 1;
                }
                for (int j = 0; j < end; j++)
                {
                    // A roll below probabilityNoHand leaves the slot empty. Otherwise a second
                    // roll chooses the bubble kind.
                    int probabilityNoHand = UnityEngine.Random.Range(0, 100);
                    isHand = true;
                    if (probabilityNoHand < EndlessGameConfig.probabilityNoHand)
                    {
                        isHand = false;
                        this.noHandTime++;
                    }
                    // 控制每一小局开始特殊泡泡出现比例
                    if (isHand)
                    {
                        // The bands run in the order plain, electric, wood, air, coin, ice. With
                        // the example numbers above, 0–79 gives plain and 80–84 electric. 85–88
                        // gives wood and 89–93 air. Because the coin test uses <=, 94–97 give coin
                        // and only 98–99 give ice.
                        probabilityNoHand = UnityEngine.Random.Range(0, 100);

                        if (probabilityNoHand >= 0 && probabilityNoHand < EndlessGameConfig.probabilityBubble)
                        {
                            // When the previous slot left a plain colour in lastBubbleKind, this
                            // slot copies it to extend a same-colour run. The run carries over
                            // from the end of one row to the start of the next, and from one call
                            // to the next, because the field is never cleared up front.
                            if (this.lastBubbleKind != BubbleKind.Null && this.lastBubbleKind != BubbleKind.ElectricEffect && this.lastBubbleKind != BubbleKind.Bomb
                                && this.lastBubbleKind != BubbleKind.Money && this.lastBubbleKind != BubbleKind.Wood && this.lastBubbleKind != BubbleKind.Ice)
                            {
                                this.ExsitBubble[i][j] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                                BubbleEle bubbleEle = this.ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubbleEle.Initialize(i, j, this.lastBubbleKind, false, false, false);
                                this.lastBubbleKind = BubbleKind.Null;
                            }
                            else
                            {
                                // Range(0, 100) <= 5 accepts 0 through 5, so about 6 in 100
                                // freshly coloured bubbles start with the cool-down flag. Copied
                                // bubbles never get it.
                                bool isCoolDown = UnityEngine.Random.Range(0, 100) <= 5;
                                this.ExsitBubble[i][j] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                                BubbleEle bubbleEle = this.ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubbleEle.Initialize(i, j, this.chooseKind[UnityEngine.Random.Range(0, this.chooseKind.Count)], isCoolDown, false, false);
                                this.lastBubbleKind = bubbleEle.kind;
                            }

                            // Decides whether the next slot continues the run. On success, a
                            // copied bubble (which reset lastBubbleKind to Null) puts its kind
                            // back. A fresh bubble already stored its own kind. On failure the run
                            // ends.
                            int probabilitySame = UnityEngine.Random.Range(0, 100);
                            if (probabilitySame < EndlessGameConfig.probabilitySame)
                            {
                                if (this.lastBubbleKind == BubbleKind.Null)
                                {
                                    this.lastBubbleKind = this.ExsitBubble[i][j].GetComponent<BubbleEle>().kind;
                                }
                            }
                            else
                            {
                                this.lastBubbleKind = BubbleKind.Null;
                            }
                        }
                        else if (probabilityNoHand >= EndlessGameConfig.probabilityBubble && probabilityNoHand < EndlessGameConfig.probabilityBubble + EndlessGameConfig.probabilityEle)
                        {
                            // Special kinds always break a colour run by resetting lastBubbleKind.
                            this.ExsitBubble[i][j] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                            BubbleEle bubbleEle = this.ExsitBubble[i][j].GetComponent<BubbleEle>();
                            bubbleEle.Initialize(i, j, BubbleKind.ElectricEffect, false, false, false);
                            this.lastBubbleKind = BubbleKind.Null;
                        }
                        else if (probabilityNoHand >= EndlessGameConfig.probabilityBubble + EndlessGameConfig.probabilityEle
                            && probabilityNoHand < EndlessGameConfig.probabilityBubble + EndlessGameConfig.probabilityEle + EndlessGameConfig.probabilityWood)
                        {
                            // 木头泡泡初始化
                            if (this.CheckWoodHand(i, j))
                            {
                                this.ExsitBubble[i][j] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                                BubbleEle bubbleEle = this.ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubbleEle.Initialize(i, j, BubbleKind.Wood, false, false, false);
                            }
                            else
                            {
                                // When CheckWoodHand refuses the slot, a random chosen colour is
                                // placed instead, so a roll in the wood band still fills the slot.
                                this.ExsitBubble[i][j] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                                BubbleEle bubbleEle = this.ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubbleEle.Initialize(i, j, this.chooseKind[UnityEngine.Random.Range(0, chooseKind.Count)], false, false, false);
                            }
                            this.lastBubbleKind = BubbleKind.Null;
                        }
                        else if (probabilityNoHand >= EndlessGameConfig.probabilityBubble + EndlessGameConfig.probabilityEle + EndlessGameConfig.probabilityWood
                            && probabilityNoHand < EndlessGameConfig.probabilityBubble + EndlessGameConfig.probabilityEle + EndlessGameConfig.probabilityWood + EndlessGameConfig.probabilityAir)
                        {
                            this.ExsitBubble[i][j] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                            BubbleEle bubbleEle = this.ExsitBubble[i][j].GetComponent<BubbleEle>();
                            bubbleEle.Initialize(i, j, BubbleKind.Air, false, false, false);
                            this.lastBubbleKind = BubbleKind.Null;
                        }
                        else if (probabilityNoHand >= EndlessGameConfig.probabilityBubble + EndlessGameConfig.probabilityEle + EndlessGameConfig.probabilityWood + EndlessGameConfig.probabilityAir
                                 && probabilityNoHand <= EndlessGameConfig.probabilityBubble + EndlessGameConfig.probabilityEle + EndlessGameConfig.probabilityWood + EndlessGameConfig.probabilityAir + EndlessGameConfig.probabilityCoin)
                        {
                            this.ExsitBubble[i][j] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                            BubbleEle bubbleEle = this.ExsitBubble[i][j].GetComponent<BubbleEle>();
                            bubbleEle.Initialize(i, j, BubbleKind.Money, false, false, false);
                            this.lastBubbleKind = BubbleKind.Null;
                        }
                        else if (probabilityNoHand >= EndlessGameConfig.probabilityBubble + EndlessGameConfig.probabilityEle + EndlessGameConfig.probabilityWood + EndlessGameConfig.probabilityAir + EndlessGameConfig.probabilityCoin
                                 && probabilityNoHand <= 100)
                        {
                            this.ExsitBubble[i][j] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                            BubbleEle bubbleEle = this.ExsitBubble[i][j].GetComponent<BubbleEle>();
                            bubbleEle.Initialize(i, j, BubbleKind.Ice, false, false, false);
                            this.lastBubbleKind = BubbleKind.Null;
                        }
                    }
                    else
                    {
                        // Sets an explicit null so the slot does not keep the reference destroyed
                        // by the cleanup loop. An empty slot also ends any colour run.
                        this.ExsitBubble[i][j] = null;
                        this.lastBubbleKind = BubbleKind.Null;
                    }
                }
            }

            // Parents each new bubble to the container under the name "B_row_col", with the row
            // shifted by rowMarkIndex. It stores that shifted row in gridX and places the bubble
            // with 44-unit columns and 40-unit rows going downward. Odd rows start 22 units
            // further right. For example, gridX 1 and gridY 2 give (-176 + 88, -40) = (-88, -40).
            for (int i = 0; i < this.handRow + this.moreHandRow; i++)
            {
                for (int j = 0; j < (i % 2 == 0 ? this.GRID_X_SIZE : this.GRID_X_SIZE - 1); j++)
                {
                    if (this.ExsitBubble[i][j] != null)
                    {
                        this.gameObjContainer.gameObject.AddGo(this.ExsitBubble[i][j],
                            "B_" + (i - rowMarkIndex) + "_" + j);
                        this.ExsitBubble[i][j].GetComponent<BubbleEle>().gridX = i - rowMarkIndex;
                        this.ExsitBubble[i][j].transform.localPosition = this.ExsitBubble[i][j].GetComponent<BubbleEle>().gridX % 2 == 0 ? new Vector2(-197 + this.ExsitBubble[i][j].GetComponent<BubbleEle>().gridY * 44, this.ExsitBubble[i][j].GetComponent<BubbleEle>().gridX * -40) :
                            new Vector2(-176 + this.ExsitBubble[i][j].GetComponent<BubbleEle>().gridY * 44, this.ExsitBubble[i][j].GetComponent<BubbleEle>().gridX * -40);
                    }
                }
            }
        }

        /// <summary>
        /// 判断界面的主要颜色
        /// </summary>
        private List<BubbleKind> CountBoardBubbles(int num)
        {
            // Collects the distinct plain colours of bubbles whose on-screen y (bubble y plus
            // container y) is at or below a line. The line is 400 by default, 325 for num -1 and
            // 525 for num -2, so -2 takes in every bubble that -1 does and more. Special kinds are
            // skipped. The list is in scan order, and it is empty when nothing qualifies.
            List<BubbleKind> bubbleKinds = new List<BubbleKind>();
            GameObject go;
            int line = 400;
            if (num == -1)
            {
                line = 325;
            }
            else if (num == -2)
            {
                line = 525;
            }

            for (int i = 0; i < this.GRID_Y_SIZE; i++)
            {
                for (int j = 0; j < this.GRID_X_SIZE; j++)
                {
                    go = this.ExsitBubble[i][j];
                    if (go != null)
                    {
                        BubbleEle ball = go.GetComponent<BubbleEle>();
                        if (ball.transform.localPosition.y + gameObjContainer.transform.localPosition.y <= line &&
                            go.GetComponent<BubbleEle>().kind != BubbleKind.ElectricEffect &&
                            go.GetComponent<BubbleEle>().kind != BubbleKind.Bomb &&
                            go.GetComponent<BubbleEle>().kind != BubbleKind.Money &&
                            go.GetComponent<BubbleEle>().kind != BubbleKind.Air &&
                            go.GetComponent<BubbleEle>().kind != BubbleKind.Wood &&
                            go.GetComponent<BubbleEle>().kind != BubbleKind.IronBall &&
                            go.GetComponent<BubbleEle>().kind != BubbleKind.Ice &&
                            !bubbleKinds.Contains(go.GetComponent<BubbleEle>().kind))
                        {
                            bubbleKinds.Add(go.GetComponent<BubbleEle>().kind);
                        }
                    }
                }
            }

            return bubbleKinds;
        }

        /// <summary>
        /// 泡泡类型充满率
        /// </summary>
        private BubbleKind GetBubbleKind()
        {
            // 覆盖感应充能和意志锁定特殊情况
            if (this.batteryType == BatteryType.bt4 && UnityEngine.Random.Range(0, 100) <
                RoleBatteryConfig.BatteryEffectValue[this.batteryType])
            {
                // With the bt4 battery, a roll below its effect value replaces the shot with
                // Special or Bomb at even odds. An effect value of 20 therefore gives about 10% of
                // each.
                if (UnityEngine.Random.Range(0, 100) < 50)
                {
                    return BubbleKind.Special;
                }
                else
                {
                    return BubbleKind.Bomb;
                }
            }

            // Prefers colours within the 325 line and widens to the 525 line only when none are
            // found. If both are empty it returns Null, which callers must handle.
            List<BubbleKind> bubbleKinds = CountBoardBubbles(-1);
            
            if (bubbleKinds.Count != 0)
            {
                return bubbleKinds[UnityEngine.Random.Range(0, bubbleKinds.Count)];
            }

            bubbleKinds = CountBoardBubbles(-2);
            
            if (bubbleKinds.Count != 0)
            {
                return bubbleKinds[UnityEngine.Random.Range(0, bubbleKinds.Count)];
            }
            
            return BubbleKind.Null;
        }

        /// <summary>
        /// 同类型的相邻气泡
        /// </summary>
        public List<GameObject> GetSameKindNeighbors(GameObject ABobbleSprite)
        {
            // Clears destroyChecked on every bubble so a new search is not blocked by marks from
            // an earlier one. Only the cell at (newGridX, gridY) is pre-marked and added, so the
            // start bubble is the first entry and is never added again. The flood fill then
            // matches the start bubble's own kind.
            GameObject obbleSprite = this.ExsitBubble[ABobbleSprite.GetComponent<BubbleEle>().newGridX][ABobbleSprite.GetComponent<BubbleEle>().gridY];
            List<GameObject> SameKindNeighbors = new List<GameObject>();

            // 在多个角色时恢复标志
            for (int i = 0; i < this.GRID_Y_SIZE; i++)
            {
                for (int j = 0; j < this.GRID_X_SIZE; j++)
                {
                    obbleSprite = this.ExsitBubble[i][j];
                    if (obbleSprite != null)
                    {
                        obbleSprite.GetComponent<BubbleEle>().destroyChecked = false;
                        if (i == ABobbleSprite.GetComponent<BubbleEle>().newGridX
                            && j == ABobbleSprite.GetComponent<BubbleEle>().gridY)
                        {
                            obbleSprite.GetComponent<BubbleEle>().destroyChecked = true;
                            SameKindNeighbors.Add(obbleSprite);
                        }
                    }
                }
            }

            GetSameKindNeighbors(SameKindNeighbors, ABobbleSprite.GetComponent<BubbleEle>().newGridX,
                ABobbleSprite.GetComponent<BubbleEle>().gridY, ABobbleSprite.GetComponent<BubbleEle>().kind, 0);
            return SameKindNeighbors;
        }

        /// <summary>
        /// 同类型的相邻气泡
        /// </summary>
        private List<GameObject> GetSameKindNeighbors(GameObject ABobbleSprite, BubbleKind kind)
        {
            // Does the same as the overload above, but matches the kind passed in instead of the
            // start bubble's kind.
            GameObject obbleSprite = this.ExsitBubble[ABobbleSprite.GetComponent<BubbleEle>().newGridX][ABobbleSprite.GetComponent<BubbleEle>().gridY];
            List<GameObject> SameKindNeighbors = new List<GameObject>();

            // 在多个角色时恢复标志
            for (int i = 0; i < this.GRID_Y_SIZE; i++)
            {
                for (int j = 0; j < this.GRID_X_SIZE; j++)
                {
                    obbleSprite = this.ExsitBubble[i][j];
                    if (obbleSprite != null)
                    {
                        obbleSprite.GetComponent<BubbleEle>().destroyChecked = false;
                        if (i == ABobbleSprite.GetComponent<BubbleEle>().newGridX
                            && j == ABobbleSprite.GetComponent<BubbleEle>().gridY)
                        {
                            obbleSprite.GetComponent<BubbleEle>().destroyChecked = true;
                            SameKindNeighbors.Add(obbleSprite);
                        }
                    }
                }
            }

            GetSameKindNeighbors(SameKindNeighbors, ABobbleSprite.GetComponent<BubbleEle>().newGridX,
                ABobbleSprite.GetComponent<BubbleEle>().gridY, kind, 0);
            return SameKindNeighbors;
        }

        /// <summary>
        /// 周边的泡泡
        /// </summary>
        public void GetSameKindNeighbors(List<GameObject> SameKindNeighbors, int newGridX, int gridY, BubbleKind Kind, int OrderIndex)
        {
            // Depth-first flood fill. Every unvisited neighbour is marked checked before its kind
            // is tested, so each bubble is looked at once per search. A non-matching neighbour
            // reached first from one side therefore cannot be added later from another side. The
            // recursion depth is bounded by the number of bubbles on the board.
            int tempIndex = OrderIndex;
            List<GameObject> SurroundBubbles = this.GetNeighbors(newGridX, gridY);
            for (int i = 0; i < SurroundBubbles.Count; i++)
            {
                GameObject Bubble = SurroundBubbles[i];
                if (Bubble != null && !Bubble.GetComponent<BubbleEle>().destroyChecked)
                {
                    Bubble.GetComponent<BubbleEle>().destroyChecked = true;
                    // A match gets the running OrderIndex and recurses with that value plus one.
                    // Later siblings keep counting up from there. For example, two matching
                    // neighbours of the start get orderIndex 0 and 1.
                    if (Bubble.GetComponent<BubbleEle>().kind == Kind)
                    {
                        Bubble.GetComponent<BubbleEle>().orderIndex = OrderIndex;
                        SameKindNeighbors.Add(Bubble);
                        short neighborGridX = (short)Bubble.GetComponent<BubbleEle>().newGridX;
                        short neighborGridY = (short)Bubble.GetComponent<BubbleEle>().gridY;
                        OrderIndex++;
                        this.GetSameKindNeighbors(SameKindNeighbors, neighborGridX, neighborGridY, Bubble.GetComponent<BubbleEle>().kind, OrderIndex);
                    }
                    else if (Bubble.GetComponent<BubbleEle>().kind == BubbleKind.Special)
                    {
                        Bubble.GetComponent<BubbleEle>().orderIndex = OrderIndex;
                        SameKindNeighbors.Add(Bubble);
                        short neighborGridX = (short)Bubble.GetComponent<BubbleEle>().newGridX;
                        short neighborGridY = (short)Bubble.GetComponent<BubbleEle>().gridY;
                        tempIndex++;
                        this.GetSameKindNeighbors(SameKindNeighbors, neighborGridX, neighborGridY, Kind, tempIndex);
                    }
                }
            }
        }

        /// <summary>
        /// 获取九宫格的相邻气泡，用于爆炸的消除和掉落的判断标志
        /// </summary>
        private List<GameObject> GetNeighbors(int newGridX, int gridY)
        {
            // Returns the occupied cells among the six hex neighbours, checking each index against
            // the grid bounds. Even rows sit further left, so their diagonal neighbours in the
            // rows above and below are at columns gridY-1 and gridY. Odd rows use gridY and
            // gridY+1. For example, even (2,3) checks (2,2), (1,2), (3,2), (2,4), (1,3) and (3,3).
            // Odd (1,3) checks (1,2), (2,3), (0,3), (0,4), (2,4) and (1,4).
            List<GameObject> SurroundBubbles = new List<GameObject>();
            if (newGridX % 2 == 0)
            {
                if (gridY > 0)
                {
                    if (this.ExsitBubble[newGridX][gridY - 1] != null)
                        SurroundBubbles.Add(this.ExsitBubble[newGridX][gridY - 1]);
                    if (newGridX > 0 && this.ExsitBubble[newGridX - 1][gridY - 1] != null)
                        SurroundBubbles.Add(this.ExsitBubble[newGridX - 1][gridY - 1]);
                    if (newGridX < this.GRID_Y_SIZE - 1 && this.ExsitBubble[newGridX + 1][gridY - 1] != null)
                        SurroundBubbles.Add(this.ExsitBubble[newGridX + 1][gridY - 1]);
                }

                // In the last column of an even row the gridY diagonals are skipped too, because
                // the shorter odd rows have no cell in that column.
                if (gridY < this.GRID_X_SIZE - 1)
                {
                    if (this.ExsitBubble[newGridX][gridY + 1] != null)
                        SurroundBubbles.Add(this.ExsitBubble[newGridX][gridY + 1]);
                    if (newGridX > 0 && this.ExsitBubble[newGridX - 1][gridY] != null)
                        SurroundBubbles.Add(this.ExsitBubble[newGridX - 1][gridY]);
                    if (newGridX < this.GRID_Y_SIZE - 1 && this.ExsitBubble[newGridX + 1][gridY] != null)
                        SurroundBubbles.Add(this.ExsitBubble[newGridX + 1][gridY]);
                }
            }
            else
            {
                if (gridY > 0 && this.ExsitBubble[newGridX][gridY - 1] != null)
                    SurroundBubbles.Add(this.ExsitBubble[newGridX][gridY - 1]);
                if (newGridX < this.GRID_Y_SIZE - 1 && this.ExsitBubble[newGridX + 1][gridY] != null)
                    SurroundBubbles.Add(this.ExsitBubble[newGridX + 1][gridY]);
                if (newGridX > 0 && this.ExsitBubble[newGridX - 1][gridY] != null)
                    SurroundBubbles.Add(this.ExsitBubble[newGridX - 1][gridY]);
                if (gridY < this.GRID_X_SIZE - 1)
                {
                    if (newGridX > 0 && this.ExsitBubble[newGridX - 1][gridY + 1] != null)
                        SurroundBubbles.Add(this.ExsitBubble[newGridX - 1][gridY + 1]);
                    if (newGridX < this.GRID_Y_SIZE - 1 && this.ExsitBubble[newGridX + 1][gridY + 1] != null)
                        SurroundBubbles.Add(this.ExsitBubble[newGridX + 1][gridY + 1]);
                }
                // Odd rows end one column earlier, so a right-hand neighbour exists only below
                // GRID_X_SIZE - 2.
                if (gridY < this.GRID_X_SIZE - 2 && this.ExsitBubble[newGridX][gridY + 1] != null)
                    SurroundBubbles.Add(this.ExsitBubble[newGridX][gridY + 1]);
            }
            return SurroundBubbles;
        }

        /// <summary>
        /// 获取碰撞前的坐标
        /// find the nearpos for a bubble
        /// </summary>
        private Vector2[] getNearPos(Vector2 bubblePos)
        {
            // Returns the six centres at distance 2 * Radius around a bubble, in the order
            // upper-left, upper-right, left, right, lower-left, lower-right. Correctionbits relies
            // on these indices. With cos 60° = 0.5 and sin 60° ≈ 0.866, Radius 22 puts upper-left
            // at (x - 22, y + 38.1).
            Vector2[] TmpBound = new Vector2[6];

            TmpBound[0] = new Vector2(bubblePos.x - Radius * 2 * Mathf.Cos(60 * Mathf.PI / 180), bubblePos.y + Radius * 2 * Mathf.Sin(60 * Mathf.PI / 180));

            TmpBound[1] = new Vector2(bubblePos.x + Radius * 2 * Mathf.Cos(60 * Mathf.PI / 180), bubblePos.y + Radius * 2 * Mathf.Sin(60 * Mathf.PI / 180));

            TmpBound[2] = new Vector2(bubblePos.x - Radius * 2, bubblePos.y);

            TmpBound[3] = new Vector2(bubblePos.x + Radius * 2, bubblePos.y);

            TmpBound[4] = new Vector2(bubblePos.x - Radius * 2 * Mathf.Cos(60 * Mathf.PI / 180), bubblePos.y - Radius * 2 * Mathf.Sin(60 * Mathf.PI / 180));

            TmpBound[5] = new Vector2(bubblePos.x + Radius * 2 * Mathf.Cos(60 * Mathf.PI / 180), bubblePos.y - Radius * 2 * Mathf.Sin(60 * Mathf.PI / 180));

            return TmpBound;
        }

        /// <summary>
        /// 碰撞校正
        /// </summary>
        /// <param name="shootBubble">发射泡泡</param>
        /// <param name="collBubble">碰撞泡泡</param>
        private int Correctionbits(BubbleEle shootBubble, BubbleEle collBubble)
        {
            // Measures the shot's distance to each of the six slots and keeps the nearest. Because
            // the test uses strict <, a tie goes to the lower index. The result is always in 0–5.
            float[] Gage = new float[6];
            Vector2[] TmpBound = this.getNearPos(collBubble.transform.localPosition);
            for (int j = 0; j < Gage.Length; j++)
            {
                Gage[j] = Vector2.Distance(shootBubble.transform.localPosition, TmpBound[j]);
            }

            int Nr = -1;
            float nearest = 0;
            for (int i = 0; i < Gage.Length; i++)
            {
                if (i == 0)
                {
                    Nr = 0;
                    nearest = Gage[0];
                }
                else if (Gage[i] < nearest)
                {
                    nearest = Gage[i];
                    Nr = i;
                }
            }

            // 某种条件下，会碰撞到另一个泡泡的凹位
            if (Nr == 0)
            {
                // An upper-left slot beside column 0 is moved below the bubble instead: to
                // lower-right on even rows and to lower-left on odd rows.
                if (collBubble.gridY == 0)
                {
                    Nr = collBubble.newGridX % 2 == 0 ? 5 : 4;
                }
            }
            else if (Nr == 1)
            {
                // An upper-right slot is moved below the bubble when the hit bubble's column is 9
                // (lower-left) or 8 (lower-right).
                if (collBubble.gridY == 9)
                {
                    Nr = 4;
                }
                else if (collBubble.gridY == 8)
                {
                    Nr = 5;
                }
            }
            return Nr;
        }

        /// <summary>
        /// 检查掉落的气泡
        /// </summary>
        private List<GameObject> CheckFallBobble()
        {
            // Finds bubbles no longer linked to the top row. It clears every fallChecked flag,
            // spreads marks from each top-row bubble through neighbours of any kind, and returns
            // every bubble left unmarked. The list is empty when all bubbles are still attached.
            GameObject go;
            List<GameObject> FallBobble = new List<GameObject>();
            for (int i = 0; i < this.GRID_Y_SIZE; i++)
            {
                for (int j = 0; j < this.GRID_X_SIZE; j++)
                {
                    go = this.ExsitBubble[i][j];
                    if (go != null)
                    {
                        go.GetComponent<BubbleEle>().fallChecked = false;
                    }
                }
            }
            for (int k = 0; k < this.GRID_X_SIZE; k++)
            {
                if (this.ExsitBubble[0][k] != null)
                {
                    this.ExsitBubble[0][k].GetComponent<BubbleEle>().fallChecked = true;
                    this.FallCheck(0, k);
                }
            }
            for (int l = 0; l < this.GRID_Y_SIZE; l++)
            {
                for (int m = 0; m < this.GRID_X_SIZE; m++)
                {
                    go = this.ExsitBubble[l][m];
                    if (go != null && !go.GetComponent<BubbleEle>().fallChecked)
                    {
                        FallBobble.Add(go);
                    }
                }
            }
            return FallBobble;
        }

        /// <summary>
        /// 掉落检测
        /// </summary>
        private void FallCheck(int newGridX, int gridY)
        {
            // Recursive marking step of CheckFallBobble. GetNeighbors returns only non-null cells,
            // so the components fetched here exist. Marking before recursing keeps each bubble
            // from being visited twice.
            List<GameObject> SurroundBubbles = this.GetNeighbors(newGridX, gridY);
            for (int i = 0; i < SurroundBubbles.Count; i++)
            {
                GameObject Bubble = SurroundBubbles[i];
                BubbleEle bubble = Bubble.GetComponent<BubbleEle>();
                if (!bubble.fallChecked)
                {
                    bubble.fallChecked = true;
                    this.FallCheck(bubble.newGridX, bubble.gridY);
                }
            }
        }

        /// <summary>
        /// 碰壁反弹
        /// </summary>
        private void CheckShootBubble()
        {
            // Reflects the moving shot off the side walls at x = ±240. The walls are moved in by
            // half the shot's width (24 for a bomb, 22 otherwise) plus offsetDis. An iron ball
            // skips this check.
            if (this.checkBubble != null)
            {
                if (this.checkBubble.GetComponent<BubbleEle>().kind == BubbleKind.IronBall)
                {
                    return;
                }

                int checkBubbleLength = this.checkBubble.GetComponent<BubbleEle>().kind == BubbleKind.Bomb ? 48 : 44;
                Vector3 nextpos = this.checkBubble.GetComponent<BubbleEle>().GetNextMoveLocalPosition();
                if (nextpos.x >= 240 - checkBubbleLength / 2 - this.offsetDis)
                {
                    // If the next step would cross the right wall, the shot is placed on the
                    // limit. Its y is corrected by the overshoot times tan(angle), and MoveAngle
                    // is mirrored to |π - MoveAngle|, so π/3 becomes 2π/3. For a bomb with
                    // offsetDis 0, the limit is 216.
                    this.checkBubble.transform.localPosition = new Vector2(240 - checkBubbleLength / 2 - this.offsetDis, nextpos.y - (nextpos.x - (240 - checkBubbleLength / 2 - this.offsetDis)) * Mathf.Tan(angle));
                    this.checkBubble.GetComponent<BubbleEle>().MoveAngle = Mathf.Abs(Mathf.PI - this.checkBubble.GetComponent<BubbleEle>().MoveAngle);
                }
                else if (nextpos.x <= -240 + checkBubbleLength / 2 + this.offsetDis)
                {
                    // Does the same for the left wall. Here the overshoot is measured the other
                    // way, so it is added to y instead of subtracted.
                    this.checkBubble.transform.localPosition = new Vector2(-240 + checkBubbleLength / 2 + this.offsetDis,
                        nextpos.y + (-240 + checkBubbleLength / 2 + this.offsetDis - nextpos.x) * Mathf.Tan(angle));
                    this.checkBubble.GetComponent<BubbleEle>().MoveAngle = Mathf.Abs(Mathf.PI - this.checkBubble.GetComponent<BubbleEle>().MoveAngle);
                }
            }
        }

        /// <summary>
        /// 泡泡碰撞体积判断
        /// </summary>
        public bool CheckSpriteCollision(GameObject Sprite, List<GameObject> ExistSprite)
        {
            // Tests the shot's next position, kept in localPositionNext, against each bubble in
            // list order. It reports the first one within 2 * Radius + offset, not the nearest
            // one, and stores it in collisionBubbleSprite for the snap step. Entries in
            // ExistSprite must not be null.
            if (Sprite == null)
            {
                return false;
            }

            localPositionNext = Sprite.GetComponent<BubbleEle>().GetNextMoveLocalPosition();
            for (int i = 0; i < ExistSprite.Count; i++)
            {
                if (Vector2.Distance(localPositionNext, ExistSprite[i].transform.localPosition) <= this.Radius * 2 + this.offset)
                {
                    this.collisionBubbleSprite = ExistSprite[i];
                    Debugger.Debug(string.Format("########## collide {0} {1},{2} at {3} and {4}",
                        this.collisionBubbleSprite.GetComponent<BubbleEle>().kind,
                        this.collisionBubbleSprite.GetComponent<BubbleEle>().newGridX,
                        this.collisionBubbleSprite.GetComponent<BubbleEle>().gridY,
                        localPositionNext, this.collisionBubbleSprite.transform.localPosition));
                    return true;
                }
            }

            return false;
        }
    }
}
