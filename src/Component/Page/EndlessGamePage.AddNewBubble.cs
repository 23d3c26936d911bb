/*
 * Places one new bubble in a grid of GameObjects, next to the bubble that was hit. A direction
 * index picks the cell, and the code falls back to a nearby cell when the first is taken or lies
 * past the grid edge. ExsitBubble is indexed [row][column]: the row comes from the hit bubble's
 * newGridX and the column from its gridY, with GRID_Y_SIZE bounding rows and GRID_X_SIZE bounding
 * columns. Neighbour columns depend on row parity: from an odd row, the rows above and below are
 * reached at columns c and c + 1, and from an even row at c - 1 and c. A placed bubble is built
 * from the "Bubble" resource, registered in gameObjContainer, given checkBubble's kind and kept in
 * the shared newBubble field, which is then moved to its start position.
 */
using UnityEngine;
using DG.Tweening;
using Assets.Scripts.Util;
using Assets.Scripts.Component.Element;

namespace Assets.Scripts.Component.Page
{
    public partial class EndlessGamePage : BaseGamePage
    {
        /// <summary>
        /// The index selects the preferred neighbour of the hit bubble. Indexes 0 and 1 target the
        /// previous row, 2 and 3 the same row at gridY - 1 and gridY + 1, and 4 and 5 the next row,
        /// with the parity offsets applied to the rows above and below. At most one cell is filled
        /// per call, because every path is an if/else chain and every placement first checks that
        /// its target slot is null, so an existing bubble is never replaced. An index outside 0 to
        /// 5 matches no case and creates nothing.
        /// </summary>
        private void AddNewBubble(int index)
        {
            // Without a hit bubble there is no reference cell to measure neighbours from.
            if (collisionBubbleSprite == null)
            {
                // Returning here also skips the SetIntialPosition step at the end, so newBubble is
                // left untouched.
                return;
            }
            // The hit bubble's newGridX and gridY give the array slot. Its gridX is used only as
            // the row passed to Initialize, shifted by the same amount as newGridX.
            BubbleEle collision = collisionBubbleSprite.GetComponent<BubbleEle>();
            // Every placement below repeats the same steps for its chosen cell: instantiate,
            // register under a "row_column" key, Initialize with the shifted gridX, the column and
            // checkBubble's kind, set newGridX, and remember the object in newBubble.
            switch (index)
            {
                // Case 0 targets the previous row. From an odd row the preferred cell is [newGridX
                // - 1][gridY]; from an even row it is [newGridX - 1][gridY - 1].
                case 0:

                    // Row 0 has no row above, so newGridX - 1 cannot go below zero here.
                    if (collision.newGridX > 0)
                    {
                        // Odd row. For example, a hit at row 3, column 4 tries [2][4] first and,
                        // if that is taken, the same-row cell [3][3].
                        if (collision.newGridX % 2 != 0)
                        {
                            // Column 0 has no cell at gridY - 1, so the same-row fallback is only
                            // offered from column 1 on.
                            if (collision.gridY > 0)
                            {
                                if (ExsitBubble[collision.newGridX - 1][collision.gridY] == null)
                                {
                                    // The object is stored in its grid slot first, so the
                                    // following lines reach it through the same index.
                                    ExsitBubble[collision.newGridX - 1][collision.gridY] = (GameObject)Instantiate(Res.GameObjects["Bubble"]);
                                    // The key is built from the array indices. With newGridX 3 and
                                    // gridY 4, the integer subtraction 3 - 1 runs before the
                                    // string concatenation, giving "2_4".
                                    gameObjContainer.AddGo(ExsitBubble[collision.newGridX - 1][collision.gridY],
                                        collision.newGridX - 1 + "_" + collision.gridY);
                                    // Initialize receives collision.gridX - 1 as its row, matching
                                    // the newGridX - 1 used for the slot, and copies checkBubble's
                                    // kind. The two trailing flags are false in every placement in
                                    // this method.
                                    ExsitBubble[collision.newGridX - 1][collision.gridY].GetComponent<BubbleEle>().Initialize(collision.gridX - 1,
                                        collision.gridY,checkBubble.GetComponent<BubbleEle>().kind, false, false);
                                    // newGridX is assigned after Initialize, so the element keeps
                                    // this value even if Initialize sets that field. Because this
                                    // method indexes ExsitBubble by a bubble's newGridX, the value
                                    // must equal the row of the slot it fills.
                                    ExsitBubble[collision.newGridX - 1][collision.gridY].GetComponent<BubbleEle>().newGridX = collision.newGridX - 1;
                                    // newBubble is the field read after the switch. Only branches
                                    // that actually place a bubble assign it.
                                    newBubble = ExsitBubble[collision.newGridX - 1][collision.gridY];
                                }
                                else if (ExsitBubble[collision.newGridX] [collision.gridY - 1] == null)
                                {
                                    // Fallback to the same-row cell before the hit one. For row 3,
                                    // column 4 this is [3][3], registered as "3_3".
                                    ExsitBubble[collision.newGridX][collision.gridY - 1] = (GameObject)Instantiate(Res.GameObjects["Bubble"]);
                                    gameObjContainer.AddGo(ExsitBubble[collision.newGridX][collision.gridY - 1],
                                        collision.newGridX.ToString() + "_" + (collision.gridY - 1));
                                    ExsitBubble[collision.newGridX][collision.gridY - 1].GetComponent<BubbleEle>().Initialize(collision.gridX,
                                        collision.gridY - 1,checkBubble.GetComponent<BubbleEle>().kind, false, false);
                                    ExsitBubble[collision.newGridX][collision.gridY - 1].GetComponent<BubbleEle>().newGridX = collision.newGridX;
                                    newBubble = ExsitBubble[collision.newGridX][collision.gridY - 1];
                                }
                            }
                            else
                            {
                                // At column 0 of an odd row, only the previous-row cell in the
                                // same column is tried, with no same-row fallback.
                                if (ExsitBubble[collision.newGridX - 1][collision.gridY] == null)
                                {
                                    // For example, row 1, column 0 fills [0][0], registered as
                                    // "0_0".
                                    ExsitBubble[collision.newGridX - 1][collision.gridY] = (GameObject)Instantiate(Res.GameObjects["Bubble"]);
                                    gameObjContainer.AddGo(ExsitBubble[collision.newGridX - 1][collision.gridY],
                                        collision.newGridX - 1 + "_" + collision.gridY);
                                    ExsitBubble[collision.newGridX - 1][collision.gridY].GetComponent<BubbleEle>().Initialize(collision.gridX - 1,
                                        collision.gridY,checkBubble.GetComponent<BubbleEle>().kind, false, false);
                                    ExsitBubble[collision.newGridX - 1][collision.gridY].GetComponent<BubbleEle>().newGridX = collision.newGridX - 1;
                                    newBubble = ExsitBubble[collision.newGridX - 1][collision.gridY];

                                }
                            }
                        }
                        else
                        {
                            // Even row. For example, row 2, column 4 tries [1][3]. At column 0 the
                            // gridY >= 1 test fails, because column -1 does not exist, and nothing
                            // is placed. The newGridX >= 1 part already holds from the enclosing
                            // newGridX > 0 test.
                            if (collision.newGridX >= 1 && collision.gridY >= 1 && ExsitBubble[collision.newGridX - 1][collision.gridY - 1] == null)
                            {
                                ExsitBubble[collision.newGridX - 1][collision.gridY - 1] = (GameObject)Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[collision.newGridX - 1][collision.gridY - 1],
                                        collision.newGridX - 1 + "_" + (collision.gridY - 1));
                                ExsitBubble[collision.newGridX - 1][collision.gridY - 1].GetComponent<BubbleEle>().Initialize(collision.gridX - 1, collision.gridY - 1,
                                    checkBubble.GetComponent<BubbleEle>().kind, false, false);
                                ExsitBubble[collision.newGridX - 1][collision.gridY - 1].GetComponent<BubbleEle>().newGridX = collision.newGridX - 1;
                                newBubble = ExsitBubble[collision.newGridX - 1][collision.gridY - 1];
                            
                            }
                        }
                    }
                    // If the preferred cell and any fallback are both occupied, case 0 ends
                    // without creating a bubble.
                    break;
                // Case 1 also targets the previous row, one column further than case 0: [newGridX
                // - 1][gridY + 1] from odd rows and [newGridX - 1][gridY] from even rows.
                case 1:
                    // An odd newGridX is at least 1, so newGridX - 1 is a valid row in this branch
                    // without a separate check. Row 0 is even and is handled by the guarded else
                    // branch.
                    if (collision.newGridX % 2 != 0)
                    {
                        // From odd rows, a look one column further is allowed up to column
                        // GRID_X_SIZE - 2. The even-row branches use GRID_X_SIZE - 1 as their
                        // limit.
                        if (collision.gridY <= GRID_X_SIZE - 2)
                        {
                            // For example, a hit at row 5, column 2 tries [4][3] first.
                            if (ExsitBubble[collision.newGridX - 1][collision.gridY + 1] == null)
                            {
                                // The new bubble fills the previous row one column further, and
                                // Initialize below gets collision.gridX - 1 with gridY + 1.
                                ExsitBubble[collision.newGridX - 1][collision.gridY + 1] = (GameObject)Instantiate(Res.GameObjects["Bubble"]);

                                gameObjContainer.AddGo(ExsitBubble[collision.newGridX - 1][collision.gridY + 1],
                                        collision.newGridX - 1 + "_" + (collision.gridY + 1));
                                ExsitBubble[collision.newGridX - 1][collision.gridY + 1].GetComponent<BubbleEle>().Initialize(collision.gridX - 1,
                                        collision.gridY + 1,checkBubble.GetComponent<BubbleEle>().kind, false, false);
                                ExsitBubble[collision.newGridX - 1][collision.gridY + 1].GetComponent<BubbleEle>().newGridX = collision.newGridX - 1;
                                newBubble = ExsitBubble[collision.newGridX - 1][collision.gridY + 1];
                            }
                            else
                            {
                                // The same-row fallback [newGridX][gridY + 1] uses a strict bound,
                                // so it is skipped when gridY equals GRID_X_SIZE - 2, even though
                                // the outer test admitted that column. With GRID_X_SIZE of 10,
                                // column 8 tries only [row - 1][9].
                                if (collision.gridY < (GRID_X_SIZE - 2) && ExsitBubble[collision.newGridX][collision.gridY + 1] == null)
                                {
                                    // For row 5, column 2 with [4][3] taken, this fills [5][3] and
                                    // registers it as "5_3".
                                    ExsitBubble[collision.newGridX][collision.gridY + 1] = (GameObject)Instantiate(Res.GameObjects["Bubble"]);
                                    gameObjContainer.AddGo(ExsitBubble[collision.newGridX][collision.gridY + 1],
                                        collision.newGridX + "_" + (collision.gridY + 1));
                                    ExsitBubble[collision.newGridX][collision.gridY + 1].GetComponent<BubbleEle>().Initialize(collision.gridX, collision.gridY + 1,
                                        checkBubble.GetComponent<BubbleEle>().kind, false, false);
                                    ExsitBubble[collision.newGridX][collision.gridY + 1].GetComponent<BubbleEle>().newGridX = collision.newGridX;
                                    newBubble = ExsitBubble[collision.newGridX][collision.gridY + 1];
                                }
                            }
                        }
                        else
                        {
                            if (ExsitBubble[collision.newGridX - 1][collision.gridY + 1] == null)
                            {
                                ExsitBubble[collision.newGridX - 1][collision.gridY + 1] = (GameObject)Instantiate(Res.GameObjects["Bubble"]);

                                gameObjContainer.AddGo(ExsitBubble[collision.newGridX - 1][collision.gridY + 1],
                                        collision.newGridX - 1 + "_" + (collision.gridY + 1));
                                ExsitBubble[collision.newGridX - 1][collision.gridY + 1].GetComponent<BubbleEle>().Initialize(collision.gridX - 1,
                                        collision.gridY + 1,checkBubble.GetComponent<BubbleEle>().kind, false, false);
                                ExsitBubble[collision.newGridX - 1][collision.gridY + 1].GetComponent<BubbleEle>().newGridX = collision.newGridX - 1;
                                newBubble = ExsitBubble[collision.newGridX - 1][collision.gridY + 1];
                            }
                        }
                    }
                    else
                    {
                        // Even row. Row 0 fails newGridX >= 1 and the last column fails gridY <
                        // GRID_X_SIZE - 1, so neither places anything. For example, row 4, column
                        // 6 tries [3][6].
                        if (collision.newGridX >= 1 && collision.gridY < GRID_X_SIZE - 1 && ExsitBubble[collision.newGridX - 1][collision.gridY] == null)
                        {
                            // The array row and the Initialize row both drop by one, while the
                            // column stays at gridY.
                            ExsitBubble[collision.newGridX - 1][collision.gridY] = (GameObject)Instantiate(Res.GameObjects["Bubble"]);

                            gameObjContainer.AddGo(ExsitBubble[collision.newGridX - 1][collision.gridY],
                                        collision.newGridX - 1 + "_" + collision.gridY);
                            ExsitBubble[collision.newGridX - 1][collision.gridY].GetComponent<BubbleEle>().Initialize(collision.gridX - 1, collision.gridY,
                                checkBubble.GetComponent<BubbleEle>().kind, false, false);
                            ExsitBubble[collision.newGridX - 1][collision.gridY].GetComponent<BubbleEle>().newGridX = collision.newGridX - 1;
                            newBubble = ExsitBubble[collision.newGridX - 1][collision.gridY];
                            
                        }
                    }
                    break;
                // Case 2 targets the cell before the hit one in the same row and, when that cell
                // is occupied, falls back to the next row.
                case 2:
                    if (collision.gridY > 0)
                    {
                        if (collision.gridY < GRID_X_SIZE)
                        {
                            // For example, a hit at row 2, column 5 tries [2][4], registered as
                            // "2_4".
                            if (ExsitBubble[collision.newGridX][collision.gridY - 1] == null)
                            {
                                // The same row is kept, so newGridX and gridX are passed through
                                // unchanged and only the column drops by one.
                                ExsitBubble[collision.newGridX][collision.gridY - 1] = (GameObject)Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[collision.newGridX][collision.gridY - 1],
                                        collision.newGridX + "_" + (collision.gridY - 1));
                                ExsitBubble[collision.newGridX][collision.gridY - 1].GetComponent<BubbleEle>().Initialize(collision.gridX,
                                        collision.gridY - 1,checkBubble.GetComponent<BubbleEle>().kind, false, false);
                                ExsitBubble[collision.newGridX][collision.gridY - 1].GetComponent<BubbleEle>().newGridX = collision.newGridX;
                                newBubble = ExsitBubble[collision.newGridX][collision.gridY - 1];
                            }
                            else
                            {
                                // In the last row there is no next row to fall back to, so this
                                // empty branch ends the case with nothing placed.
                                if (collision.newGridX >= (GRID_Y_SIZE - 1))
                                {

                                }
                                else if (collision.newGridX % 2 == 0)
                                {
                                    // The even-row fallback is the next row one column lower. For
                                    // example, row 2, column 5 tries [3][4].
                                    if (ExsitBubble[collision.newGridX + 1][collision.gridY - 1] == null)
                                    {
                                        // The key uses newGridX + 1, evaluated as an integer
                                        // before concatenation, so row 2, column 5 gives "3_4".
                                        ExsitBubble[collision.newGridX + 1][collision.gridY - 1] = (GameObject)Instantiate(Res.GameObjects["Bubble"]);
                                        gameObjContainer.AddGo(ExsitBubble[collision.newGridX + 1][collision.gridY - 1],
                                        collision.newGridX + 1 + "_" + (collision.gridY - 1));
                                        ExsitBubble[collision.newGridX + 1][collision.gridY - 1].GetComponent<BubbleEle>().Initialize(collision.gridX + 1,
                                            collision.gridY - 1,checkBubble.GetComponent<BubbleEle>().kind, false, false);
                                        ExsitBubble[collision.newGridX + 1][collision.gridY - 1].GetComponent<BubbleEle>().newGridX = collision.newGridX + 1;
                                        newBubble = ExsitBubble[collision.newGridX + 1][collision.gridY - 1];
                                    }
                                }
                                else
                                {
                                    // The odd-row fallback is the same column in the next row. For
                                    // example, row 3, column 5 tries [4][5].
                                    if (ExsitBubble[collision.newGridX + 1][collision.gridY] == null)
                                    {
                                        ExsitBubble[collision.newGridX + 1][collision.gridY] = (GameObject)Instantiate(Res.GameObjects["Bubble"]);

                                        // As with the other keys, the addition happens first, so
                                        // row 3, column 5 gives "4_5".
                                        gameObjContainer.AddGo(ExsitBubble[collision.newGridX + 1][collision.gridY],
                                        collision.newGridX + 1 + "_" + collision.gridY);
                                        ExsitBubble[collision.newGridX + 1][collision.gridY].GetComponent<BubbleEle>().Initialize(collision.gridX + 1,
                                            collision.gridY,checkBubble.GetComponent<BubbleEle>().kind, false, false);
                                        ExsitBubble[collision.newGridX + 1][collision.gridY].GetComponent<BubbleEle>().newGridX = collision.newGridX + 1;
                                        newBubble = ExsitBubble[collision.newGridX + 1][collision.gridY];
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // At column 0 the same-row cell does not exist, so the only choice is
                        // [newGridX + 1][gridY], and only when the hit bubble is not in the last
                        // row.
                        if (collision.newGridX < GRID_Y_SIZE - 1)
                        {
                            if (ExsitBubble[collision.newGridX + 1][collision.gridY] == null)
                            {
                                // For example, row 0, column 0 fills [1][0] with Initialize row
                                // gridX + 1.
                                ExsitBubble[collision.newGridX + 1][collision.gridY] = (GameObject)Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[collision.newGridX + 1][collision.gridY],
                                        collision.newGridX + 1 + "_" + collision.gridY);
                                ExsitBubble[collision.newGridX + 1][collision.gridY].GetComponent<BubbleEle>().Initialize(collision.gridX + 1,
                                    collision.gridY,checkBubble.GetComponent<BubbleEle>().kind, false, false);
                                ExsitBubble[collision.newGridX + 1][collision.gridY].GetComponent<BubbleEle>().newGridX = collision.newGridX + 1;
                                newBubble = ExsitBubble[collision.newGridX + 1][collision.gridY];
                            }
                        }
                    }
                    break;
                // Case 3 targets the cell after the hit one in the same row, [newGridX][gridY +
                // 1], and falls back to the next row when that cell is taken or the row ends.
                case 3:
                    if (collision.newGridX % 2 != 0)
                    {
                        // From an odd row, the same-row cell is tried only below GRID_X_SIZE - 2,
                        // the same odd-row limit used in case 1.
                        if (collision.gridY < GRID_X_SIZE - 2)
                        {
                            // For example, row 1, column 3 tries [1][4] first, then [2][4].
                            if (ExsitBubble[collision.newGridX][collision.gridY + 1] == null)
                            {
                                ExsitBubble[collision.newGridX][collision.gridY + 1] = (GameObject)Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[collision.newGridX][collision.gridY + 1],
                                        collision.newGridX + "_" + (collision.gridY + 1));
                                ExsitBubble[collision.newGridX][collision.gridY + 1].GetComponent<BubbleEle>().Initialize(collision.gridX,
                                        collision.gridY + 1,checkBubble.GetComponent<BubbleEle>().kind, false, false);
                                ExsitBubble[collision.newGridX][collision.gridY + 1].GetComponent<BubbleEle>().newGridX = collision.newGridX;
                                newBubble = ExsitBubble[collision.newGridX][collision.gridY + 1];
                            }
                            else
                            {
                                // The odd-row fallback is the next row one column further. The
                                // newGridX < GRID_Y_SIZE - 1 test comes first in the && chain, so
                                // in the last row the array is never read at newGridX + 1.
                                if (collision.newGridX < (GRID_Y_SIZE - 1) && ExsitBubble[collision.newGridX + 1][collision.gridY + 1] == null)
                                {
                                    ExsitBubble[collision.newGridX + 1][collision.gridY + 1] = (GameObject)Instantiate(Res.GameObjects["Bubble"]);

                                    gameObjContainer.AddGo(ExsitBubble[collision.newGridX + 1][collision.gridY + 1],
                                        collision.newGridX + 1 + "_" + (collision.gridY + 1));
                                    ExsitBubble[collision.newGridX + 1][collision.gridY + 1].GetComponent<BubbleEle>().Initialize(collision.gridX + 1,
                                        collision.gridY + 1,checkBubble.GetComponent<BubbleEle>().kind, false, false);
                                    ExsitBubble[collision.newGridX + 1][collision.gridY + 1].GetComponent<BubbleEle>().newGridX = collision.newGridX + 1;
                                    newBubble = ExsitBubble[collision.newGridX + 1][collision.gridY + 1];
                                }
                            }
                        }
                        else
                        {
                            // At the odd-row edge column the same-row cell is not tried, and only
                            // the next-row cell at gridY + 1 is considered, again guarded by the
                            // row bound first.
                            if (collision.newGridX < (GRID_Y_SIZE - 1) && ExsitBubble[collision.newGridX + 1][collision.gridY + 1] == null)
                            {
                                ExsitBubble[collision.newGridX + 1][collision.gridY + 1] = (GameObject)Instantiate(Res.GameObjects["Bubble"]);

                                gameObjContainer.AddGo(ExsitBubble[collision.newGridX + 1][collision.gridY + 1],
                                        collision.newGridX + 1 + "_" + (collision.gridY + 1));
                                ExsitBubble[collision.newGridX + 1][collision.gridY + 1].GetComponent<BubbleEle>().Initialize(collision.gridX + 1,
                                        collision.gridY + 1,checkBubble.GetComponent<BubbleEle>().kind, false, false);
                                ExsitBubble[collision.newGridX + 1][collision.gridY + 1].GetComponent<BubbleEle>().newGridX = collision.newGridX + 1;
                                newBubble = ExsitBubble[collision.newGridX + 1][collision.gridY + 1];
                            }
                        }
                    }
                    else
                    {
                        // From even rows the same-row cell is tried whenever gridY is below
                        // GRID_X_SIZE - 1, one column further than the odd-row limit.
                        if (collision.gridY < GRID_X_SIZE - 1)
                        {
                            if (ExsitBubble[collision.newGridX][collision.gridY + 1] == null)
                            {
                                ExsitBubble[collision.newGridX][collision.gridY + 1] = (GameObject)Instantiate(Res.GameObjects["Bubble"]);

                                gameObjContainer.AddGo(ExsitBubble[collision.newGridX][collision.gridY + 1],
                                        collision.newGridX + "_" + (collision.gridY + 1));
                                ExsitBubble[collision.newGridX][collision.gridY + 1].GetComponent<BubbleEle>().Initialize(collision.gridX,
                                        collision.gridY + 1,checkBubble.GetComponent<BubbleEle>().kind, false, false);
                                ExsitBubble[collision.newGridX][collision.gridY + 1].GetComponent<BubbleEle>().newGridX = collision.newGridX;
                                newBubble = ExsitBubble[collision.newGridX][collision.gridY + 1];
                            }
                            else
                            {
                                // The even-row fallback is the same column in the next row. For
                                // example, row 2, column 3 tries [2][4] and then [3][3].
                                if (collision.newGridX < (GRID_Y_SIZE - 1) && ExsitBubble[collision.newGridX + 1][collision.gridY] == null)
                                {
                                    ExsitBubble[collision.newGridX + 1][collision.gridY] = (GameObject)Instantiate(Res.GameObjects["Bubble"]);

                                    gameObjContainer.AddGo(ExsitBubble[collision.newGridX + 1][collision.gridY],
                                        collision.newGridX + 1 + "_" + collision.gridY);
                                    ExsitBubble[collision.newGridX + 1][collision.gridY].GetComponent<BubbleEle>().Initialize(collision.gridX + 1,
                                        collision.gridY,checkBubble.GetComponent<BubbleEle>().kind, false, false);
                                    ExsitBubble[collision.newGridX + 1][collision.gridY].GetComponent<BubbleEle>().newGridX = collision.newGridX + 1;
                                    newBubble = ExsitBubble[collision.newGridX + 1][collision.gridY];
                                }
                            }
                        }
                        else
                        {
                            // In the last column of an even row the next-row cell is at gridY - 1.
                            // With GRID_X_SIZE of 10, row 2, column 9 tries [3][8].
                            if (collision.newGridX < (GRID_Y_SIZE - 1) && ExsitBubble[collision.newGridX + 1][collision.gridY - 1] == null)
                            {
                                ExsitBubble[collision.newGridX + 1][collision.gridY - 1] = (GameObject)Instantiate(Res.GameObjects["Bubble"]);

                                gameObjContainer.AddGo(ExsitBubble[collision.newGridX + 1][collision.gridY - 1],
                                        collision.newGridX + 1 + "_" + (collision.gridY - 1));
                                ExsitBubble[collision.newGridX + 1][collision.gridY - 1].GetComponent<BubbleEle>().Initialize(collision.gridX + 1,
                                        collision.gridY - 1,checkBubble.GetComponent<BubbleEle>().kind, false, false);
                                ExsitBubble[collision.newGridX + 1][collision.gridY - 1].GetComponent<BubbleEle>().newGridX = collision.newGridX + 1;
                                newBubble = ExsitBubble[collision.newGridX + 1][collision.gridY - 1];
                            }
                        }
                    }
                    break;
                // Case 4 targets the next row on the lower-column side: [newGridX + 1][gridY] from
                // odd rows and [newGridX + 1][gridY - 1] from even rows. Same-row and other
                // next-row cells serve as fallbacks.
                case 4:
                    if (collision.newGridX % 2 != 0)
                    {
                        // For example, odd row 3, column 2 tries [4][2] first, then [3][1].
                        if (collision.newGridX < GRID_Y_SIZE - 1)
                        {
                            if (ExsitBubble[collision.newGridX + 1][collision.gridY] == null)
                            {
                                ExsitBubble[collision.newGridX + 1][collision.gridY] = (GameObject)Instantiate(Res.GameObjects["Bubble"]);

                                gameObjContainer.AddGo(ExsitBubble[collision.newGridX + 1][collision.gridY],
                                        collision.newGridX + 1 + "_" + collision.gridY);
                                ExsitBubble[collision.newGridX + 1][collision.gridY].GetComponent<BubbleEle>().Initialize(collision.gridX + 1,
                                        collision.gridY,checkBubble.GetComponent<BubbleEle>().kind, false, false);
                                ExsitBubble[collision.newGridX + 1][collision.gridY].GetComponent<BubbleEle>().newGridX = collision.newGridX + 1;
                                newBubble = ExsitBubble[collision.newGridX + 1][collision.gridY];
                            }
                            else
                            {
                                // The same-row cell before the hit one needs a column to its left,
                                // so column 0 takes the branch below instead.
                                if (collision.gridY > 0)
                                {
                                    if (ExsitBubble[collision.newGridX][collision.gridY - 1] == null)
                                    {
                                        ExsitBubble[collision.newGridX][collision.gridY - 1] = (GameObject)Instantiate(Res.GameObjects["Bubble"]);
                                        gameObjContainer.AddGo(ExsitBubble[collision.newGridX][collision.gridY - 1],
                                        collision.newGridX + "_" + (collision.gridY - 1));
                                        ExsitBubble[collision.newGridX][collision.gridY - 1].GetComponent<BubbleEle>().Initialize(collision.gridX,
                                            collision.gridY - 1,checkBubble.GetComponent<BubbleEle>().kind, false, false);
                                        ExsitBubble[collision.newGridX][collision.gridY - 1].GetComponent<BubbleEle>().newGridX = collision.newGridX;
                                        newBubble = ExsitBubble[collision.newGridX][collision.gridY - 1];
                                    }
                                }
                                else
                                {
                                    // At column 0 of an odd row the fallback moves to the next
                                    // row's following column. For example, row 3, column 0 tries
                                    // [4][1].
                                    if (ExsitBubble[collision.newGridX + 1][collision.gridY + 1] == null)
                                    {
                                        ExsitBubble[collision.newGridX + 1][collision.gridY + 1] = (GameObject)Instantiate(Res.GameObjects["Bubble"]);

                                        gameObjContainer.AddGo(ExsitBubble[collision.newGridX + 1][collision.gridY + 1],
                                        collision.newGridX + 1 + "_" + (collision.gridY + 1));
                                        ExsitBubble[collision.newGridX + 1][collision.gridY + 1].GetComponent<BubbleEle>().Initialize(collision.gridX + 1,
                                            collision.gridY + 1,checkBubble.GetComponent<BubbleEle>().kind, false, false);
                                        ExsitBubble[collision.newGridX + 1][collision.gridY + 1].GetComponent<BubbleEle>().newGridX = collision.newGridX + 1;
                                        newBubble = ExsitBubble[collision.newGridX + 1][collision.gridY + 1];
                                    }
                                }
                            }
                        }
                        else
                        {
                            // In the last row only the same-row cell [newGridX][gridY - 1] is
                            // possible, and column 0 has none, so nothing is placed there.
                            if (collision.gridY > 0 && ExsitBubble[collision.newGridX][collision.gridY - 1] == null)
                            {
                                ExsitBubble[collision.newGridX][collision.gridY - 1] = (GameObject)Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[collision.newGridX][collision.gridY - 1],
                                        collision.newGridX + "_" + (collision.gridY - 1));
                                ExsitBubble[collision.newGridX][collision.gridY - 1].GetComponent<BubbleEle>().Initialize(collision.gridX,
                                    collision.gridY - 1,checkBubble.GetComponent<BubbleEle>().kind, false, false);
                                ExsitBubble[collision.newGridX][collision.gridY - 1].GetComponent<BubbleEle>().newGridX = collision.newGridX;
                                newBubble = ExsitBubble[collision.newGridX][collision.gridY - 1];
                            }
                        }
                    }
                    else
                    {
                        // The even-row preferred cell sits at gridY - 1, so it needs gridY above
                        // 0.
                        if (collision.gridY > 0)
                        {
                            if (collision.newGridX < GRID_Y_SIZE - 1)
                            {
                                // For example, even row 2, column 4 tries [3][3], then [2][3],
                                // then [3][4].
                                if (ExsitBubble[collision.newGridX + 1][collision.gridY - 1] == null)
                                {
                                    ExsitBubble[collision.newGridX + 1][collision.gridY - 1] = (GameObject)Instantiate(Res.GameObjects["Bubble"]);

                                    gameObjContainer.AddGo(ExsitBubble[collision.newGridX + 1][collision.gridY - 1],
                                        collision.newGridX + 1 + "_" + (collision.gridY - 1));
                                    ExsitBubble[collision.newGridX + 1][collision.gridY - 1].GetComponent<BubbleEle>().Initialize(collision.gridX + 1,
                                        collision.gridY - 1,checkBubble.GetComponent<BubbleEle>().kind, false, false);
                                    ExsitBubble[collision.newGridX + 1][collision.gridY - 1].GetComponent<BubbleEle>().newGridX = collision.newGridX + 1;
                                    newBubble = ExsitBubble[collision.newGridX + 1][collision.gridY - 1];
                                }
                                else
                                {
                                    // Second choice is the same-row cell before the hit one,
                                    // keeping newGridX and gridX unchanged.
                                    if (ExsitBubble[collision.newGridX][collision.gridY - 1] == null)
                                    {
                                        ExsitBubble[collision.newGridX][collision.gridY - 1] = (GameObject)Instantiate(Res.GameObjects["Bubble"]);

                                        gameObjContainer.AddGo(ExsitBubble[collision.newGridX][collision.gridY - 1],
                                        collision.newGridX + "_" + (collision.gridY - 1));
                                        ExsitBubble[collision.newGridX][collision.gridY - 1].GetComponent<BubbleEle>().Initialize(collision.gridX,
                                            collision.gridY - 1,checkBubble.GetComponent<BubbleEle>().kind, false, false);
                                        ExsitBubble[collision.newGridX][collision.gridY - 1].GetComponent<BubbleEle>().newGridX = collision.newGridX;
                                        newBubble = ExsitBubble[collision.newGridX][collision.gridY - 1];
                                    }
                                    else
                                    {
                                        // Third choice is the next row in the same column. It is
                                        // skipped in the last column, where the bound check fails
                                        // before the array is read.
                                        if (collision.gridY < GRID_X_SIZE - 1 && ExsitBubble[collision.newGridX + 1][collision.gridY] == null)
                                        {
                                            ExsitBubble[collision.newGridX + 1][collision.gridY] = (GameObject)Instantiate(Res.GameObjects["Bubble"]);

                                            gameObjContainer.AddGo(ExsitBubble[collision.newGridX + 1][collision.gridY],
                                        collision.newGridX + 1 + "_" + collision.gridY);
                                            ExsitBubble[collision.newGridX + 1][collision.gridY].GetComponent<BubbleEle>().Initialize(collision.gridX + 1,
                                                collision.gridY,checkBubble.GetComponent<BubbleEle>().kind, false, false);
                                            ExsitBubble[collision.newGridX + 1][collision.gridY].GetComponent<BubbleEle>().newGridX = collision.newGridX + 1;
                                            newBubble = ExsitBubble[collision.newGridX + 1][collision.gridY];
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // In the last row of the grid, only the same-row cell
                                // [newGridX][gridY - 1] is tried.
                                if (ExsitBubble[collision.newGridX][collision.gridY - 1] == null)
                                {
                                    ExsitBubble[collision.newGridX][collision.gridY - 1] = (GameObject)Instantiate(Res.GameObjects["Bubble"]);
                                    gameObjContainer.AddGo(ExsitBubble[collision.newGridX][collision.gridY - 1],
                                        collision.newGridX + "_" + (collision.gridY - 1));
                                    ExsitBubble[collision.newGridX][collision.gridY - 1].GetComponent<BubbleEle>().Initialize(collision.gridX,
                                        collision.gridY - 1,checkBubble.GetComponent<BubbleEle>().kind, false, false);
                                    ExsitBubble[collision.newGridX][collision.gridY - 1].GetComponent<BubbleEle>().newGridX = collision.newGridX;
                                    newBubble = ExsitBubble[collision.newGridX][collision.gridY - 1];
                                }
                            }
                        }
                        else
                        {
                            // At column 0 of an even row, gridY - 1 does not exist, so the next
                            // row in the same column is tried if there is a next row. For example,
                            // row 2, column 0 tries [3][0].
                            if (collision.newGridX < GRID_Y_SIZE - 1 && ExsitBubble[collision.newGridX + 1][collision.gridY] == null)
                            {
                                ExsitBubble[collision.newGridX + 1][collision.gridY] = (GameObject)Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[collision.newGridX + 1][collision.gridY],
                                        collision.newGridX + 1 + "_" + collision.gridY);
                                ExsitBubble[collision.newGridX + 1][collision.gridY].GetComponent<BubbleEle>().Initialize(collision.gridX + 1,
                                    collision.gridY,checkBubble.GetComponent<BubbleEle>().kind, false, false);
                                ExsitBubble[collision.newGridX + 1][collision.gridY].GetComponent<BubbleEle>().newGridX = collision.newGridX + 1;
                                newBubble = ExsitBubble[collision.newGridX + 1][collision.gridY];
                            }
                        }
                    }
                    break;
                // Case 5 targets the next row on the higher-column side: [newGridX + 1][gridY + 1]
                // from odd rows and [newGridX + 1][gridY] from even rows.
                case 5:
                    if (collision.newGridX % 2 != 0)
                    {
                        // For example, odd row 1, column 2 tries [2][3] first, then [1][3].
                        if (collision.newGridX < GRID_Y_SIZE - 1)
                        {
                            if (ExsitBubble[collision.newGridX + 1][collision.gridY + 1] == null)
                            {
                                ExsitBubble[collision.newGridX + 1][collision.gridY + 1] = (GameObject)Instantiate(Res.GameObjects["Bubble"]);

                                gameObjContainer.AddGo(ExsitBubble[collision.newGridX + 1][collision.gridY + 1],
                                        collision.newGridX + 1 + "_" + (collision.gridY + 1));
                                ExsitBubble[collision.newGridX + 1][collision.gridY + 1].GetComponent<BubbleEle>().Initialize(collision.gridX + 1,
                                        collision.gridY + 1,checkBubble.GetComponent<BubbleEle>().kind, false, false);
                                ExsitBubble[collision.newGridX + 1][collision.gridY + 1].GetComponent<BubbleEle>().newGridX = collision.newGridX + 1;
                                newBubble = ExsitBubble[collision.newGridX + 1][collision.gridY + 1];
                            }
                            else
                            {
                                // The same-row fallback keeps the odd-row limit of GRID_X_SIZE -
                                // 2. At or beyond that column the fallback switches to the next
                                // row in the same column, so row 1 at column GRID_X_SIZE - 2 tries
                                // [2][GRID_X_SIZE - 2].
                                if (collision.gridY < GRID_X_SIZE - 2)
                                {
                                    if (ExsitBubble[collision.newGridX][collision.gridY + 1] == null)
                                    {
                                        ExsitBubble[collision.newGridX][collision.gridY + 1] = (GameObject)Instantiate(Res.GameObjects["Bubble"]);
                                        gameObjContainer.AddGo(ExsitBubble[collision.newGridX][collision.gridY + 1],
                                        collision.newGridX + "_" + (collision.gridY + 1));
                                        ExsitBubble[collision.newGridX][collision.gridY + 1].GetComponent<BubbleEle>().Initialize(collision.gridX,
                                            collision.gridY + 1,checkBubble.GetComponent<BubbleEle>().kind, false, false);
                                        ExsitBubble[collision.newGridX][collision.gridY + 1].GetComponent<BubbleEle>().newGridX = collision.newGridX;
                                        newBubble = ExsitBubble[collision.newGridX][collision.gridY + 1];
                                    }
                                }
                                else
                                {
                                    // This is the third option for an odd row near its last
                                    // column, filling the cell directly below in index terms.
                                    if (ExsitBubble[collision.newGridX + 1][collision.gridY] == null)
                                    {
                                        ExsitBubble[collision.newGridX + 1][collision.gridY] = (GameObject)Instantiate(Res.GameObjects["Bubble"]);

                                        gameObjContainer.AddGo(ExsitBubble[collision.newGridX + 1][collision.gridY],
                                        collision.newGridX + 1 + "_" + collision.gridY);
                                        ExsitBubble[collision.newGridX + 1][collision.gridY].GetComponent<BubbleEle>().Initialize(collision.gridX + 1,
                                            collision.gridY,checkBubble.GetComponent<BubbleEle>().kind, false, false);
                                        ExsitBubble[collision.newGridX + 1][collision.gridY].GetComponent<BubbleEle>().newGridX = collision.newGridX + 1;
                                        newBubble = ExsitBubble[collision.newGridX + 1][collision.gridY];
                                    }
                                }
                            }
                        }
                        else
                        {
                            // In the last row only the same-row cell after the hit one can be
                            // filled, under the odd-row column limit.
                            if (collision.gridY < GRID_X_SIZE - 2 && ExsitBubble[collision.newGridX][collision.gridY + 1] == null)
                            {
                                ExsitBubble[collision.newGridX][collision.gridY + 1] = (GameObject)Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[collision.newGridX][collision.gridY + 1],
                                        collision.newGridX + "_" + (collision.gridY + 1));
                                ExsitBubble[collision.newGridX][collision.gridY + 1].GetComponent<BubbleEle>().Initialize(collision.gridX,
                                    collision.gridY + 1,checkBubble.GetComponent<BubbleEle>().kind, false, false);
                                ExsitBubble[collision.newGridX][collision.gridY + 1].GetComponent<BubbleEle>().newGridX = collision.newGridX;
                                newBubble = ExsitBubble[collision.newGridX][collision.gridY + 1];
                            }
                        }
                    }
                    else
                    {
                        if (collision.newGridX < GRID_Y_SIZE - 1)
                        {

                            // Even rows below the last column try the next row in the same column
                            // first. For example, row 2, column 4 tries [3][4], then [2][5].
                            if (collision.gridY < GRID_X_SIZE - 1)
                            {
                                // The Initialize row is gridX + 1 and the column is unchanged,
                                // matching the slot [newGridX + 1][gridY].
                                if (ExsitBubble[collision.newGridX + 1][collision.gridY] == null)
                                {
                                    ExsitBubble[collision.newGridX + 1][collision.gridY] = (GameObject)Instantiate(Res.GameObjects["Bubble"]);

                                    gameObjContainer.AddGo(ExsitBubble[collision.newGridX + 1][collision.gridY],
                                        collision.newGridX + 1 + "_" + collision.gridY);
                                    ExsitBubble[collision.newGridX + 1][collision.gridY].GetComponent<BubbleEle>().Initialize(collision.gridX + 1,
                                        collision.gridY,checkBubble.GetComponent<BubbleEle>().kind, false, false);
                                    ExsitBubble[collision.newGridX + 1][collision.gridY].GetComponent<BubbleEle>().newGridX = collision.newGridX + 1;
                                    newBubble = ExsitBubble[collision.newGridX + 1][collision.gridY];
                                }
                                else
                                {
                                    if (collision.gridY < GRID_X_SIZE - 1)
                                    {
                                        if (ExsitBubble[collision.newGridX][collision.gridY + 1] == null)
                                        {
                                            ExsitBubble[collision.newGridX][collision.gridY + 1] = (GameObject)Instantiate(Res.GameObjects["Bubble"]);

                                            gameObjContainer.AddGo(ExsitBubble[collision.newGridX][collision.gridY + 1],
                                        collision.newGridX + "_" + (collision.gridY + 1));
                                            ExsitBubble[collision.newGridX][collision.gridY + 1].GetComponent<BubbleEle>().Initialize(collision.gridX,
                                                collision.gridY + 1,checkBubble.GetComponent<BubbleEle>().kind, false, false);
                                            ExsitBubble[collision.newGridX][collision.gridY + 1].GetComponent<BubbleEle>().newGridX = collision.newGridX;
                                            newBubble = ExsitBubble[collision.newGridX][collision.gridY + 1];
                                        }
                                    }
                                    else
                                    {
                                        if (collision.gridY > 0 && ExsitBubble[collision.newGridX + 1][collision.gridY - 1] == null)
                                        {
                                            ExsitBubble[collision.newGridX + 1][collision.gridY - 1] = (GameObject)Instantiate(Res.GameObjects["Bubble"]);

                                            gameObjContainer.AddGo(ExsitBubble[collision.newGridX + 1][collision.gridY - 1],
                                        collision.newGridX + 1 + "_" + (collision.gridY - 1));
                                            ExsitBubble[collision.newGridX + 1][collision.gridY - 1].GetComponent<BubbleEle>().Initialize(collision.gridX + 1,
                                                collision.gridY - 1,checkBubble.GetComponent<BubbleEle>().kind, false, false);
                                            ExsitBubble[collision.newGridX + 1][collision.gridY - 1].GetComponent<BubbleEle>().newGridX = collision.newGridX + 1;
                                            newBubble = ExsitBubble[collision.newGridX + 1][collision.gridY - 1];
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // In an even row's last column the next row's cell at gridY - 1 is
                                // used, provided gridY is above 0.
                                if (collision.gridY > 0 && ExsitBubble[collision.newGridX + 1][collision.gridY - 1] == null)
                                {
                                    ExsitBubble[collision.newGridX + 1][collision.gridY - 1] = (GameObject)Instantiate(Res.GameObjects["Bubble"]);

                                    gameObjContainer.AddGo(ExsitBubble[collision.newGridX + 1][collision.gridY - 1],
                                        collision.newGridX + 1 + "_" + (collision.gridY - 1));
                                    ExsitBubble[collision.newGridX + 1][collision.gridY - 1].GetComponent<BubbleEle>().Initialize(collision.gridX + 1,
                                        collision.gridY - 1,checkBubble.GetComponent<BubbleEle>().kind, false, false);
                                    ExsitBubble[collision.newGridX + 1][collision.gridY - 1].GetComponent<BubbleEle>().newGridX = collision.newGridX + 1;
                                    newBubble = ExsitBubble[collision.newGridX + 1][collision.gridY - 1];
                                }
                            }
                        }
                        else
                        {
                            // In the last row only the same-row cell after the hit one can be
                            // filled, and only below column GRID_X_SIZE - 1.
                            if (collision.gridY < GRID_X_SIZE - 1 && ExsitBubble[collision.newGridX][collision.gridY + 1] == null)
                            {
                                ExsitBubble[collision.newGridX][collision.gridY + 1] = (GameObject)Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[collision.newGridX][collision.gridY + 1],
                                        collision.newGridX + "_" + (collision.gridY + 1));
                                ExsitBubble[collision.newGridX][collision.gridY + 1].GetComponent<BubbleEle>().Initialize(collision.gridX,
                                    collision.gridY + 1,checkBubble.GetComponent<BubbleEle>().kind, false, false);
                                ExsitBubble[collision.newGridX][collision.gridY + 1].GetComponent<BubbleEle>().newGridX = collision.newGridX;
                                newBubble = ExsitBubble[collision.newGridX][collision.gridY + 1];
                            }
                        }
                    }
                    break;

            }
            // newBubble is not reset in this method, so this test is true whenever the field holds
            // an object, including one left from earlier code when this call placed nothing.
            if (newBubble != null)
            {
                // Positioning runs only after Initialize and the newGridX assignment, so the new
                // bubble's grid fields are already set when it is placed.
                newBubble.GetComponent<BubbleEle>().SetIntialPosition();
            }
        }
    }
}
