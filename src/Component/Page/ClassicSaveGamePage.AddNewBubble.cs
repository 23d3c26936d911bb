/*
 * Creates a bubble in an empty grid cell next to the bubble that was hit, and gives it the kind of
 * the shot bubble. The index picks one side of the hit bubble. The target cell comes from the hit
 * bubble's row (newGridX) and column (gridY), with an offset that depends on whether the row is
 * odd or even. When that cell is taken or lies outside the grid, some branches try one or two
 * nearby cells in turn. The new bubble is stored in ExsitBubble, registered with gameObjContainer,
 * recorded in newBubble and then moved to its starting position. The method reads and writes the
 * fields collisionBubbleSprite, checkBubble, ExsitBubble and newBubble, which belong to the rest
 * of the partial class.
 */
using System;
using UnityEngine;
using Assets.Scripts.Util;
using Assets.Scripts.Component.Element;
using DG.Tweening;

namespace Assets.Scripts.Component.Page {
	public partial class ClassicSaveGamePage : BaseGamePage {

		//新生成的泡泡
		private void AddNewBubble(int index)
		{
			// With no hit bubble there is no anchor cell to measure from, so nothing is created
			// and newBubble is left as it is.
			if (null == collisionBubbleSprite)
				return;
			// Every candidate cell is measured from this bubble. newGridX selects the row array in
			// ExsitBubble and gridY the column within it; gridX is read only to build the row
			// passed to Initialize.
			BubbleEle collisionScript = collisionBubbleSprite.GetComponent<BubbleEle>();

			// The first cell tried for each index, 0 to 5, is upper-left, upper-right, left,
			// right, lower-left and lower-right. Later branches fall back to another neighbour
			// when that one is occupied or off the grid. Any other index matches no case and
			// creates nothing.
			switch (index)
			{
				// Upper-left side. There is a same-row left fallback for odd rows only.
				case 0:
					// Row parity sets the hex offset. An odd row's neighbours in the rows above
					// and below are at columns gridY and gridY + 1; an even row's are at gridY - 1
					// and gridY. An odd newGridX is at least 1, so newGridX - 1 is a valid row
					// without a separate check.
					if (collisionScript.newGridX % 2 != 0)
					{
						// gridY > 0 is needed only for the fallback, which reads column gridY - 1.
						// Column 0 uses the branch further down.
						if (collisionScript.gridY > 0)
						{
							// For an odd row, upper-left keeps the same column. For example,
							// newGridX 3 and gridY 4 try ExsitBubble[2][4] first, then
							// ExsitBubble[3][3].
							if (null == ExsitBubble[collisionScript.newGridX - 1][collisionScript.gridY])
							{
								// Every placement follows the same steps: instantiate the Bubble
								// prefab from Res.GameObjects, store it in the empty slot,
								// register it with gameObjContainer, initialize it with the shot
								// bubble's kind, set its newGridX and record it in newBubble. The
								// slot is written first because the following lines read the
								// object back through the same index.
								ExsitBubble[collisionScript.newGridX - 1][collisionScript.gridY] =
									(GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
								// The container key is the row and column joined by an underscore,
								// so row 2, column 4 gives "2_4". It uses the same newGridX-based
								// row as the array slot.
								gameObjContainer.AddGo(ExsitBubble[collisionScript.newGridX - 1][collisionScript.gridY], (collisionScript.newGridX - 1) + "_" + collisionScript.gridY);
								// Initialize receives a row built from gridX rather than newGridX,
								// with the same offset as the slot. The kind comes from
								// checkBubble, not from the hit bubble.
								ExsitBubble[collisionScript.newGridX - 1][collisionScript.gridY].GetComponent<BubbleEle>().Initialize(collisionScript.gridX - 1,
									collisionScript.gridY, checkBubble.GetComponent<BubbleEle>().kind);
								// newGridX is assigned after Initialize, so the array row is what
								// newGridX holds afterwards, whatever Initialize does with its
								// first argument.
								ExsitBubble[collisionScript.newGridX - 1][collisionScript.gridY].GetComponent<BubbleEle>().newGridX = collisionScript.newGridX - 1;
								// newBubble is the object the closing SetIntialPosition call acts
								// on.
								newBubble = ExsitBubble[collisionScript.newGridX - 1][collisionScript.gridY];
							}
							else if (null == ExsitBubble[collisionScript.newGridX][collisionScript.gridY - 1])
							{
								// Upper-left is taken, so the bubble goes to the left neighbour in
								// the same row. The outer gridY > 0 test keeps gridY - 1 at 0 or
								// above.
								ExsitBubble[collisionScript.newGridX][collisionScript.gridY - 1] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
								gameObjContainer.AddGo(ExsitBubble[collisionScript.newGridX][collisionScript.gridY - 1], collisionScript.newGridX + "_" + (collisionScript.gridY - 1));
								ExsitBubble[collisionScript.newGridX][collisionScript.gridY - 1].GetComponent<BubbleEle>().Initialize(collisionScript.gridX, collisionScript.gridY - 1,
									checkBubble.GetComponent<BubbleEle>().kind);
								ExsitBubble[collisionScript.newGridX][collisionScript.gridY - 1].GetComponent<BubbleEle>().newGridX = collisionScript.newGridX;
								newBubble = ExsitBubble[collisionScript.newGridX][collisionScript.gridY - 1];
							}
						}
						else if (null == ExsitBubble[collisionScript.newGridX - 1][collisionScript.gridY])
						{
							// An odd row at column 0 has nothing to its left, so only the cell
							// straight above is tried.
							ExsitBubble[collisionScript.newGridX - 1][collisionScript.gridY] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
							gameObjContainer.AddGo(ExsitBubble[collisionScript.newGridX - 1][collisionScript.gridY], (collisionScript.newGridX - 1) + "_" + collisionScript.gridY);
							ExsitBubble[collisionScript.newGridX - 1][collisionScript.gridY].GetComponent<BubbleEle>().Initialize(collisionScript.gridX - 1,
								collisionScript.gridY, checkBubble.GetComponent<BubbleEle>().kind);
							ExsitBubble[collisionScript.newGridX - 1][collisionScript.gridY].GetComponent<BubbleEle>().newGridX = collisionScript.newGridX - 1;
							newBubble = ExsitBubble[collisionScript.newGridX - 1][collisionScript.gridY];
						}
					}
					else if (collisionScript.newGridX >= 1 && collisionScript.gridY >= 1 &&
							 null == ExsitBubble[collisionScript.newGridX - 1][collisionScript.gridY - 1])
					{
						// In an even row, upper-left is column gridY - 1 in the row above, so both
						// newGridX >= 1 and gridY >= 1 are checked before indexing. For example,
						// newGridX 4 and gridY 4 target ExsitBubble[3][3]. When that cell is not
						// free, an even row gets no fallback and nothing is created.
						ExsitBubble[collisionScript.newGridX - 1][collisionScript.gridY - 1] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
						gameObjContainer.AddGo(ExsitBubble[collisionScript.newGridX - 1][collisionScript.gridY - 1], (collisionScript.newGridX - 1) + "_" + (collisionScript.gridY - 1));
						ExsitBubble[collisionScript.newGridX - 1][collisionScript.gridY - 1].GetComponent<BubbleEle>().Initialize(collisionScript.gridX - 1,
							collisionScript.gridY - 1, checkBubble.GetComponent<BubbleEle>().kind);
						ExsitBubble[collisionScript.newGridX - 1][collisionScript.gridY - 1].GetComponent<BubbleEle>().newGridX = collisionScript.newGridX - 1;
						newBubble = ExsitBubble[collisionScript.newGridX - 1][collisionScript.gridY - 1];
					}
					break;
				// Upper-right side. There is a same-row right fallback for odd rows only.
				case 1:
					// The same parity rule as in case 0 applies: an odd row reaches the row above
					// at column gridY + 1, an even row at gridY.
					if (collisionScript.newGridX % 2 != 0)
					{
						// For an odd row, gridY <= GRID_X_SIZE - 2 keeps the upper-right column
						// gridY + 1 at or below GRID_X_SIZE - 1.
						if (collisionScript.gridY <= GRID_X_SIZE - 2)
						{
							if (null == ExsitBubble[collisionScript.newGridX - 1][collisionScript.gridY + 1])
							{
								// For example, newGridX 3 and gridY 4 target ExsitBubble[2][5].
								ExsitBubble[collisionScript.newGridX - 1][collisionScript.gridY + 1] =
									(GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
								gameObjContainer.AddGo(ExsitBubble[collisionScript.newGridX - 1][collisionScript.gridY + 1], (collisionScript.newGridX - 1) + "_" + (collisionScript.gridY + 1));
								ExsitBubble[collisionScript.newGridX - 1][collisionScript.gridY + 1].GetComponent<BubbleEle>().Initialize(collisionScript.gridX - 1,
									collisionScript.gridY + 1, checkBubble.GetComponent<BubbleEle>().kind);
								ExsitBubble[collisionScript.newGridX - 1][collisionScript.gridY + 1].GetComponent<BubbleEle>().newGridX = collisionScript.newGridX - 1;
								newBubble = ExsitBubble[collisionScript.newGridX - 1][collisionScript.gridY + 1];
							}
							else if (collisionScript.gridY < (GRID_X_SIZE - 2) && null == ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1])
							{
								// This falls back to the right neighbour in the same row. Its
								// stricter gridY < GRID_X_SIZE - 2 test means no fallback is tried
								// when gridY equals GRID_X_SIZE - 2.
								ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
								gameObjContainer.AddGo(ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1], collisionScript.newGridX + "_" + (collisionScript.gridY + 1));
								ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1].GetComponent<BubbleEle>().Initialize(collisionScript.gridX,
									collisionScript.gridY + 1, checkBubble.GetComponent<BubbleEle>().kind);
								ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1].GetComponent<BubbleEle>().newGridX = collisionScript.newGridX;
								newBubble = ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1];
							}
						}
						else if (null == ExsitBubble[collisionScript.newGridX - 1][collisionScript.gridY + 1])
						{
							// This branch is reached for an odd row with gridY above GRID_X_SIZE -
							// 2. The cell one row up at gridY + 1 is the only candidate.
							ExsitBubble[collisionScript.newGridX - 1][collisionScript.gridY + 1] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
							gameObjContainer.AddGo(ExsitBubble[collisionScript.newGridX - 1][collisionScript.gridY + 1], (collisionScript.newGridX - 1) + "_" + (collisionScript.gridY + 1));
							ExsitBubble[collisionScript.newGridX - 1][collisionScript.gridY + 1].GetComponent<BubbleEle>().Initialize(collisionScript.gridX - 1,
								collisionScript.gridY + 1, checkBubble.GetComponent<BubbleEle>().kind);
							ExsitBubble[collisionScript.newGridX - 1][collisionScript.gridY + 1].GetComponent<BubbleEle>().newGridX = collisionScript.newGridX - 1;
							newBubble = ExsitBubble[collisionScript.newGridX - 1][collisionScript.gridY + 1];
						}
					}
					else if (collisionScript.newGridX >= 1 && collisionScript.gridY < (GRID_X_SIZE - 1) &&
							 null == ExsitBubble[collisionScript.newGridX - 1][collisionScript.gridY])
					{
						// In an even row, upper-right is the same column one row up. For example,
						// newGridX 4 and gridY 4 target ExsitBubble[3][4]. newGridX >= 1 protects
						// the row index, gridY < GRID_X_SIZE - 1 bounds the column, and no
						// fallback follows.
						ExsitBubble[collisionScript.newGridX - 1][collisionScript.gridY] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
						gameObjContainer.AddGo(ExsitBubble[collisionScript.newGridX - 1][collisionScript.gridY], (collisionScript.newGridX - 1) + "_" + collisionScript.gridY);
						ExsitBubble[collisionScript.newGridX - 1][collisionScript.gridY].GetComponent<BubbleEle>().Initialize(collisionScript.gridX - 1,
							collisionScript.gridY, checkBubble.GetComponent<BubbleEle>().kind);
						ExsitBubble[collisionScript.newGridX - 1][collisionScript.gridY].GetComponent<BubbleEle>().newGridX = collisionScript.newGridX - 1;
						newBubble = ExsitBubble[collisionScript.newGridX - 1][collisionScript.gridY];
					}
					break;
				// Left side. The same-row cell at gridY - 1 is tried first, then the cell below on
				// the left, using the parity offset.
				case 2:
					// gridY > 0 leaves room for column gridY - 1. At column 0, only the cell below
					// in the final branch is tried.
					if (collisionScript.gridY > 0)
					{
						// gridY < GRID_X_SIZE is the only upper bound on the column in this case.
						if (collisionScript.gridY < GRID_X_SIZE)
						{
							// For example, newGridX 3 and gridY 4 try ExsitBubble[3][3] first.
							if (null == ExsitBubble[collisionScript.newGridX][collisionScript.gridY - 1])
							{
								ExsitBubble[collisionScript.newGridX][collisionScript.gridY - 1] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
								gameObjContainer.AddGo(ExsitBubble[collisionScript.newGridX][collisionScript.gridY - 1], collisionScript.newGridX + "_" + (collisionScript.gridY - 1));
								ExsitBubble[collisionScript.newGridX][collisionScript.gridY - 1].GetComponent<BubbleEle>().Initialize(collisionScript.gridX,
									collisionScript.gridY - 1, checkBubble.GetComponent<BubbleEle>().kind);
								ExsitBubble[collisionScript.newGridX][collisionScript.gridY - 1].GetComponent<BubbleEle>().newGridX = collisionScript.newGridX;
								newBubble = ExsitBubble[collisionScript.newGridX][collisionScript.gridY - 1];
							}
							else if (collisionScript.newGridX < (GRID_Y_SIZE - 1))
							{
								// The cell below on the left depends on parity. An even row uses
								// column gridY - 1 in the next row, and an odd row keeps column
								// gridY. The enclosing newGridX < GRID_Y_SIZE - 1 test keeps
								// newGridX + 1 inside the rows.
								if (collisionScript.newGridX % 2 == 0)
								{
									if (null == ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY - 1])
									{
										// For example, an even row with newGridX 4 and gridY 4
										// targets ExsitBubble[5][3].
										ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY - 1] =
											(GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
										gameObjContainer.AddGo(ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY - 1], (collisionScript.newGridX + 1) + "_" + (collisionScript.gridY - 1));
										ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY - 1].GetComponent<BubbleEle>().Initialize(collisionScript.gridX + 1,
											collisionScript.gridY - 1, checkBubble.GetComponent<BubbleEle>().kind);
										ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY - 1].GetComponent<BubbleEle>().newGridX = collisionScript.newGridX + 1;
										newBubble = ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY - 1];
									}
								}
								else if (null == ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY])
								{
									// For example, an odd row with newGridX 3 and gridY 4 targets
									// ExsitBubble[4][4].
									ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
									gameObjContainer.AddGo(ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY], (collisionScript.newGridX + 1) + "_" + collisionScript.gridY);
									ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY].GetComponent<BubbleEle>().Initialize(collisionScript.gridX + 1,
										collisionScript.gridY, checkBubble.GetComponent<BubbleEle>().kind);
									ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY].GetComponent<BubbleEle>().newGridX = collisionScript.newGridX + 1;
									newBubble = ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY];
								}
							}
						}
					}
					else if (collisionScript.newGridX < (GRID_Y_SIZE - 1) &&
							 null == ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY])
					{
						// At column 0 there is no left cell, so the cell directly below,
						// ExsitBubble[newGridX + 1][0], is used when that row exists and is empty.
						// Parity is not checked here.
						ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
						gameObjContainer.AddGo(ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY], (collisionScript.newGridX + 1) + "_" + collisionScript.gridY);
						ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY].GetComponent<BubbleEle>().Initialize(collisionScript.gridX + 1,
							collisionScript.gridY, checkBubble.GetComponent<BubbleEle>().kind);
						ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY].GetComponent<BubbleEle>().newGridX = collisionScript.newGridX + 1;
						newBubble = ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY];
					}
					break;
				// Right side. The same-row cell at gridY + 1 is tried first, then a cell in the
				// row below.
				case 3:
					// Odd and even rows use different column limits and different columns in the
					// row below.
					if (collisionScript.newGridX % 2 != 0)
					{
						// For an odd row, the right cell is tried only when gridY < GRID_X_SIZE -
						// 2, which is one column tighter than the even-row test further down.
						if (collisionScript.gridY < (GRID_X_SIZE - 2))
						{
							if (null == ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1])
							{
								// For example, newGridX 3 and gridY 4 try ExsitBubble[3][5] first.
								ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
								gameObjContainer.AddGo(ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1], collisionScript.newGridX + "_" + (collisionScript.gridY + 1));
								ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1].GetComponent<BubbleEle>().Initialize(collisionScript.gridX,
									collisionScript.gridY + 1, checkBubble.GetComponent<BubbleEle>().kind);
								ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1].GetComponent<BubbleEle>().newGridX = collisionScript.newGridX;
								newBubble = ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1];
							}
							else if (collisionScript.newGridX < GRID_Y_SIZE - 1 &&
									 null == ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY + 1])
							{
								// The right cell is taken, so the odd row's lower-right neighbour
								// is used, at column gridY + 1 in the next row. For newGridX 3 and
								// gridY 4 this is ExsitBubble[4][5].
								ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY + 1] =
									(GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
								gameObjContainer.AddGo(ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY + 1], (collisionScript.newGridX + 1) + "_" + (collisionScript.gridY + 1));
								ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY + 1].GetComponent<BubbleEle>().Initialize(collisionScript.gridX + 1,
									collisionScript.gridY + 1, checkBubble.GetComponent<BubbleEle>().kind);
								ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY + 1].GetComponent<BubbleEle>().newGridX = collisionScript.newGridX + 1;
								newBubble = ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY + 1];
							}
						}
						else if (collisionScript.newGridX < GRID_Y_SIZE - 1 &&
								 null == ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY + 1])
						{
							// Near the right edge of an odd row, the same-row cell is skipped and
							// only the lower-right cell is tried, provided a row below exists.
							ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY + 1] =
								(GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
							gameObjContainer.AddGo(ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY + 1], (collisionScript.newGridX + 1) + "_" + (collisionScript.gridY + 1));
							ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY + 1].GetComponent<BubbleEle>().Initialize(collisionScript.gridX + 1,
								collisionScript.gridY + 1, checkBubble.GetComponent<BubbleEle>().kind);
							ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY + 1].GetComponent<BubbleEle>().newGridX = collisionScript.newGridX + 1;
							newBubble = ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY + 1];
						}
					}
					else if (collisionScript.gridY < (GRID_X_SIZE - 1))
					{
						// An even row with a column to its right tries the same-row right
						// neighbour first.
						if (null == ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1])
						{
							ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
							gameObjContainer.AddGo(ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1], collisionScript.newGridX + "_" + (collisionScript.gridY + 1));
							ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1].GetComponent<BubbleEle>().Initialize(collisionScript.gridX,
								collisionScript.gridY + 1, checkBubble.GetComponent<BubbleEle>().kind);
							ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1].GetComponent<BubbleEle>().newGridX = collisionScript.newGridX;
							newBubble = ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1];
						}
						else if (collisionScript.newGridX < (GRID_Y_SIZE - 1) &&
								 null == ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY])
						{
							// Next comes the even row's lower-right neighbour, which keeps column
							// gridY. For newGridX 4 and gridY 4 this is ExsitBubble[5][4].
							ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
							gameObjContainer.AddGo(ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY], (collisionScript.newGridX + 1) + "_" + (collisionScript.gridY));
							ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY].GetComponent<BubbleEle>().Initialize(collisionScript.gridX + 1,
								collisionScript.gridY, checkBubble.GetComponent<BubbleEle>().kind);
							ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY].GetComponent<BubbleEle>().newGridX = collisionScript.newGridX + 1;
							newBubble = ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY];
						}
					}
					else if (collisionScript.newGridX < (GRID_Y_SIZE - 1) &&
							 null == ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY - 1])
					{
						// An even row at its last column has nothing to the right. The cell at
						// gridY - 1 in the next row, its lower-left neighbour, is used instead.
						ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY - 1] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
						gameObjContainer.AddGo(ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY - 1], (collisionScript.newGridX + 1) + "_" + (collisionScript.gridY - 1));
						ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY - 1].GetComponent<BubbleEle>().Initialize(collisionScript.gridX + 1,
							collisionScript.gridY - 1, checkBubble.GetComponent<BubbleEle>().kind);
						ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY - 1].GetComponent<BubbleEle>().newGridX = collisionScript.newGridX + 1;
						newBubble = ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY - 1];
					}
					break;
				// Lower-left side. The fallbacks are the left neighbour and, in some branches, the
				// lower-right cell.
				case 4:
					// An odd row's lower-left neighbour keeps column gridY, and an even row's is
					// at gridY - 1.
					if (collisionScript.newGridX % 2 != 0)
					{
						// For an odd row above the last row, newGridX + 1 indexes a real row, so
						// the cells below can be tried.
						if (collisionScript.newGridX < GRID_Y_SIZE - 1)
						{
							// For example, newGridX 3 and gridY 4 try ExsitBubble[4][4] first.
							if (null == ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY])
							{
								ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
								gameObjContainer.AddGo(ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY], (collisionScript.newGridX + 1) + "_" + (collisionScript.gridY));
								ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY].GetComponent<BubbleEle>().Initialize(collisionScript.gridX + 1,
									collisionScript.gridY, checkBubble.GetComponent<BubbleEle>().kind);
								ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY].GetComponent<BubbleEle>().newGridX = collisionScript.newGridX + 1;
								newBubble = ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY];
							}
							else if (collisionScript.gridY > 0)
							{
								// The lower-left cell is taken, so the method falls back to the
								// left neighbour when a column exists to the left.
								if (null == ExsitBubble[collisionScript.newGridX][collisionScript.gridY - 1])
								{
									ExsitBubble[collisionScript.newGridX][collisionScript.gridY - 1] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
									gameObjContainer.AddGo(ExsitBubble[collisionScript.newGridX][collisionScript.gridY - 1], collisionScript.newGridX + "_" + (collisionScript.gridY - 1));
									ExsitBubble[collisionScript.newGridX][collisionScript.gridY - 1].GetComponent<BubbleEle>().Initialize(collisionScript.gridX,
										collisionScript.gridY - 1, checkBubble.GetComponent<BubbleEle>().kind);
									ExsitBubble[collisionScript.newGridX][collisionScript.gridY - 1].GetComponent<BubbleEle>().newGridX = collisionScript.newGridX;
									newBubble = ExsitBubble[collisionScript.newGridX][collisionScript.gridY - 1];
								}
							}
							else if (null == ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY + 1])
							{
								// This is column 0 with the cell below taken. There is no left
								// neighbour, so the cell at gridY + 1 in the next row is tried.
								ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY + 1] =
									(GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
								gameObjContainer.AddGo(ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY + 1], (collisionScript.newGridX + 1) + "_" + (collisionScript.gridY + 1));
								ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY + 1].GetComponent<BubbleEle>().Initialize(collisionScript.gridX + 1,
									collisionScript.gridY + 1, checkBubble.GetComponent<BubbleEle>().kind);
								ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY + 1].GetComponent<BubbleEle>().newGridX = collisionScript.newGridX + 1;
								newBubble = ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY + 1];
							}
						}
						else if (collisionScript.gridY > 0 && null == ExsitBubble[collisionScript.newGridX][collisionScript.gridY - 1])
						{
							// An odd row on the last row has no row below, so only the left
							// neighbour is tried.
							ExsitBubble[collisionScript.newGridX][collisionScript.gridY - 1] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
							gameObjContainer.AddGo(ExsitBubble[collisionScript.newGridX][collisionScript.gridY - 1], collisionScript.newGridX + "_" + (collisionScript.gridY - 1));
							ExsitBubble[collisionScript.newGridX][collisionScript.gridY - 1].GetComponent<BubbleEle>().Initialize(collisionScript.gridX,
								collisionScript.gridY - 1, checkBubble.GetComponent<BubbleEle>().kind);
							ExsitBubble[collisionScript.newGridX][collisionScript.gridY - 1].GetComponent<BubbleEle>().newGridX = collisionScript.newGridX;
							newBubble = ExsitBubble[collisionScript.newGridX][collisionScript.gridY - 1];
						}
					}
					else if (collisionScript.gridY > 0)
					{
						// For an even row with gridY > 0, lower-left is column gridY - 1 in the
						// next row, provided that row exists.
						if (collisionScript.newGridX < (GRID_Y_SIZE - 1))
						{
							if (null == ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY - 1])
							{
								// For example, newGridX 4 and gridY 4 try ExsitBubble[5][3] first.
								ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY - 1] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
								gameObjContainer.AddGo(ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY - 1], (collisionScript.newGridX + 1) + "_" + (collisionScript.gridY - 1));
								ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY - 1].GetComponent<BubbleEle>().Initialize(collisionScript.gridX + 1,
									collisionScript.gridY - 1, checkBubble.GetComponent<BubbleEle>().kind);
								ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY - 1].GetComponent<BubbleEle>().newGridX = collisionScript.newGridX + 1;
								newBubble = ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY - 1];
							}
							else if (null == ExsitBubble[collisionScript.newGridX][collisionScript.gridY - 1])
							{
								// The second choice is the left neighbour in the same row.
								ExsitBubble[collisionScript.newGridX][collisionScript.gridY - 1] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
								gameObjContainer.AddGo(ExsitBubble[collisionScript.newGridX][collisionScript.gridY - 1], collisionScript.newGridX + "_" + (collisionScript.gridY - 1));
								ExsitBubble[collisionScript.newGridX][collisionScript.gridY - 1].GetComponent<BubbleEle>().Initialize(collisionScript.gridX,
									collisionScript.gridY - 1, checkBubble.GetComponent<BubbleEle>().kind);
								ExsitBubble[collisionScript.newGridX][collisionScript.gridY - 1].GetComponent<BubbleEle>().newGridX = collisionScript.newGridX;
								newBubble = ExsitBubble[collisionScript.newGridX][collisionScript.gridY - 1];
							}
							else if (collisionScript.gridY < (GRID_X_SIZE - 1) && null == ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY])
							{
								// The third choice is the even row's lower-right cell at the same
								// column, allowed while gridY < GRID_X_SIZE - 1.
								ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
								gameObjContainer.AddGo(ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY], (collisionScript.newGridX + 1) + "_" + collisionScript.gridY);
								ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY].GetComponent<BubbleEle>().Initialize(collisionScript.gridX + 1,
									collisionScript.gridY, checkBubble.GetComponent<BubbleEle>().kind);
								ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY].GetComponent<BubbleEle>().newGridX = collisionScript.newGridX + 1;
								newBubble = ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY];
							}
						}
						else if (null == ExsitBubble[collisionScript.newGridX][collisionScript.gridY - 1])
						{
							// An even row on the last row has no cells below, so only the left
							// neighbour remains.
							ExsitBubble[collisionScript.newGridX][collisionScript.gridY - 1] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
							gameObjContainer.AddGo(ExsitBubble[collisionScript.newGridX][collisionScript.gridY - 1], collisionScript.newGridX + "_" + (collisionScript.gridY - 1));
							ExsitBubble[collisionScript.newGridX][collisionScript.gridY - 1].GetComponent<BubbleEle>().Initialize(collisionScript.gridX,
								collisionScript.gridY - 1, checkBubble.GetComponent<BubbleEle>().kind);
							ExsitBubble[collisionScript.newGridX][collisionScript.gridY - 1].GetComponent<BubbleEle>().newGridX = collisionScript.newGridX;
							newBubble = ExsitBubble[collisionScript.newGridX][collisionScript.gridY - 1];
						}
					}
					else if (collisionScript.newGridX < GRID_Y_SIZE - 1 &&
							 null == ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY])
					{
						// For an even row at column 0, lower-left would be column -1. The cell
						// directly below at column 0 is used instead when the next row exists.
						ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
						gameObjContainer.AddGo(ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY], (collisionScript.newGridX + 1) + "_" + collisionScript.gridY);
						ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY].GetComponent<BubbleEle>().Initialize(collisionScript.gridX + 1,
							collisionScript.gridY, checkBubble.GetComponent<BubbleEle>().kind);
						ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY].GetComponent<BubbleEle>().newGridX = collisionScript.newGridX + 1;
						newBubble = ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY];
					}
					break;
				// Lower-right side. The fallbacks are the right neighbour and a cell below on the
				// other side.
				case 5:
					if (collisionScript.newGridX % 2 != 0)
					{
						// For an odd row above the last row, newGridX + 1 is a valid row.
						if (collisionScript.newGridX < (GRID_Y_SIZE - 1))
						{
							// An odd row's lower-right neighbour is column gridY + 1 in the next
							// row. For newGridX 3 and gridY 4 the first try is ExsitBubble[4][5].
							if (null == ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY + 1])
							{
								ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY + 1] =
									(GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
								gameObjContainer.AddGo(ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY + 1], (collisionScript.newGridX + 1) + "_" + (collisionScript.gridY + 1));
								ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY + 1].GetComponent<BubbleEle>().Initialize(collisionScript.gridX + 1,
									collisionScript.gridY + 1, checkBubble.GetComponent<BubbleEle>().kind);
								ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY + 1].GetComponent<BubbleEle>().newGridX = collisionScript.newGridX + 1;
								newBubble = ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY + 1];
							}
							else if (collisionScript.gridY < (GRID_X_SIZE - 2))
							{
								// The lower-right cell is taken and gridY < GRID_X_SIZE - 2 leaves
								// room to the right, so the same-row right neighbour is tried.
								if (null == ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1])
								{
									ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
									gameObjContainer.AddGo(ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1], collisionScript.newGridX + "_" + (collisionScript.gridY + 1));
									ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1].GetComponent<BubbleEle>().Initialize(collisionScript.gridX,
										collisionScript.gridY + 1, checkBubble.GetComponent<BubbleEle>().kind);
									ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1].GetComponent<BubbleEle>().newGridX = collisionScript.newGridX;
									newBubble = ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1];
								}
							}
							else if (null == ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY])
							{
								// Near the right edge, the fallback moves to the cell below at
								// column gridY, which is the odd row's lower-left neighbour.
								ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
								gameObjContainer.AddGo(ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY], (collisionScript.newGridX + 1) + "_" + collisionScript.gridY);
								ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY].GetComponent<BubbleEle>().Initialize(collisionScript.gridX + 1,
									collisionScript.gridY, checkBubble.GetComponent<BubbleEle>().kind);
								ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY].GetComponent<BubbleEle>().newGridX = collisionScript.newGridX + 1;
								newBubble = ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY];
							}
						}
						else if (collisionScript.gridY < (GRID_X_SIZE - 2) && null == ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1])
						{
							// An odd row on the last row has nothing below, so only the right
							// neighbour is tried.
							ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
							gameObjContainer.AddGo(ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1], collisionScript.newGridX + "_" + (collisionScript.gridY + 1));
							ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1].GetComponent<BubbleEle>().Initialize(collisionScript.gridX,
								collisionScript.gridY + 1, checkBubble.GetComponent<BubbleEle>().kind);
							ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1].GetComponent<BubbleEle>().newGridX = collisionScript.newGridX;
							newBubble = ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1];
						}
					}
					else if (collisionScript.newGridX < GRID_Y_SIZE - 1)
					{
						// For an even row above the last row, the lower-right cell keeps column
						// gridY. A column to the right must exist for the same-row fallback.
						if (collisionScript.gridY < GRID_X_SIZE - 1)
						{
							// For example, newGridX 4 and gridY 4 try ExsitBubble[5][4] first.
							if (null == ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY])
							{
								ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
								gameObjContainer.AddGo(ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY], (collisionScript.newGridX + 1) + "_" + collisionScript.gridY);
								ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY].GetComponent<BubbleEle>().Initialize(collisionScript.gridX + 1,
									collisionScript.gridY, checkBubble.GetComponent<BubbleEle>().kind);
								ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY].GetComponent<BubbleEle>().newGridX = collisionScript.newGridX + 1;
								newBubble = ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY];
							}
							else if (collisionScript.gridY < (GRID_X_SIZE - 1))
							{
								// If that cell is taken, the right neighbour in the same row is
								// tried next.
								if (null == ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1])
								{
									ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
									gameObjContainer.AddGo(ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1], collisionScript.newGridX + "_" + (collisionScript.gridY + 1));
									ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1].GetComponent<BubbleEle>().Initialize(collisionScript.gridX,
										collisionScript.gridY + 1, checkBubble.GetComponent<BubbleEle>().kind);
									ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1].GetComponent<BubbleEle>().newGridX = collisionScript.newGridX;
									newBubble = ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1];
								}
							}
							else if (collisionScript.gridY > 0 && null == ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY - 1])
							{
								ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY - 1] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
								gameObjContainer.AddGo(ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY - 1], (collisionScript.newGridX + 1) + "_" + (collisionScript.gridY - 1));
								ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY - 1].GetComponent<BubbleEle>().Initialize(collisionScript.gridX + 1,
									collisionScript.gridY - 1, checkBubble.GetComponent<BubbleEle>().kind);
								ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY - 1].GetComponent<BubbleEle>().newGridX = collisionScript.newGridX + 1;
								newBubble = ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY - 1];
							}
						}
						else if (collisionScript.gridY > 0 && null == ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY - 1])
						{
							// An even row at its last column has nothing to the right. The cell at
							// gridY - 1 in the next row, its lower-left neighbour, is tried.
							ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY - 1] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
							gameObjContainer.AddGo(ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY - 1], (collisionScript.newGridX + 1) + "_" + (collisionScript.gridY - 1));
							ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY - 1].GetComponent<BubbleEle>().Initialize(collisionScript.gridX + 1,
								collisionScript.gridY - 1, checkBubble.GetComponent<BubbleEle>().kind);
							ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY - 1].GetComponent<BubbleEle>().newGridX = collisionScript.newGridX + 1;
							newBubble = ExsitBubble[collisionScript.newGridX + 1][collisionScript.gridY - 1];
						}
					}
					else if (collisionScript.gridY < (GRID_X_SIZE - 1) &&
							 null == ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1])
					{
						// An even row on the last row has no row below, so only the right
						// neighbour at gridY + 1 is tried.
						ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1] = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
						gameObjContainer.AddGo(ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1], collisionScript.newGridX + "_" + (collisionScript.gridY + 1));
						ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1].GetComponent<BubbleEle>().Initialize(collisionScript.gridX,
							collisionScript.gridY + 1, checkBubble.GetComponent<BubbleEle>().kind);
						ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1].GetComponent<BubbleEle>().newGridX = collisionScript.newGridX;
						newBubble = ExsitBubble[collisionScript.newGridX][collisionScript.gridY + 1];
					}
					break;
			}
			// newBubble is a field, and this method assigns it only when a slot is filled. The
			// null check means SetIntialPosition is called only when it refers to an object.
			if (null != newBubble)
				newBubble.GetComponent<BubbleEle>().SetIntialPosition();
		}
	}
}
