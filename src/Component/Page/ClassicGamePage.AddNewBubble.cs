/*
 * Finds where a shot bubble settles after a collision: for a hit bubble and one of six sides, it
 * picks an empty cell of the ExsitBubble grid next to the hit bubble and fills it with a new
 * bubble. The grid is indexed [newGridX][gridY], row first, and rows are staggered, so which
 * column a diagonal neighbour sits in depends on whether newGridX is odd or even. When the
 * preferred cell is taken or off the grid, some branches try another neighbour, and when no
 * candidate is free nothing is created. Each placement instantiates the "Bubble" prefab, stores it
 * in the grid, parents it under gameObjContainer, initializes it and records it in newBubble. The
 * shared fields collisionBubbleSprite and checkBubble must be set before the call, and whatever
 * newBubble holds is positioned only after the switch.
 */
using UnityEngine;
using Assets.Scripts.Util;
using Assets.Scripts.Component.Element;

namespace Assets.Scripts.Component.Page {
    public partial class ClassicGamePage : BaseGamePage {

        /// <summary>
        /// Places a new bubble of the shot bubble's kind next to the hit bubble, on the side given by index.
        /// </summary>
        /// <param name="index">Side of the hit bubble, 0 to 5.</param>
        private void AddNewBubble(int index) {
            // Without a hit bubble there is no reference cell, so the method returns at once,
            // creating nothing and leaving newBubble untouched.
            if (collisionBubbleSprite == null) {
                return;
            }
            // The hit bubble's BubbleEle supplies the reference cell: newGridX is the row index
            // into ExsitBubble and the row part of the new object's name, gridY is the column
            // index, and gridX is the row value handed to Initialize; every offset below is
            // applied to these.
            BubbleEle collisionBubble = collisionBubbleSprite.GetComponent<BubbleEle>();
            // Going by the cells each case writes, 0 and 1 target row newGridX - 1 (left and right
            // diagonal), 2 and 3 the same row at gridY - 1 and gridY + 1, and 4 and 5 row newGridX
            // + 1 (left and right diagonal). Any other index matches no case and leaves the grid
            // unchanged.
            switch (index) {
            // Stagger rule used throughout: from an odd row the diagonal neighbours in the
            // adjacent rows are at columns gridY and gridY + 1, from an even row at gridY - 1 and
            // gridY. Example: from (3,4) the left diagonal above is (2,4); from (2,4) it is (1,3).
            case 0:
                // A non-negative odd newGridX is at least 1, so row newGridX - 1 exists here
                // without a separate row check.
                if (collisionBubble.newGridX % 2 != 0) {
                    // The gridY > 0 test guards only the fallback column gridY - 1; with gridY at
                    // 0 the else branch tries the diagonal cell alone.
                    if (collisionBubble.gridY > 0) {
                        // Odd-row left diagonal above is (newGridX - 1, gridY); if it is taken,
                        // the left neighbour in the same row is tried next, e.g. from (3,4): first
                        // (2,4), then (3,3).
                        if (ExsitBubble [collisionBubble.newGridX - 1] [collisionBubble.gridY] == null) {
                            // Placement sequence repeated in every branch: storing the instance in
                            // ExsitBubble first makes the null checks treat the cell as taken,
                            // then the object is parented, initialized, given its row and
                            // recorded.
                            ExsitBubble [collisionBubble.newGridX - 1] [collisionBubble.gridY] = (GameObject)GameObject.Instantiate (Res.GameObjects ["Bubble"]);
                            // Extension.AddGo receives the container, the new object and a name
                            // built as row + "_" + column from the same indices as the array slot,
                            // e.g. "2_4", with an empty string as the last argument.
                            Extension.AddGo (gameObjContainer, ExsitBubble [collisionBubble.newGridX - 1] [collisionBubble.gridY], (collisionBubble.newGridX - 1) + "_" + collisionBubble.gridY, string.Empty);
                            // Initialize takes gridX with the same row offset as the array slot
                            // rather than newGridX, plus the column, the shot bubble's kind read
                            // from checkBubble, and three false flags.
                            ExsitBubble [collisionBubble.newGridX - 1] [collisionBubble.gridY].GetComponent<BubbleEle> ().Initialize (collisionBubble.gridX - 1, collisionBubble.gridY, checkBubble.GetComponent<BubbleEle> ().kind, false,false,false);
                            // newGridX is assigned after Initialize from the hit bubble's newGridX
                            // with the same offset, so the new bubble's newGridX equals the row
                            // index of its array slot even where the hit bubble's gridX and
                            // newGridX differ.
                            ExsitBubble [collisionBubble.newGridX - 1] [collisionBubble.gridY].GetComponent<BubbleEle> ().newGridX = collisionBubble.newGridX - 1;
                            // newBubble is the field positioned after the switch; only a
                            // successful placement assigns it.
                            newBubble = ExsitBubble [collisionBubble.newGridX - 1] [collisionBubble.gridY];
                        } else if (ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY - 1] == null) {
                            ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY - 1] = (GameObject)GameObject.Instantiate (Res.GameObjects ["Bubble"]);
                            Extension.AddGo (gameObjContainer, ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY - 1], collisionBubble.newGridX + "_" + (collisionBubble.gridY - 1), string.Empty);
                            ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY - 1].GetComponent<BubbleEle> ().Initialize (collisionBubble.gridX, collisionBubble.gridY - 1, checkBubble.GetComponent<BubbleEle> ().kind, false,false,false);
                            ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY - 1].GetComponent<BubbleEle> ().newGridX = collisionBubble.newGridX;
                            newBubble = ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY - 1];
                        }
                    } else {
                        // With gridY at 0 there is no left neighbour to fall back to, so only
                        // (newGridX - 1, 0) is tried.
                        if (ExsitBubble [collisionBubble.newGridX - 1] [collisionBubble.gridY] == null) {
                            ExsitBubble [collisionBubble.newGridX - 1] [collisionBubble.gridY] = (GameObject)GameObject.Instantiate (Res.GameObjects ["Bubble"]);
                            Extension.AddGo (gameObjContainer, ExsitBubble [collisionBubble.newGridX - 1] [collisionBubble.gridY], (collisionBubble.newGridX - 1) + "_" + collisionBubble.gridY, string.Empty);
                            ExsitBubble [collisionBubble.newGridX - 1] [collisionBubble.gridY].GetComponent<BubbleEle> ().Initialize (collisionBubble.gridX - 1, collisionBubble.gridY, checkBubble.GetComponent<BubbleEle> ().kind, false,false,false);
                            ExsitBubble [collisionBubble.newGridX - 1] [collisionBubble.gridY].GetComponent<BubbleEle> ().newGridX = collisionBubble.newGridX - 1;
                            newBubble = ExsitBubble [collisionBubble.newGridX - 1] [collisionBubble.gridY];
                        }
                    }
                } else {
                    // Even row: the left diagonal above is (newGridX - 1, gridY - 1), so both row
                    // and column must be at least 1; on row 0 or column 0 side 0 adds nothing, and
                    // there is no fallback. Example: from (2,4) the target is (1,3).
                    if (collisionBubble.newGridX >= 1 && collisionBubble.gridY >= 1) {
                        if (ExsitBubble [collisionBubble.newGridX - 1] [collisionBubble.gridY - 1] == null) {
                            ExsitBubble [collisionBubble.newGridX - 1] [collisionBubble.gridY - 1] = (GameObject)GameObject.Instantiate (Res.GameObjects ["Bubble"]);
                            Extension.AddGo (gameObjContainer, ExsitBubble [collisionBubble.newGridX - 1] [collisionBubble.gridY - 1], (collisionBubble.newGridX - 1) + "_" + (collisionBubble.gridY - 1), string.Empty);
                            ExsitBubble [collisionBubble.newGridX - 1] [collisionBubble.gridY - 1].GetComponent<BubbleEle> ().Initialize (collisionBubble.gridX - 1, collisionBubble.gridY - 1, checkBubble.GetComponent<BubbleEle> ().kind, false,false,false);
                            ExsitBubble [collisionBubble.newGridX - 1] [collisionBubble.gridY - 1].GetComponent<BubbleEle> ().newGridX = collisionBubble.newGridX - 1;
                            newBubble = ExsitBubble [collisionBubble.newGridX - 1] [collisionBubble.gridY - 1];
                        }
                    }
                }
                break;
            case 1:
                // Odd row: the right diagonal above is (newGridX - 1, gridY + 1). Example: from
                // (3,4) the target is (2,5).
                if (collisionBubble.newGridX % 2 != 0) {
                    // Both branches of this test try the same diagonal cell; they differ only in
                    // that this branch, when that cell is taken, may fall back to the right
                    // neighbour in the same row.
                    if (collisionBubble.gridY <= GRID_X_SIZE - 2) {
                        if (ExsitBubble [collisionBubble.newGridX - 1] [collisionBubble.gridY + 1] == null) {
                            ExsitBubble [collisionBubble.newGridX - 1] [collisionBubble.gridY + 1] = (GameObject)GameObject.Instantiate (Res.GameObjects ["Bubble"]);
                            Extension.AddGo (gameObjContainer, ExsitBubble [collisionBubble.newGridX - 1] [collisionBubble.gridY + 1], (collisionBubble.newGridX - 1) + "_" + (collisionBubble.gridY + 1), string.Empty);
                            ExsitBubble [collisionBubble.newGridX - 1] [collisionBubble.gridY + 1].GetComponent<BubbleEle> ().Initialize (collisionBubble.gridX - 1, collisionBubble.gridY + 1, checkBubble.GetComponent<BubbleEle> ().kind, false,false,false);
                            ExsitBubble [collisionBubble.newGridX - 1] [collisionBubble.gridY + 1].GetComponent<BubbleEle> ().newGridX = collisionBubble.newGridX - 1;
                            newBubble = ExsitBubble [collisionBubble.newGridX - 1] [collisionBubble.gridY + 1];
                        } else {
                            // The fallback needs gridY < GRID_X_SIZE - 2, stricter than the
                            // enclosing test, so at gridY equal to GRID_X_SIZE - 2 a taken
                            // diagonal leaves nothing placed; it is the same column limit odd rows
                            // use for gridY + 1 in sides 3 and 5.
                            if (collisionBubble.gridY < GRID_X_SIZE - 2) {
                                if (ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1] == null) {
                                    ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1] = (GameObject)GameObject.Instantiate (Res.GameObjects ["Bubble"]);
                                    Extension.AddGo (gameObjContainer, ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1], collisionBubble.newGridX + "_" + (collisionBubble.gridY + 1), string.Empty);
                                    ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1].GetComponent<BubbleEle> ().Initialize (collisionBubble.gridX, collisionBubble.gridY + 1, checkBubble.GetComponent<BubbleEle> ().kind, false,false,false);
                                    ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1].GetComponent<BubbleEle> ().newGridX = collisionBubble.newGridX;
                                    newBubble = ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1];
                                }
                            }
                        }
                    } else {
                        // For gridY above GRID_X_SIZE - 2 the diagonal (newGridX - 1, gridY + 1)
                        // is the only candidate, with no fallback.
                        if (ExsitBubble [collisionBubble.newGridX - 1] [collisionBubble.gridY + 1] == null) {
                            ExsitBubble [collisionBubble.newGridX - 1] [collisionBubble.gridY + 1] = (GameObject)GameObject.Instantiate (Res.GameObjects ["Bubble"]);
                            Extension.AddGo (gameObjContainer, ExsitBubble [collisionBubble.newGridX - 1] [collisionBubble.gridY + 1], (collisionBubble.newGridX - 1) + "_" + (collisionBubble.gridY + 1), string.Empty);
                            ExsitBubble [collisionBubble.newGridX - 1] [collisionBubble.gridY + 1].GetComponent<BubbleEle> ().Initialize (collisionBubble.gridX - 1, collisionBubble.gridY + 1, checkBubble.GetComponent<BubbleEle> ().kind, false,false,false);
                            ExsitBubble [collisionBubble.newGridX - 1] [collisionBubble.gridY + 1].GetComponent<BubbleEle> ().newGridX = collisionBubble.newGridX - 1;
                            newBubble = ExsitBubble [collisionBubble.newGridX - 1] [collisionBubble.gridY + 1];
                        }
                    }
                } else {
                    // Even row: the right diagonal above is (newGridX - 1, gridY), e.g. from (2,4)
                    // it is (1,4); this needs a row above and gridY below GRID_X_SIZE - 1, and has
                    // no fallback.
                    if (collisionBubble.newGridX >= 1 && collisionBubble.gridY < GRID_X_SIZE - 1) {
                        if (ExsitBubble [collisionBubble.newGridX - 1] [collisionBubble.gridY] == null) {
                            ExsitBubble [collisionBubble.newGridX - 1] [collisionBubble.gridY] = (GameObject)GameObject.Instantiate (Res.GameObjects ["Bubble"]);
                            Extension.AddGo (gameObjContainer, ExsitBubble [collisionBubble.newGridX - 1] [collisionBubble.gridY], (collisionBubble.newGridX - 1) + "_" + collisionBubble.gridY, string.Empty);
                            ExsitBubble [collisionBubble.newGridX - 1] [collisionBubble.gridY].GetComponent<BubbleEle> ().Initialize (collisionBubble.gridX - 1, collisionBubble.gridY, checkBubble.GetComponent<BubbleEle> ().kind, false,false,false);
                            ExsitBubble [collisionBubble.newGridX - 1] [collisionBubble.gridY].GetComponent<BubbleEle> ().newGridX = collisionBubble.newGridX - 1;
                            newBubble = ExsitBubble [collisionBubble.newGridX - 1] [collisionBubble.gridY];
                        }
                    }
                }
                break;
            // Side 2 targets the left neighbour in the same row; when that is taken or absent, the
            // code turns to the row below instead.
            case 2:
                // gridY > 0 means a left neighbour exists; the inner test against GRID_X_SIZE only
                // bounds gridY from above.
                if (collisionBubble.gridY > 0) {
                    if (collisionBubble.gridY < GRID_X_SIZE) {
                        // First choice: (newGridX, gridY - 1), e.g. from (3,4) the cell (3,3).
                        if (ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY - 1] == null) {
                            ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY - 1] = (GameObject)GameObject.Instantiate (Res.GameObjects ["Bubble"]);
                            Extension.AddGo (gameObjContainer, ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY - 1], collisionBubble.newGridX + "_" + (collisionBubble.gridY - 1), string.Empty);
                            ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY - 1].GetComponent<BubbleEle> ().Initialize (collisionBubble.gridX, collisionBubble.gridY - 1, checkBubble.GetComponent<BubbleEle> ().kind, false,false,false);
                            ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY - 1].GetComponent<BubbleEle> ().newGridX = collisionBubble.newGridX;
                            newBubble = ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY - 1];
                        } else {
                            // The fallback writes into row newGridX + 1, so it is skipped on the
                            // last row, GRID_Y_SIZE - 1.
                            if (collisionBubble.newGridX < GRID_Y_SIZE - 1) {
                                // Even row: the lower-left diagonal is (newGridX + 1, gridY - 1),
                                // e.g. from (2,4) it is (3,3).
                                if (collisionBubble.newGridX % 2 == 0) {
                                    if (ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY - 1] == null) {
                                        ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY - 1] = (GameObject)GameObject.Instantiate (Res.GameObjects ["Bubble"]);
                                        Extension.AddGo (gameObjContainer, ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY - 1], (collisionBubble.newGridX + 1) + "_" + (collisionBubble.gridY - 1), string.Empty);
                                        ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY - 1].GetComponent<BubbleEle> ().Initialize (collisionBubble.gridX + 1, collisionBubble.gridY - 1, checkBubble.GetComponent<BubbleEle> ().kind, false,false,false);
                                        ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY - 1].GetComponent<BubbleEle> ().newGridX = collisionBubble.newGridX + 1;
                                        newBubble = ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY - 1];
                                    }
                                } else {
                                    // Odd row: the lower-left diagonal is (newGridX + 1, gridY),
                                    // e.g. from (3,4) it is (4,4).
                                    if (ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY] == null) {
                                        ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY] = (GameObject)GameObject.Instantiate (Res.GameObjects ["Bubble"]);
                                        Extension.AddGo (gameObjContainer, ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY], (collisionBubble.newGridX + 1) + "_" + collisionBubble.gridY, string.Empty);
                                        ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY].GetComponent<BubbleEle> ().Initialize (collisionBubble.gridX + 1, collisionBubble.gridY, checkBubble.GetComponent<BubbleEle> ().kind, false,false,false);
                                        ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY].GetComponent<BubbleEle> ().newGridX = collisionBubble.newGridX + 1;
                                        newBubble = ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY];
                                    }
                                }
                            }
                        }
                    }
                } else {
                    // With gridY not above 0 there is no left neighbour, so (newGridX + 1, gridY)
                    // in the next row is tried directly; the && short-circuits, so the array is
                    // not read when newGridX is already the last row.
                    if (collisionBubble.newGridX < GRID_Y_SIZE - 1 && ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY] == null) {
                        ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY] = (GameObject)GameObject.Instantiate (Res.GameObjects ["Bubble"]);
                        Extension.AddGo (gameObjContainer, ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY], (collisionBubble.newGridX + 1) + "_" + collisionBubble.gridY, string.Empty);
                        ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY].GetComponent<BubbleEle> ().Initialize (collisionBubble.gridX + 1, collisionBubble.gridY, checkBubble.GetComponent<BubbleEle> ().kind, false,false,false);
                        ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY].GetComponent<BubbleEle> ().newGridX = collisionBubble.newGridX + 1;
                        newBubble = ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY];
                    }
                }
                break;
            // Side 3 targets the right neighbour in the same row, with a fallback to a diagonal in
            // the row below.
            case 3:
                if (collisionBubble.newGridX % 2 != 0) {
                    // Odd row: gridY + 1 is used only while gridY < GRID_X_SIZE - 2, one column
                    // less than the even-row branch allows.
                    if (collisionBubble.gridY < GRID_X_SIZE - 2) {
                        // First choice: (newGridX, gridY + 1), e.g. from (3,4) the cell (3,5).
                        if (ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1] == null) {
                            ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1] = (GameObject)GameObject.Instantiate (Res.GameObjects ["Bubble"]);
                            Extension.AddGo (gameObjContainer, ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1], collisionBubble.newGridX + "_" + (collisionBubble.gridY + 1), string.Empty);
                            ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1].GetComponent<BubbleEle> ().Initialize (collisionBubble.gridX, collisionBubble.gridY + 1, checkBubble.GetComponent<BubbleEle> ().kind, false,false,false);
                            ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1].GetComponent<BubbleEle> ().newGridX = collisionBubble.newGridX;
                            newBubble = ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1];
                        } else {
                            // When the right neighbour is taken, the odd-row lower-right diagonal
                            // (newGridX + 1, gridY + 1) is tried if a next row exists, e.g. from
                            // (3,4) the cell (4,5).
                            if (collisionBubble.newGridX < GRID_Y_SIZE - 1) {
                                if (ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY + 1] == null) {
                                    ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY + 1] = (GameObject)GameObject.Instantiate (Res.GameObjects ["Bubble"]);
                                    Extension.AddGo (gameObjContainer, ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY + 1], (collisionBubble.newGridX + 1) + "_" + (collisionBubble.gridY + 1), string.Empty);
                                    ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY + 1].GetComponent<BubbleEle> ().Initialize (collisionBubble.gridX + 1, collisionBubble.gridY + 1, checkBubble.GetComponent<BubbleEle> ().kind, false,false,false);
                                    ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY + 1].GetComponent<BubbleEle> ().newGridX = collisionBubble.newGridX + 1;
                                    newBubble = ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY + 1];
                                }
                            }
                        }
                    } else {
                        // At or past the odd-row column limit the lower-right diagonal is the only
                        // candidate; the && keeps the array read behind the last-row check.
                        if (collisionBubble.newGridX < GRID_Y_SIZE - 1 && ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY + 1] == null) {
                            ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY + 1] = (GameObject)GameObject.Instantiate (Res.GameObjects ["Bubble"]);
                            Extension.AddGo (gameObjContainer, ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY + 1], (collisionBubble.newGridX + 1) + "_" + (collisionBubble.gridY + 1), string.Empty);
                            ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY + 1].GetComponent<BubbleEle> ().Initialize (collisionBubble.gridX + 1, collisionBubble.gridY + 1, checkBubble.GetComponent<BubbleEle> ().kind, false,false,false);
                            ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY + 1].GetComponent<BubbleEle> ().newGridX = collisionBubble.newGridX + 1;
                            newBubble = ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY + 1];
                        }
                    }
                } else {
                    // Even row: a right neighbour is used while gridY < GRID_X_SIZE - 1.
                    if (collisionBubble.gridY < GRID_X_SIZE - 1) {
                        if (ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1] == null) {
                            ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1] = (GameObject)GameObject.Instantiate (Res.GameObjects ["Bubble"]);
                            Extension.AddGo (gameObjContainer, ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1], collisionBubble.newGridX + "_" + (collisionBubble.gridY + 1), string.Empty);
                            ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1].GetComponent<BubbleEle> ().Initialize (collisionBubble.gridX, collisionBubble.gridY + 1, checkBubble.GetComponent<BubbleEle> ().kind, false,false,false);
                            ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1].GetComponent<BubbleEle> ().newGridX = collisionBubble.newGridX;
                            newBubble = ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1];
                        } else {
                            // Even-row lower-right diagonal is (newGridX + 1, gridY), e.g. from
                            // (2,4) it is (3,4); tried only if a next row exists, with the &&
                            // keeping the array read behind that check.
                            if (collisionBubble.newGridX < GRID_Y_SIZE - 1 && ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY] == null) {
                                ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY] = (GameObject)GameObject.Instantiate (Res.GameObjects ["Bubble"]);
                                Extension.AddGo (gameObjContainer, ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY], (collisionBubble.newGridX + 1) + "_" + collisionBubble.gridY, string.Empty);
                                ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY].GetComponent<BubbleEle> ().Initialize (collisionBubble.gridX + 1, collisionBubble.gridY, checkBubble.GetComponent<BubbleEle> ().kind, false,false,false);
                                ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY].GetComponent<BubbleEle> ().newGridX = collisionBubble.newGridX + 1;
                                newBubble = ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY];
                            }
                        }
                    } else {
                        // In the last even-row column the lower-left diagonal (newGridX + 1, gridY
                        // - 1) is tried instead, e.g. from (2, GRID_X_SIZE - 1) it is (3,
                        // GRID_X_SIZE - 2).
                        if (collisionBubble.newGridX < GRID_Y_SIZE - 1 && ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY - 1] == null) {
                            ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY - 1] = (GameObject)GameObject.Instantiate (Res.GameObjects ["Bubble"]);
                            Extension.AddGo (gameObjContainer, ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY - 1], (collisionBubble.newGridX + 1) + "_" + (collisionBubble.gridY - 1), string.Empty);
                            ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY - 1].GetComponent<BubbleEle> ().Initialize (collisionBubble.gridX + 1, collisionBubble.gridY - 1, checkBubble.GetComponent<BubbleEle> ().kind, false,false,false);
                            ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY - 1].GetComponent<BubbleEle> ().newGridX = collisionBubble.newGridX + 1;
                            newBubble = ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY - 1];
                        }
                    }
                }
                break;
            // Side 4 targets the lower-left diagonal in row newGridX + 1, with fallbacks that
            // depend on row parity and on whether gridY is 0.
            case 4:
                // Odd row: the lower-left diagonal is (newGridX + 1, gridY), e.g. from (3,4) it is
                // (4,4).
                if (collisionBubble.newGridX % 2 != 0) {
                    // The diagonal needs a next row; on the last odd row the else branch tries
                    // only the left neighbour in the same row.
                    if (collisionBubble.newGridX < GRID_Y_SIZE - 1) {
                        if (ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY] == null) {
                            ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY] = (GameObject)GameObject.Instantiate (Res.GameObjects ["Bubble"]);
                            Extension.AddGo (gameObjContainer, ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY], (collisionBubble.newGridX + 1) + "_" + collisionBubble.gridY, string.Empty);
                            ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY].GetComponent<BubbleEle> ().Initialize (collisionBubble.gridX + 1, collisionBubble.gridY, checkBubble.GetComponent<BubbleEle> ().kind, false,false,false);
                            ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY].GetComponent<BubbleEle> ().newGridX = collisionBubble.newGridX + 1;
                            newBubble = ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY];
                        } else {
                            // When the diagonal is taken, the left neighbour (newGridX, gridY - 1)
                            // is tried if gridY > 0.
                            if (collisionBubble.gridY > 0) {
                                if (ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY - 1] == null) {
                                    ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY - 1] = (GameObject)GameObject.Instantiate (Res.GameObjects ["Bubble"]);
                                    Extension.AddGo (gameObjContainer, ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY - 1], collisionBubble.newGridX + "_" + (collisionBubble.gridY - 1), string.Empty);
                                    ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY - 1].GetComponent<BubbleEle> ().Initialize (collisionBubble.gridX, collisionBubble.gridY - 1, checkBubble.GetComponent<BubbleEle> ().kind, false,false,false);
                                    ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY - 1].GetComponent<BubbleEle> ().newGridX = collisionBubble.newGridX;
                                    newBubble = ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY - 1];
                                }
                            } else {
                                // In column 0 there is no left neighbour, so the other lower
                                // diagonal, (newGridX + 1, gridY + 1), is tried instead, e.g. from
                                // (3,0) the cell (4,1).
                                if (ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY + 1] == null) {
                                    ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY + 1] = (GameObject)GameObject.Instantiate (Res.GameObjects ["Bubble"]);
                                    Extension.AddGo (gameObjContainer, ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY + 1], (collisionBubble.newGridX + 1) + "_" + (collisionBubble.gridY + 1), string.Empty);
                                    ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY + 1].GetComponent<BubbleEle> ().Initialize (collisionBubble.gridX + 1, collisionBubble.gridY + 1, checkBubble.GetComponent<BubbleEle> ().kind, false,false,false);
                                    ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY + 1].GetComponent<BubbleEle> ().newGridX = collisionBubble.newGridX + 1;
                                    newBubble = ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY + 1];
                                }
                            }
                        }
                    } else {
                        // Last odd row: only the left neighbour can be used, and the && keeps the
                        // array read behind the gridY > 0 test.
                        if (collisionBubble.gridY > 0 && ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY - 1] == null) {
                            ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY - 1] = (GameObject)GameObject.Instantiate (Res.GameObjects ["Bubble"]);
                            Extension.AddGo (gameObjContainer, ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY - 1], collisionBubble.newGridX + "_" + (collisionBubble.gridY - 1), string.Empty);
                            ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY - 1].GetComponent<BubbleEle> ().Initialize (collisionBubble.gridX, collisionBubble.gridY - 1, checkBubble.GetComponent<BubbleEle> ().kind, false,false,false);
                            ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY - 1].GetComponent<BubbleEle> ().newGridX = collisionBubble.newGridX;
                            newBubble = ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY - 1];
                        }
                    }
                } else {
                    // Even row: the lower-left diagonal (newGridX + 1, gridY - 1) needs gridY > 0;
                    // column 0 is handled by the else branch.
                    if (collisionBubble.gridY > 0) {
                        // With a next row, up to three cells are tried in turn: the diagonal, the
                        // left neighbour, then the lower-right diagonal (newGridX + 1, gridY).
                        // Example from (2,4): (3,3), then (2,3), then (3,4).
                        if (collisionBubble.newGridX < GRID_Y_SIZE - 1) {
                            if (ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY - 1] == null) {
                                ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY - 1] = (GameObject)GameObject.Instantiate (Res.GameObjects ["Bubble"]);
                                Extension.AddGo (gameObjContainer, ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY - 1], (collisionBubble.newGridX + 1) + "_" + (collisionBubble.gridY - 1), string.Empty);
                                ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY - 1].GetComponent<BubbleEle> ().Initialize (collisionBubble.gridX + 1, collisionBubble.gridY - 1, checkBubble.GetComponent<BubbleEle> ().kind, false,false,false);
                                ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY - 1].GetComponent<BubbleEle> ().newGridX = collisionBubble.newGridX + 1;
                                newBubble = ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY - 1];
                            } else {
                                if (ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY - 1] == null) {
                                    ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY - 1] = (GameObject)GameObject.Instantiate (Res.GameObjects ["Bubble"]);
                                    Extension.AddGo (gameObjContainer, ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY - 1], collisionBubble.newGridX + "_" + (collisionBubble.gridY - 1), string.Empty);
                                    ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY - 1].GetComponent<BubbleEle> ().Initialize (collisionBubble.gridX, collisionBubble.gridY - 1, checkBubble.GetComponent<BubbleEle> ().kind, false,false,false);
                                    ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY - 1].GetComponent<BubbleEle> ().newGridX = collisionBubble.newGridX;
                                    newBubble = ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY - 1];
                                } else {
                                    // The third candidate also requires gridY < GRID_X_SIZE - 1,
                                    // so from the last even-row column nothing is placed when the
                                    // first two cells are taken.
                                    if (collisionBubble.gridY < GRID_X_SIZE - 1 && ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY] == null) {
                                        ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY] = (GameObject)GameObject.Instantiate (Res.GameObjects ["Bubble"]);
                                        Extension.AddGo (gameObjContainer, ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY], (collisionBubble.newGridX + 1) + "_" + collisionBubble.gridY, string.Empty);
                                        ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY].GetComponent<BubbleEle> ().Initialize (collisionBubble.gridX + 1, collisionBubble.gridY, checkBubble.GetComponent<BubbleEle> ().kind, false,false,false);
                                        ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY].GetComponent<BubbleEle> ().newGridX = collisionBubble.newGridX + 1;
                                        newBubble = ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY];
                                    }
                                }
                            }
                        } else {
                            // Last even row: the left neighbour (newGridX, gridY - 1) is the only
                            // candidate.
                            if (ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY - 1] == null) {
                                ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY - 1] = (GameObject)GameObject.Instantiate (Res.GameObjects ["Bubble"]);
                                Extension.AddGo (gameObjContainer, ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY - 1], collisionBubble.newGridX + "_" + (collisionBubble.gridY - 1), string.Empty);
                                ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY - 1].GetComponent<BubbleEle> ().Initialize (collisionBubble.gridX, collisionBubble.gridY - 1, checkBubble.GetComponent<BubbleEle> ().kind, false,false,false);
                                ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY - 1].GetComponent<BubbleEle> ().newGridX = collisionBubble.newGridX;
                                newBubble = ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY - 1];
                            }
                        }
                    } else {
                        // Column 0 of an even row: the lower-left diagonal would be column -1, so
                        // the lower-right diagonal (newGridX + 1, gridY) is tried instead, if a
                        // next row exists.
                        if (collisionBubble.newGridX < GRID_Y_SIZE - 1 && ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY] == null) {
                            ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY] = (GameObject)GameObject.Instantiate (Res.GameObjects ["Bubble"]);
                            Extension.AddGo (gameObjContainer, ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY], (collisionBubble.newGridX + 1) + "_" + collisionBubble.gridY, string.Empty);
                            ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY].GetComponent<BubbleEle> ().Initialize (collisionBubble.gridX + 1, collisionBubble.gridY, checkBubble.GetComponent<BubbleEle> ().kind, false,false,false);
                            ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY].GetComponent<BubbleEle> ().newGridX = collisionBubble.newGridX + 1;
                            newBubble = ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY];
                        }
                    }
                }
                break;
            // Side 5 targets the lower-right diagonal in row newGridX + 1, with same-row and
            // lower-left fallbacks.
            case 5:
                // Odd row: the lower-right diagonal is (newGridX + 1, gridY + 1), e.g. from (3,4)
                // it is (4,5).
                if (collisionBubble.newGridX % 2 != 0) {
                    // The diagonal needs a next row; on the last odd row the else branch tries
                    // only the right neighbour.
                    if (collisionBubble.newGridX < GRID_Y_SIZE - 1) {
                        if (ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY + 1] == null) {
                            ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY + 1] = (GameObject)GameObject.Instantiate (Res.GameObjects ["Bubble"]);
                            Extension.AddGo (gameObjContainer, ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY + 1], (collisionBubble.newGridX + 1) + "_" + (collisionBubble.gridY + 1), string.Empty);
                            ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY + 1].GetComponent<BubbleEle> ().Initialize (collisionBubble.gridX + 1, collisionBubble.gridY + 1, checkBubble.GetComponent<BubbleEle> ().kind, false,false,false);
                            ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY + 1].GetComponent<BubbleEle> ().newGridX = collisionBubble.newGridX + 1;
                            newBubble = ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY + 1];
                        } else {
                            // When the diagonal is taken, the right neighbour is tried while gridY
                            // < GRID_X_SIZE - 2; past that limit the lower-left diagonal (newGridX
                            // + 1, gridY) is tried instead.
                            if (collisionBubble.gridY < GRID_X_SIZE - 2) {
                                if (ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1] == null) {
                                    ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1] = (GameObject)GameObject.Instantiate (Res.GameObjects ["Bubble"]);
                                    Extension.AddGo (gameObjContainer, ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1], collisionBubble.newGridX + "_" + (collisionBubble.gridY + 1), string.Empty);
                                    ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1].GetComponent<BubbleEle> ().Initialize (collisionBubble.gridX, collisionBubble.gridY + 1, checkBubble.GetComponent<BubbleEle> ().kind, false,false,false);
                                    ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1].GetComponent<BubbleEle> ().newGridX = collisionBubble.newGridX;
                                    newBubble = ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1];
                                }
                            } else {
                                if (ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY] == null) {
                                    ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY] = (GameObject)GameObject.Instantiate (Res.GameObjects ["Bubble"]);
                                    Extension.AddGo (gameObjContainer, ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY], (collisionBubble.newGridX + 1) + "_" + collisionBubble.gridY, string.Empty);
                                    ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY].GetComponent<BubbleEle> ().Initialize (collisionBubble.gridX + 1, collisionBubble.gridY, checkBubble.GetComponent<BubbleEle> ().kind, false,false,false);
                                    ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY].GetComponent<BubbleEle> ().newGridX = collisionBubble.newGridX + 1;
                                    newBubble = ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY];
                                }
                            }
                        }
                    } else {
                        // Last odd row: the right neighbour (newGridX, gridY + 1) is the only
                        // candidate, under the same odd-row column limit, with the && keeping the
                        // array read behind it.
                        if (collisionBubble.gridY < GRID_X_SIZE - 2 && ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1] == null) {
                            ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1] = (GameObject)GameObject.Instantiate (Res.GameObjects ["Bubble"]);
                            Extension.AddGo (gameObjContainer, ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1], collisionBubble.newGridX + "_" + (collisionBubble.gridY + 1), string.Empty);
                            ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1].GetComponent<BubbleEle> ().Initialize (collisionBubble.gridX, collisionBubble.gridY + 1, checkBubble.GetComponent<BubbleEle> ().kind, false,false,false);
                            ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1].GetComponent<BubbleEle> ().newGridX = collisionBubble.newGridX;
                            newBubble = ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1];
                        }
                    }
                } else {
                    // Even row with a next row: the lower-right diagonal is (newGridX + 1, gridY),
                    // e.g. from (2,4) it is (3,4).
                    if (collisionBubble.newGridX < GRID_Y_SIZE - 1) {
                        // Below the last column the diagonal is tried first and the right
                        // neighbour (newGridX, gridY + 1) second.
                        if (collisionBubble.gridY < GRID_X_SIZE - 1) {
                            if (ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY] == null) {
                                ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY] = (GameObject)GameObject.Instantiate (Res.GameObjects ["Bubble"]);
                                Extension.AddGo (gameObjContainer, ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY], (collisionBubble.newGridX + 1) + "_" + collisionBubble.gridY, string.Empty);
                                ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY].GetComponent<BubbleEle> ().Initialize (collisionBubble.gridX + 1, collisionBubble.gridY, checkBubble.GetComponent<BubbleEle> ().kind, false,false,false);
                                ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY].GetComponent<BubbleEle> ().newGridX = collisionBubble.newGridX + 1;
                                newBubble = ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY];
                            } else {
                                if (collisionBubble.gridY < GRID_X_SIZE - 1) {
                                    if (ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1] == null) {
                                        ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1] = (GameObject)GameObject.Instantiate (Res.GameObjects ["Bubble"]);
                                        Extension.AddGo (gameObjContainer, ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1], collisionBubble.newGridX + "_" + (collisionBubble.gridY + 1), string.Empty);
                                        ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1].GetComponent<BubbleEle> ().Initialize (collisionBubble.gridX, collisionBubble.gridY + 1, checkBubble.GetComponent<BubbleEle> ().kind, false,false,false);
                                        ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1].GetComponent<BubbleEle> ().newGridX = collisionBubble.newGridX;
                                        newBubble = ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1];
                                    }
                                } else {
                                    if (collisionBubble.gridY > 0) {
                                        if (ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY - 1] == null) {
                                            ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY - 1] = (GameObject)GameObject.Instantiate (Res.GameObjects ["Bubble"]);
                                            Extension.AddGo (gameObjContainer, ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY - 1], (collisionBubble.newGridX + 1) + "_" + (collisionBubble.gridY - 1), string.Empty);
                                            ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY - 1].GetComponent<BubbleEle> ().Initialize (collisionBubble.gridX + 1, collisionBubble.gridY - 1, checkBubble.GetComponent<BubbleEle> ().kind, false,false,false);
                                            ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY - 1].GetComponent<BubbleEle> ().newGridX = collisionBubble.newGridX + 1;
                                            newBubble = ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY - 1];
                                        }
                                    }
                                }
                            }
                        } else {
                            // In the last column the lower-left diagonal (newGridX + 1, gridY - 1)
                            // is tried instead, with gridY > 0 checked before the array read.
                            if (collisionBubble.gridY > 0 && ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY - 1] == null) {
                                ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY - 1] = (GameObject)GameObject.Instantiate (Res.GameObjects ["Bubble"]);
                                Extension.AddGo (gameObjContainer, ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY - 1], (collisionBubble.newGridX + 1) + "_" + (collisionBubble.gridY - 1), string.Empty);
                                ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY - 1].GetComponent<BubbleEle> ().Initialize (collisionBubble.gridX + 1, collisionBubble.gridY - 1, checkBubble.GetComponent<BubbleEle> ().kind, false,false,false);
                                ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY - 1].GetComponent<BubbleEle> ().newGridX = collisionBubble.newGridX + 1;
                                newBubble = ExsitBubble [collisionBubble.newGridX + 1] [collisionBubble.gridY - 1];
                            }
                        }
                    } else {
                        // Last even row: only the right neighbour (newGridX, gridY + 1) is tried,
                        // while gridY < GRID_X_SIZE - 1.
                        if (collisionBubble.gridY < GRID_X_SIZE - 1 && ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1] == null) {
                            ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1] = (GameObject)GameObject.Instantiate (Res.GameObjects ["Bubble"]);
                            Extension.AddGo (gameObjContainer, ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1], collisionBubble.newGridX + "_" + (collisionBubble.gridY + 1), string.Empty);
                            ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1].GetComponent<BubbleEle> ().Initialize (collisionBubble.gridX, collisionBubble.gridY + 1, checkBubble.GetComponent<BubbleEle> ().kind, false,false,false);
                            ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1].GetComponent<BubbleEle> ().newGridX = collisionBubble.newGridX;
                            newBubble = ExsitBubble [collisionBubble.newGridX] [collisionBubble.gridY + 1];
                        }
                    }
                }
                break;
            }
            // newBubble is a field that this method assigns only on a successful placement, so
            // when no cell was filled this test sees whatever the field already held.
            if (newBubble != null) {
                // Positioning runs once, after the switch, so the new bubble's grid fields,
                // newGridX included, are all set before SetIntialPosition is called on it.
                newBubble.GetComponent<BubbleEle> ().SetIntialPosition ();
            }
        }

    }
}
