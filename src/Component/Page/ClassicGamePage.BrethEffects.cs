/*
 * Starts a "breathing" animation on the bubble that was just placed and on the occupied cells
 * around it in the ExsitBubble grid, with each neighbour given its own direction angle. The landed
 * bubble's cell is read from newBubble, and a branch is chosen by row parity and by how close the
 * cell is to the grid edges. Direct neighbours also get a shared delay and an initial speed. Cells
 * two steps away only join when a cell between them and the landed bubble is occupied. Any bubble
 * whose state already reads Breth is skipped.
 */
using Assets.Scripts.Component;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Component.Page
{ 
    public partial class ClassicGamePage : BaseGamePage
    {
        /// <summary>
        /// Runs once per call and only writes fields on BubbleEle components: BrethAngle in
        /// radians, delayBreathTime, firstSpeed, plus a ChangeState(BubbleState.Breth) call. It
        /// never adds, removes or moves grid entries, so repeated calls only change which bubbles
        /// are breathing and with what parameters. Every neighbour changed in one call gets the
        /// same delayBreathTime passed in here. The landed bubble is the only cell that doesn't get
        /// that delay.
        /// </summary>
        private void BrethEffects(int index, float delayBreathTime)
        {
            // Once the shared game state reports GameOver, nothing is animated. The grid is left
            // exactly as it is, and no bubble gets a new angle or state.
            if (PlayingData.Instance.gameState == GameState.GameOver) return;

            // With no newBubble there is no cell to spread from, so the method does nothing and
            // returns quietly.
            if (newBubble != null)
            {
                // The first grid index comes from newGridX and is compared below with GRID_Y_SIZE,
                // so it selects a row. The second comes from gridY and is compared with
                // GRID_X_SIZE, so it selects a column. Both are read from the same BubbleEle
                // component on newBubble.
                int gridx = newBubble.GetComponent<BubbleEle>().newGridX;
                int gridy = newBubble.GetComponent<BubbleEle>().gridY;

                // The landed cell is handled before any branch and is checked only for null, not
                // for state. So it is restarted with the downward 270° angle even if it was
                // already breathing. That happens for every row, including the last one, which no
                // branch below covers.
                if (ExsitBubble[gridx][gridy] != null)
                {
                    // Angles are written in degrees and stored in radians. Here 270 ×
                    // Mathf.Deg2Rad (about 0.01745) ≈ 4.712 rad. Each later assignment uses the
                    // same conversion.
                    ExsitBubble[gridx][gridy].GetComponent<BubbleEle>().BrethAngle = 270 * Mathf.Deg2Rad;
                    ExsitBubble[gridx][gridy].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                    // For this bubble firstSpeed is assigned before ChangeState. For the
                    // neighbours it is assigned after ChangeState, so whatever ChangeState does on
                    // entering Breth sees a different firstSpeed here than it does for them.
                    ExsitBubble[gridx][gridy].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                }

                // This branch covers interior rows only, those strictly between row 0 and row
                // GRID_Y_SIZE-1. Row 0 has its own branch further down. The last row and any row
                // index outside the grid match neither branch, so only the landed bubble breathes
                // there.
                if (gridx > 0 && gridx < GRID_Y_SIZE - 1)
				{
                    // In even rows the touching cells in the rows above and below sit at columns
                    // gridy-1 and gridy. In odd rows they sit at gridy and gridy+1. That offset is
                    // why the two parities need separate index patterns. Example: for even row 4,
                    // column 3, the row-3 neighbours are columns 2 and 3.
                    if (gridx % 2 == 0) {
                        // This is the even-row case for columns that are neither the first nor the
                        // last. Here gridy-1 and gridy+1 are both valid columns, so the first-ring
                        // checks below need no further column guards.
                        if(gridy > 0 && gridy < GRID_X_SIZE-1)
						{
                            // Each neighbour uses the same pattern: skip an empty cell, skip a
                            // bubble already in Breth, otherwise set angle, state, delay and
                            // speed. The state test means a bubble started earlier in this call,
                            // or still breathing from an earlier call, keeps its current angle and
                            // delay.
                            if (ExsitBubble[gridx - 1][gridy - 1] != null && ExsitBubble[gridx-1][gridy-1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                // The diagonal neighbour in the previous row, one column left,
                                // gets 240° ≈ 4.189 rad.
                                ExsitBubble[gridx - 1][gridy - 1].GetComponent<BubbleEle>().BrethAngle = 240.0f * Mathf.Deg2Rad;
                                // ChangeState runs before delayBreathTime and firstSpeed are
                                // written. Any logic inside ChangeState that reads those two
                                // fields therefore sees the values left over from before this
                                // call.
                                ExsitBubble[gridx - 1][gridy - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[gridx - 1][gridy - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                // firstSpeed 0.6 is given only to direct neighbours like this one.
                                // The two-step cells set later in this branch get angle, state and
                                // delay but keep their previous firstSpeed.
                                ExsitBubble[gridx - 1][gridy - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }

                            // The neighbour in the previous row at the same column gets 330° ≈
                            // 5.760 rad. Together with 240° above, both previous-row neighbours of
                            // an even cell get angles between 180° and 360°.
                            if (ExsitBubble[gridx - 1][gridy] != null && ExsitBubble[gridx-1][gridy].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
								ExsitBubble[gridx - 1][gridy].GetComponent<BubbleEle>().BrethAngle = 330.0f * Mathf.Deg2Rad;
								ExsitBubble[gridx - 1][gridy].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[gridx - 1][gridy].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[gridx - 1][gridy].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }

                            // The left neighbour in the same row gets 180° ≈ 3.142 rad. The column
                            // is always valid here because this branch requires gridy > 0.
                            if (ExsitBubble[gridx][gridy - 1] != null && ExsitBubble[gridx][gridy - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
								ExsitBubble[gridx][gridy - 1].GetComponent<BubbleEle>().BrethAngle = 180.0f * Mathf.Deg2Rad;
                                ExsitBubble[gridx][gridy - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[gridx][gridy - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[gridx][gridy - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }

                            // The right neighbour gets 360°, which is 2π ≈ 6.283 rad and points
                            // the same way as 0°. The column is valid because this branch requires
                            // gridy < GRID_X_SIZE-1.
                            if (ExsitBubble[gridx][gridy + 1] != null && ExsitBubble[gridx][gridy+1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[gridx][gridy + 1].GetComponent<BubbleEle>().BrethAngle = 360.0f * Mathf.Deg2Rad;
                                ExsitBubble[gridx][gridy + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[gridx][gridy + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[gridx][gridy + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }

                            // The next-row neighbours at columns gridy-1 and gridy are set here,
                            // with 120° ≈ 2.094 rad for the left one and 60° ≈ 1.047 rad for the
                            // right one. This completes the six cells touching an even interior
                            // cell.
                            if (gridx < GRID_Y_SIZE - 1)
                            {
                                if (ExsitBubble[gridx + 1][gridy - 1] != null && ExsitBubble[gridx+1][gridy-1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridx + 1][gridy - 1].GetComponent<BubbleEle>().BrethAngle = 120.0f * Mathf.Deg2Rad;
                                    ExsitBubble[gridx + 1][gridy - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridx + 1][gridy - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    ExsitBubble[gridx + 1][gridy - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                }

                                if(ExsitBubble[gridx+1][gridy] != null && ExsitBubble[gridx+1][gridy].GetComponent<BubbleEle>().state != BubbleState.Breth)
								{
									ExsitBubble[gridx + 1][gridy].GetComponent<BubbleEle>().BrethAngle = 60.0f * Mathf.Deg2Rad;
									ExsitBubble[gridx + 1][gridy].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridx + 1][gridy].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    ExsitBubble[gridx + 1][gridy].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                }
                            }

                            // The second ring starts here: cells two steps from the landed bubble.
                            // Row gridx-2 exists only when gridx ≥ 2, so for gridx 1 the whole
                            // block is skipped rather than reading row -1.
                            if(gridx >= 2)
							{
                                // The cell two rows back in the same column joins only if at least
                                // one of the two cells between it and the landed bubble, (gridx-1,
                                // gridy) or (gridx-1, gridy-1), is occupied. With both empty it
                                // stays still even if present.
                                if(ExsitBubble[gridx-1][gridy] != null || ExsitBubble[gridx-1][gridy-1] != null)
								{
                                    if(ExsitBubble[gridx-2][gridy] != null && ExsitBubble[gridx-2][gridy].GetComponent<BubbleEle>().state != BubbleState.Breth)
									{
										// The same 270° as the landed bubble is used for the cell
										// straight back two rows. No firstSpeed is set, so this
										// second-ring cell keeps its own value.
										ExsitBubble[gridx - 2][gridy].GetComponent<BubbleEle>().BrethAngle = 270 * Mathf.Deg2Rad;
										ExsitBubble[gridx - 2][gridy].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
										ExsitBubble[gridx - 2][gridy].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
									}
								}

								// The two-rows-back cell one column left needs the specific
								// in-between diagonal (gridx-1, gridy-1) to be occupied, not
								// either of two cells. It reuses that diagonal's 240° angle.
								if(ExsitBubble[gridx-1][gridy-1] != null && ExsitBubble[gridx-2][gridy-1] != null && ExsitBubble[gridx-2][gridy-1].GetComponent<BubbleEle>().state != BubbleState.Breth)
								{
									ExsitBubble[gridx - 2][gridy - 1].GetComponent<BubbleEle>().BrethAngle = 240.0f * Mathf.Deg2Rad;
									ExsitBubble[gridx - 2][gridy - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
									ExsitBubble[gridx - 2][gridy - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
								}

                                // The two-rows-back cell one column right is paired with (gridx-1,
                                // gridy) as its in-between cell. It reuses that neighbour's 330°
                                // angle, and the column gridy+1 is valid because gridy <
                                // GRID_X_SIZE-1 here.
                                if (ExsitBubble[gridx - 1][gridy] != null && ExsitBubble[gridx - 2][gridy + 1] != null && ExsitBubble[gridx - 2][gridy + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
								{
									ExsitBubble[gridx - 2][gridy + 1].GetComponent<BubbleEle>().BrethAngle = 330.0f * Mathf.Deg2Rad;
									ExsitBubble[gridx - 2][gridy + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
									ExsitBubble[gridx - 2][gridy + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
								}
							}

                            // Row gridx+2 exists only while gridx < GRID_Y_SIZE-2. For example,
                            // with GRID_Y_SIZE 12, gridx 9 passes (row 11 exists) and gridx 10 is
                            // excluded, since row 12 would be outside the grid.
                            if(gridx < GRID_Y_SIZE-2)
							{
								// This mirrors the two-rows-back check: either next-row neighbour
								// being occupied is enough to pull in the cell two rows ahead in
								// the same column.
								if (ExsitBubble[gridx+1][gridy] != null || ExsitBubble[gridx+1][gridy-1] != null)
								{
									if (ExsitBubble[gridx+2][gridy] != null && ExsitBubble[gridx+2][gridy].GetComponent<BubbleEle>().state != BubbleState.Breth)
									{
                                        // The cell two rows ahead gets 90° ≈ 1.571 rad, the
                                        // opposite of the 270° used two rows back.
                                        ExsitBubble[gridx + 2][gridy].GetComponent<BubbleEle>().BrethAngle = 90.0f * Mathf.Deg2Rad;
										ExsitBubble[gridx + 2][gridy].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridx + 2][gridy].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
									}
								}

								// The two-rows-ahead cells at columns gridy-1 and gridy+1 each
								// need their own in-between cell in row gridx+1. They reuse the
								// 120° and 60° angles of those in-between cells.
								if (ExsitBubble[gridx+1][gridy-1] != null && ExsitBubble[gridx+2][gridy-1] != null && ExsitBubble[gridx+2][gridy-1].GetComponent<BubbleEle>().state != BubbleState.Breth)
								{
                                    ExsitBubble[gridx + 2][gridy - 1].GetComponent<BubbleEle>().BrethAngle = 120.0f * Mathf.Deg2Rad;
									ExsitBubble[gridx + 2][gridy - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridx + 2][gridy - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
								}

                                if (ExsitBubble[gridx+1][gridy] != null && ExsitBubble[gridx+2][gridy+1] != null && ExsitBubble[gridx + 2][gridy + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
								{
									ExsitBubble[gridx + 2][gridy + 1].GetComponent<BubbleEle>().BrethAngle = 60.0f * Mathf.Deg2Rad;
									ExsitBubble[gridx + 2][gridy + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridx + 2][gridy + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
								}
							}
                            // The second cell to the left in the same row is reached only through
                            // an occupied left neighbour. gridy ≥ 2 keeps column gridy-2 in range.
                            if(gridy >= 2){
                                if(ExsitBubble[gridx][gridy-1] != null && ExsitBubble[gridx][gridy-2] != null && ExsitBubble[gridx][gridy - 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
								{
									ExsitBubble[gridx][gridy - 2].GetComponent<BubbleEle>().BrethAngle = 180.0f * Mathf.Deg2Rad;
									ExsitBubble[gridx][gridy - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridx][gridy - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
								}
                            }
							// The guard admits gridy only up to GRID_X_SIZE-4. With GRID_X_SIZE 10
							// that is columns 1 through 6 in this branch. Column 8 would still be
							// within the grid, but this guard leaves it out.
							if (gridy < GRID_X_SIZE-3)
							{
								if (ExsitBubble[gridx][gridy+1] != null && ExsitBubble[gridx][gridy+2] != null && ExsitBubble[gridx][gridy+2].GetComponent<BubbleEle>().state != BubbleState.Breth)
								{
									ExsitBubble[gridx][gridy + 2].GetComponent<BubbleEle>().BrethAngle = 360.0f * Mathf.Deg2Rad;
									ExsitBubble[gridx][gridy + 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridx][gridy + 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
								}
							}

                            // For gridy ≥ 2 the cells in the neighbouring rows two columns left
                            // join when the left neighbour or the matching diagonal is occupied.
                            // They get 150° ≈ 2.618 rad for row gridx-1 and 330° for row gridx+1.
                            if(gridy >= 2)
							{
								if (ExsitBubble[gridx][gridy-1] != null || ExsitBubble[gridx-1][gridy-1] != null)
								{
									if (ExsitBubble[gridx-1][gridy-2] != null && ExsitBubble[gridx-1][gridy-2].GetComponent<BubbleEle>().state != BubbleState.Breth)
									{
										ExsitBubble[gridx - 1][gridy - 2].GetComponent<BubbleEle>().BrethAngle = 150.0f * Mathf.Deg2Rad;
										ExsitBubble[gridx - 1][gridy - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridx - 1][gridy - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
									}
								}

                                if (ExsitBubble[gridx][gridy-1] != null || ExsitBubble[gridx+1][gridy-1] != null)
								{
									if (ExsitBubble[gridx+1][gridy-2] != null && ExsitBubble[gridx+1][gridy-2].GetComponent<BubbleEle>().state != BubbleState.Breth)
									{
										ExsitBubble[gridx + 1][gridy - 2].GetComponent<BubbleEle>().BrethAngle = 330.0f * Mathf.Deg2Rad;
										ExsitBubble[gridx + 1][gridy - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridx + 1][gridy - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
									}
								}
							}

                            // Cell (gridx-1, gridy+1) is not adjacent to an even-row cell, so it
                            // is treated as second ring. It joins if the right neighbour or
                            // (gridx-1, gridy) is occupied, and gets 345° ≈ 6.021 rad.
                            if(ExsitBubble[gridx][gridy+1] != null || ExsitBubble[gridx-1][gridy] != null)
							{
								if (ExsitBubble[gridx-1][gridy+1] != null && ExsitBubble[gridx-1][gridy+1].GetComponent<BubbleEle>().state != BubbleState.Breth)
								{
									ExsitBubble[gridx - 1][gridy + 1].GetComponent<BubbleEle>().BrethAngle = 345.0f * Mathf.Deg2Rad;
									ExsitBubble[gridx - 1][gridy + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridx - 1][gridy + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
								}
							}
                            // The next-row counterpart of the check above: (gridx+1, gridy+1)
                            // joins through the right neighbour or (gridx+1, gridy) and gets 30° ≈
                            // 0.524 rad. Neither of these two cells is given firstSpeed.
                            if(ExsitBubble[gridx][gridy+1] != null || ExsitBubble[gridx+1][gridy] != null)
							{
								if (ExsitBubble[gridx+1][gridy+1] != null && ExsitBubble[gridx+1][gridy+1].GetComponent<BubbleEle>().state != BubbleState.Breth)
								{
									ExsitBubble[gridx + 1][gridy + 1].GetComponent<BubbleEle>().BrethAngle = 30.0f * Mathf.Deg2Rad;
									ExsitBubble[gridx + 1][gridy + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridx + 1][gridy + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
								}
							}
                        } else if (gridy == 0) {
                            // Even row, first column. Column gridy-1 does not exist, so the
                            // touching cells are only (gridx-1, 0), (gridx, 1) and (gridx+1, 0).
                            // They get the same 330°, 360° and 60° as in the middle-column case.
                            if (ExsitBubble[gridx-1][gridy] != null && ExsitBubble[gridx - 1][gridy].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[gridx - 1][gridy].GetComponent<BubbleEle>().BrethAngle = 330.0f * Mathf.Deg2Rad;
                                        ExsitBubble[gridx - 1][gridy].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridx - 1][gridy].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                        ExsitBubble[gridx - 1][gridy].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                    }
                                    
                                    // Column 1 is read without a size check, so this path expects
                                    // rows with at least two columns.
                                    if(ExsitBubble[gridx][gridy + 1] != null && ExsitBubble[gridx][gridy + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[gridx][gridy + 1].GetComponent<BubbleEle>().BrethAngle = 360.0f * Mathf.Deg2Rad;
                                        ExsitBubble[gridx][gridy + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridx][gridy + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                        ExsitBubble[gridx][gridy + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                    }
                                   
                                    if(ExsitBubble[gridx + 1][gridy] != null && ExsitBubble[gridx+1][gridy].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[gridx + 1][gridy].GetComponent<BubbleEle>().BrethAngle = 60.0f * Mathf.Deg2Rad;
                                        ExsitBubble[gridx + 1][gridy].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridx + 1][gridy].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                        ExsitBubble[gridx + 1][gridy].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                        
                                    }
                                    // The two-rows-back cells join only through (gridx-1, 0). The
                                    // diagonal (gridx-1, -1) used by the middle-column case does
                                    // not exist at this edge, so one in-between cell is required
                                    // instead of either of two.
                                    if(gridx >= 2){
                                        if(ExsitBubble[gridx-1][gridy] != null && ExsitBubble[gridx-2][gridy] != null && ExsitBubble[gridx-2][gridy].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                        {
                                            ExsitBubble[gridx - 2][gridy].GetComponent<BubbleEle>().BrethAngle = 270 * Mathf.Deg2Rad;
                                            ExsitBubble[gridx - 2][gridy].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                            ExsitBubble[gridx - 2][gridy].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                        }

                                        // The two-rows-back cell at column 1 uses the same
                                        // in-between cell (gridx-1, 0) and the 330° angle it was
                                        // given.
                                        if(ExsitBubble[gridx-1][gridy] != null && ExsitBubble[gridx-2][gridy+1] != null && ExsitBubble[gridx-2][gridy+1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                        {
                                            ExsitBubble[gridx - 2][gridy + 1].GetComponent<BubbleEle>().BrethAngle = 330.0f * Mathf.Deg2Rad;
                                            ExsitBubble[gridx - 2][gridy + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                            ExsitBubble[gridx - 2][gridy + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                        }
                                    }

                                    // Going two rows ahead at the left edge, the same-column cell
                                    // needs (gridx+1, 0) occupied. The column-1 cell accepts
                                    // either (gridx+1, 0) or (gridx+1, 1) as its in-between cell.
                                    if(gridx < GRID_Y_SIZE-2){
                                        if(ExsitBubble[gridx+1][gridy] != null && ExsitBubble[gridx+2][gridy] != null && ExsitBubble[gridx + 2][gridy].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                        {
                                            ExsitBubble[gridx + 2][gridy].GetComponent<BubbleEle>().BrethAngle = 90.0f * Mathf.Deg2Rad;
                                            ExsitBubble[gridx + 2][gridy].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                            ExsitBubble[gridx + 2][gridy].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                        }

                                        if(ExsitBubble[gridx+1][gridy] != null || ExsitBubble[gridx+1][gridy+1] != null)
                                        {
                                            if(ExsitBubble[gridx+2][gridy+1] != null && ExsitBubble[gridx + 2][gridy + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                            {
                                                ExsitBubble[gridx + 2][gridy + 1].GetComponent<BubbleEle>().BrethAngle = 60.0f * Mathf.Deg2Rad;
                                                ExsitBubble[gridx + 2][gridy + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                                ExsitBubble[gridx + 2][gridy + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                            }
                                        }
                                    }

                                    // The column-1 cells in the neighbouring rows are not adjacent
                                    // to an even-row column-0 cell. They join through the right
                                    // neighbour or the matching row's column-0 cell, with 345° for
                                    // row gridx-1 and 30° for row gridx+1.
                                    if(ExsitBubble[gridx][gridy+1] != null || ExsitBubble[gridx-1][gridy] != null)
									{
										if (ExsitBubble[gridx-1][gridy+1] != null && ExsitBubble[gridx-1][gridy+1].GetComponent<BubbleEle>().state != BubbleState.Breth)
										{
											ExsitBubble[gridx - 1][gridy + 1].GetComponent<BubbleEle>().BrethAngle = 345.0f * Mathf.Deg2Rad;
											ExsitBubble[gridx - 1][gridy + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                            ExsitBubble[gridx - 1][gridy + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
										}
									}

                                    if(ExsitBubble[gridx][gridy+1] != null || ExsitBubble[gridx+1][gridy] != null)
									{
										if (ExsitBubble[gridx+1][gridy+1] != null && ExsitBubble[gridx+1][gridy+1].GetComponent<BubbleEle>().state != BubbleState.Breth)
										{
											ExsitBubble[gridx + 1][gridy + 1].GetComponent<BubbleEle>().BrethAngle = 30.0f * Mathf.Deg2Rad;
											ExsitBubble[gridx + 1][gridy + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                            ExsitBubble[gridx + 1][gridy + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
										}
									}

                                    // The second cell to the right, column 2, is read without a
                                    // size check. This path therefore needs rows with at least
                                    // three columns, and the cell joins only through an occupied
                                    // column 1.
                                    if(ExsitBubble[gridx][gridy + 1] != null && ExsitBubble[gridx][gridy + 2] != null && ExsitBubble[gridx][gridy + 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[gridx][gridy + 2].GetComponent<BubbleEle>().BrethAngle = 360.0f * Mathf.Deg2Rad;
                                        ExsitBubble[gridx][gridy + 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridx][gridy + 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                        } else {
                            // Even row, remaining columns. For gridy inside the grid this is the
                            // last column, so column gridy+1 is never read. The touching cells are
                            // (gridx-1, gridy-1), (gridx, gridy-1) and (gridx+1, gridy-1).
                            if(ExsitBubble[gridx-1][gridy-1] != null && ExsitBubble[gridx - 1][gridy - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[gridx - 1][gridy - 1].GetComponent<BubbleEle>().BrethAngle = 240.0f * Mathf.Deg2Rad;
                                        ExsitBubble[gridx - 1][gridy - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridx - 1][gridy - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                        ExsitBubble[gridx - 1][gridy - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                    }

                                    if(ExsitBubble[gridx][gridy - 1] != null && ExsitBubble[gridx][gridy-1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[gridx][gridy - 1].GetComponent<BubbleEle>().BrethAngle = 180.0f * Mathf.Deg2Rad;
                                        ExsitBubble[gridx][gridy - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridx][gridy - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                        ExsitBubble[gridx][gridy - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                    }

                                    // Only the left cell of the next row is adjacent at this edge;
                                    // (gridx+1, gridy) is not handled as a neighbour here. It gets
                                    // 120° like the matching cell in the middle-column case.
                                    if(gridx < GRID_Y_SIZE - 1)
                                    {
                                        if(ExsitBubble[gridx+1][gridy-1] != null && ExsitBubble[gridx+1][gridy-1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                        {
                                            ExsitBubble[gridx + 1][gridy - 1].GetComponent<BubbleEle>().BrethAngle = 120.0f * Mathf.Deg2Rad;
                                            ExsitBubble[gridx + 1][gridy - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                            ExsitBubble[gridx + 1][gridy - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                            ExsitBubble[gridx + 1][gridy - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                        }

                                    }

                                    // Two rows back, both the same-column cell and the column-left
                                    // cell depend on the diagonal (gridx-1, gridy-1). That is the
                                    // only previous-row neighbour an even cell in the last column
                                    // has.
                                    if(gridx >= 2){
                                        if(ExsitBubble[gridx - 1][gridy-1] != null && ExsitBubble[gridx-2][gridy] != null && ExsitBubble[gridx-2][gridy].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                        {
                                            ExsitBubble[gridx - 2][gridy].GetComponent<BubbleEle>().BrethAngle = 270 * Mathf.Deg2Rad;
                                            ExsitBubble[gridx - 2][gridy].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                            ExsitBubble[gridx - 2][gridy].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                        }

                                        if(ExsitBubble[gridx-1][gridy-1] != null && ExsitBubble[gridx-2][gridy-1] != null && ExsitBubble[gridx-2][gridy-1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                        {
                                            ExsitBubble[gridx - 2][gridy - 1].GetComponent<BubbleEle>().BrethAngle = 240.0f * Mathf.Deg2Rad;
                                            ExsitBubble[gridx - 2][gridy - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                            ExsitBubble[gridx - 2][gridy - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                        }
                                    }
                                
                                   // The two-rows-ahead cells likewise depend only on (gridx+1,
                                   // gridy-1) and get 90° and 120°. For example, at gridx 3 they
                                   // are set only if row 4, column gridy-1 is occupied.
                                   if(gridx < GRID_Y_SIZE-2)
                                    {
                                        if(ExsitBubble[gridx+1][gridy-1] != null && ExsitBubble[gridx+2][gridy] != null && ExsitBubble[gridx+2][gridy].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                        {
                                            ExsitBubble[gridx + 2][gridy].GetComponent<BubbleEle>().BrethAngle = 90.0f * Mathf.Deg2Rad;
                                            ExsitBubble[gridx + 2][gridy].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                            ExsitBubble[gridx + 2][gridy].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                        }

                                        if(ExsitBubble[gridx+1][gridy-1] != null && ExsitBubble[gridx+2][gridy-1] != null && ExsitBubble[gridx+2][gridy-1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                        {
                                            ExsitBubble[gridx + 2][gridy - 1].GetComponent<BubbleEle>().BrethAngle = 120.0f * Mathf.Deg2Rad;
                                            ExsitBubble[gridx + 2][gridy - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                            ExsitBubble[gridx + 2][gridy - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                        }
                                    }

                                    // The previous-row cell two columns left joins through the
                                    // diagonal or the left neighbour and gets 210° ≈ 3.665 rad.
                                    // Column gridy-2 is read without a guard, so this path expects
                                    // at least three columns.
                                    if(ExsitBubble[gridx-1][gridy-1] != null || ExsitBubble[gridx][gridy-1] != null)
                                    {
                                        if(ExsitBubble[gridx-1][gridy-2] != null && ExsitBubble[gridx-1][gridy-2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                        {
                                            ExsitBubble[gridx - 1][gridy - 2].GetComponent<BubbleEle>().BrethAngle = 210.0f * Mathf.Deg2Rad;
                                            ExsitBubble[gridx - 1][gridy - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                            ExsitBubble[gridx - 1][gridy - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                        }
                                    }

                                    // The next-row cell two columns left joins through (gridx+1,
                                    // gridy-1) or the left neighbour and gets 150°.
                                    if(ExsitBubble[gridx+1][gridy-1] != null || ExsitBubble[gridx][gridy-1] != null)
                                    {
                                        if(ExsitBubble[gridx+1][gridy-2] != null && ExsitBubble[gridx+1][gridy-2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                        {
                                            ExsitBubble[gridx + 1][gridy - 2].GetComponent<BubbleEle>().BrethAngle = 150.0f * Mathf.Deg2Rad;
                                            ExsitBubble[gridx + 1][gridy - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                            ExsitBubble[gridx + 1][gridy - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                        }
                                    }

                                    // The second cell to the left in the same row is reached only
                                    // through an occupied left neighbour, at 180° like that
                                    // neighbour.
                                    if(ExsitBubble[gridx][gridy-1] != null && ExsitBubble[gridx][gridy-2] != null && ExsitBubble[gridx][gridy-2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[gridx][gridy - 2].GetComponent<BubbleEle>().BrethAngle = 180.0f * Mathf.Deg2Rad;
                                        ExsitBubble[gridx][gridy - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridx][gridy - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                          } 

                    } else if (gridy > 0 && gridy < GRID_X_SIZE-2)
                    {
                            // Odd row, middle columns. Neighbours in adjacent rows are at gridy
                            // and gridy+1. The upper bound is GRID_X_SIZE-2 rather than -1, so
                            // column gridy+1 is always valid. For example, with GRID_X_SIZE 10
                            // this branch covers columns 1 to 7.
                            if(ExsitBubble[gridx-1][gridy+1] != null && ExsitBubble[gridx-1][gridy+1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridx - 1][gridy + 1].GetComponent<BubbleEle>().BrethAngle = 330.0f * Mathf.Deg2Rad;
                                    ExsitBubble[gridx - 1][gridy + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridx - 1][gridy + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    ExsitBubble[gridx - 1][gridy + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                }
                                
                                // For odd rows the previous-row cell in the same column is the
                                // left diagonal, so it gets 240° here. In the even-row case that
                                // same cell gets 330°.
                                if(ExsitBubble[gridx-1][gridy] != null && ExsitBubble[gridx-1][gridy].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridx - 1][gridy].GetComponent<BubbleEle>().BrethAngle = 240.0f * Mathf.Deg2Rad;
                                    ExsitBubble[gridx - 1][gridy].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridx - 1][gridy].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    ExsitBubble[gridx - 1][gridy].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                }
                                
                                // The same-row left and right neighbours get 180° and 360°,
                                // matching the even-row case, because same-row adjacency does not
                                // depend on parity.
                                if(ExsitBubble[gridx][gridy - 1] != null && ExsitBubble[gridx][gridy-1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridx][gridy - 1].GetComponent<BubbleEle>().BrethAngle = 180.0f * Mathf.Deg2Rad;
                                    ExsitBubble[gridx][gridy - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridx][gridy - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    ExsitBubble[gridx][gridy - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                }
                                
                                if(ExsitBubble[gridx][gridy + 1] != null && ExsitBubble[gridx][gridy+1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridx][gridy + 1].GetComponent<BubbleEle>().BrethAngle = 360.0f * Mathf.Deg2Rad;
                                    ExsitBubble[gridx][gridy + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridx][gridy + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    ExsitBubble[gridx][gridy + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                }
                                
                                // Next-row neighbours of an odd cell: (gridx+1, gridy+1) gets 60°
                                // and (gridx+1, gridy) gets 120°, again shifted one column right
                                // compared with the even-row pattern.
                                if(gridx < GRID_Y_SIZE - 1)
                                {
                                    if(ExsitBubble[gridx+1][gridy+1] != null && ExsitBubble[gridx+1][gridy+1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[gridx + 1][gridy + 1].GetComponent<BubbleEle>().BrethAngle = 60.0f * Mathf.Deg2Rad;
                                        ExsitBubble[gridx + 1][gridy + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridx + 1][gridy + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                        ExsitBubble[gridx + 1][gridy + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                    }

                                    if(ExsitBubble[gridx+1][gridy] != null && ExsitBubble[gridx+1][gridy].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[gridx + 1][gridy].GetComponent<BubbleEle>().BrethAngle = 120.0f * Mathf.Deg2Rad;
                                        ExsitBubble[gridx + 1][gridy].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridx + 1][gridy].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                        ExsitBubble[gridx + 1][gridy].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                    }
                                }

                                // Two rows back in the same column joins through either
                                // previous-row neighbour. The cells at columns gridy-1 and gridy+1
                                // each need their own adjacent in-between cell. gridx ≥ 2 keeps
                                // row gridx-2 valid.
                                if(gridx >= 2)
                                {
                                    if(ExsitBubble[gridx-1][gridy] != null || ExsitBubble[gridx-1][gridy+1] != null)
                                    {
                                        if(ExsitBubble[gridx-2][gridy] != null && ExsitBubble[gridx-2][gridy].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                        {
                                            ExsitBubble[gridx - 2][gridy].GetComponent<BubbleEle>().BrethAngle = 270 * Mathf.Deg2Rad;
                                            ExsitBubble[gridx - 2][gridy].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                            ExsitBubble[gridx - 2][gridy].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                        }
                                    }

                                    // The column-left cell two rows back depends on (gridx-1,
                                    // gridy), which for an odd row is the left diagonal. It
                                    // carries over that diagonal's 240°.
                                    if(ExsitBubble[gridx - 1][gridy] != null && ExsitBubble[gridx-2][gridy-1] != null && ExsitBubble[gridx-2][gridy-1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[gridx - 2][gridy - 1].GetComponent<BubbleEle>().BrethAngle = 240.0f * Mathf.Deg2Rad;
                                        ExsitBubble[gridx - 2][gridy - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridx - 2][gridy - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }

                                    if(ExsitBubble[gridx-1][gridy+1] != null && ExsitBubble[gridx - 2][gridy + 1] != null && ExsitBubble[gridx-2][gridy+1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[gridx - 2][gridy + 1].GetComponent<BubbleEle>().BrethAngle = 330.0f * Mathf.Deg2Rad;
                                        ExsitBubble[gridx - 2][gridy + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridx - 2][gridy + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }

                                // The two-rows-ahead block mirrors the one above for rows gridx+1
                                // and gridx+2. It uses 90°, 120° and 60°, and row gridx+2 exists
                                // only while gridx < GRID_Y_SIZE-2.
                                if(gridx < GRID_Y_SIZE-2)
                                {
                                    if(ExsitBubble[gridx + 1][gridy] != null || ExsitBubble[gridx+1][gridy+1] != null)
                                    {
                                        if(ExsitBubble[gridx+2][gridy] != null && ExsitBubble[gridx+2][gridy].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                        {
                                            ExsitBubble[gridx + 2][gridy].GetComponent<BubbleEle>().BrethAngle = 90.0f * Mathf.Deg2Rad;
                                            ExsitBubble[gridx + 2][gridy].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                            ExsitBubble[gridx + 2][gridy].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                        }
                                    }

                                    if(ExsitBubble[gridx+1][gridy] != null && ExsitBubble[gridx+2][gridy-1] != null && ExsitBubble[gridx+2][gridy-1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[gridx + 2][gridy - 1].GetComponent<BubbleEle>().BrethAngle = 120.0f * Mathf.Deg2Rad;
                                        ExsitBubble[gridx + 2][gridy - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridx + 2][gridy - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }

                                    if(ExsitBubble[gridx+1][gridy+1] !=null && ExsitBubble[gridx+2][gridy+1] != null && ExsitBubble[gridx+2][gridy+1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[gridx + 2][gridy + 1].GetComponent<BubbleEle>().BrethAngle = 60.0f * Mathf.Deg2Rad;
                                        ExsitBubble[gridx + 2][gridy + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridx + 2][gridy + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }

                                // The second cell to the left in the same row is reached through
                                // an occupied left neighbour. gridy ≥ 2 keeps column gridy-2
                                // valid.
                                if(gridy >= 2)
                                {
                                    if(ExsitBubble[gridx][gridy-1] != null && ExsitBubble[gridx][gridy-2] != null && ExsitBubble[gridx][gridy-2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[gridx][gridy - 2].GetComponent<BubbleEle>().BrethAngle = 180.0f * Mathf.Deg2Rad;
                                        ExsitBubble[gridx][gridy - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridx][gridy - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }

                                // The second cell to the right is reached through the right
                                // neighbour. The guard admits gridy only up to GRID_X_SIZE-4, so
                                // with GRID_X_SIZE 10 it applies to columns 1 to 6.
                                if(gridy < GRID_X_SIZE-3)
                                {
                                    if(ExsitBubble[gridx][gridy + 1] != null && ExsitBubble[gridx][gridy+2] != null && ExsitBubble[gridx][gridy+2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[gridx][gridy + 2].GetComponent<BubbleEle>().BrethAngle = 360.0f * Mathf.Deg2Rad;
                                        ExsitBubble[gridx][gridy + 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridx][gridy + 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }

                                // Cell (gridx-1, gridy-1) is not adjacent to an odd-row cell. It
                                // joins through the left neighbour or (gridx-1, gridy) and gets
                                // 210°. Its counterpart in row gridx+1 gets 150°.
                                if(ExsitBubble[gridx][gridy-1] != null || ExsitBubble[gridx-1][gridy] != null)
								{
									if (ExsitBubble[gridx-1][gridy-1] != null && ExsitBubble[gridx-1][gridy-1].GetComponent<BubbleEle>().state != BubbleState.Breth)
									{
										ExsitBubble[gridx - 1][gridy - 1].GetComponent<BubbleEle>().BrethAngle = 210.0f * Mathf.Deg2Rad;
										ExsitBubble[gridx - 1][gridy - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridx - 1][gridy - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
									}
								}

                                if(ExsitBubble[gridx][gridy-1] != null || ExsitBubble[gridx+1][gridy] != null)
								{
									if (ExsitBubble[gridx+1][gridy-1] != null && ExsitBubble[gridx+1][gridy-1].GetComponent<BubbleEle>().state != BubbleState.Breth)
									{
										ExsitBubble[gridx + 1][gridy - 1].GetComponent<BubbleEle>().BrethAngle = 150.0f * Mathf.Deg2Rad;
										ExsitBubble[gridx + 1][gridy - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridx + 1][gridy - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
									}
								}

                                // The cells two columns right in the neighbouring rows (gridy+2)
                                // are read only while gridy < GRID_X_SIZE-3. They join through the
                                // right neighbour or the matching diagonal, with 345° for the
                                // previous row and 30° for the next row.
                                if(gridy < GRID_X_SIZE-3)
								{
                                    if(ExsitBubble[gridx][gridy+1] != null || ExsitBubble[gridx-1][gridy+1] != null)
									{
										if (ExsitBubble[gridx-1][gridy+2] != null && ExsitBubble[gridx-1][gridy+2].GetComponent<BubbleEle>().state != BubbleState.Breth)
										{
											ExsitBubble[gridx - 1][gridy + 2].GetComponent<BubbleEle>().BrethAngle = 345.0f * Mathf.Deg2Rad;
											ExsitBubble[gridx - 1][gridy + 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                            ExsitBubble[gridx - 1][gridy + 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
										}
									}

                                    if(ExsitBubble[gridx][gridy+1] != null || ExsitBubble[gridx+1][gridy+1] != null)
                                    {
                                        if(ExsitBubble[gridx+1][gridy+2] != null && ExsitBubble[gridx+1][gridy+2].GetComponent<BubbleEle>().state != BubbleState.Breth)
										{
											ExsitBubble[gridx + 1][gridy + 2].GetComponent<BubbleEle>().BrethAngle = 30.0f * Mathf.Deg2Rad;
											ExsitBubble[gridx + 1][gridy + 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                            ExsitBubble[gridx + 1][gridy + 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                        }
                                    }
                                }
                    } else if (gridy == 0)
                    { 
                            // Odd row, first column. The touching cells are columns 0 and 1 in
                            // both neighbouring rows plus column 1 in the same row. Column -1 is
                            // never read, and all five direct neighbours get firstSpeed 0.6.
                            if(ExsitBubble[gridx-1][gridy] != null && ExsitBubble[gridx-1][gridy].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridx - 1][gridy].GetComponent<BubbleEle>().BrethAngle = 240.0f * Mathf.Deg2Rad;
                                    ExsitBubble[gridx - 1][gridy].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridx - 1][gridy].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    ExsitBubble[gridx - 1][gridy].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                }

                                if(ExsitBubble[gridx-1][gridy+1] != null && ExsitBubble[gridx-1][gridy+1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridx - 1][gridy + 1].GetComponent<BubbleEle>().BrethAngle = 330.0f * Mathf.Deg2Rad;
                                    ExsitBubble[gridx - 1][gridy + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridx - 1][gridy + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    ExsitBubble[gridx - 1][gridy + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                }

                                if(ExsitBubble[gridx][gridy + 1] != null && ExsitBubble[gridx][gridy+1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridx][gridy + 1].GetComponent<BubbleEle>().BrethAngle = 360.0f * Mathf.Deg2Rad;
                                    ExsitBubble[gridx][gridy + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridx][gridy + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    ExsitBubble[gridx][gridy + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                }

                                // Row gridx+1 always exists inside this interior-row branch. It is
                                // checked again here before the next-row cells at columns 0 and 1
                                // are given 120° and 60°.
                                if(gridx < GRID_Y_SIZE-1)
								{
                                    if(ExsitBubble[gridx+1][gridy] != null && ExsitBubble[gridx+1][gridy].GetComponent<BubbleEle>().state != BubbleState.Breth)
									{
                                            ExsitBubble[gridx + 1][gridy].GetComponent<BubbleEle>().BrethAngle = 120.0f * Mathf.Deg2Rad;
                                            ExsitBubble[gridx + 1][gridy].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                            ExsitBubble[gridx + 1][gridy].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                            ExsitBubble[gridx + 1][gridy].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                    }

                                    if(ExsitBubble[gridx+1][gridy+1] != null && ExsitBubble[gridx+1][gridy+1].GetComponent<BubbleEle>().state != BubbleState.Breth)
									{
										ExsitBubble[gridx + 1][gridy + 1].GetComponent<BubbleEle>().BrethAngle = 60.0f * Mathf.Deg2Rad;
										ExsitBubble[gridx + 1][gridy + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridx + 1][gridy + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                        ExsitBubble[gridx + 1][gridy + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
									}
								}

                                // The same-column cell two rows back joins through either
                                // previous-row neighbour. The column-1 cell two rows back needs
                                // (gridx-1, 1) specifically, and reuses its 330°.
                                if(gridx >= 2)
								{
                                    if(ExsitBubble[gridx-1][gridy+1] != null || ExsitBubble[gridx-1][gridy] != null)
									{
										if (ExsitBubble[gridx-2][gridy] != null && ExsitBubble[gridx-2][gridy].GetComponent<BubbleEle>().state != BubbleState.Breth)
										{
											ExsitBubble[gridx - 2][gridy].GetComponent<BubbleEle>().BrethAngle = 270 * Mathf.Deg2Rad;
											ExsitBubble[gridx - 2][gridy].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                            ExsitBubble[gridx - 2][gridy].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
										}
									}

									if(ExsitBubble[gridx-1][gridy+1] != null && ExsitBubble[gridx-2][gridy+1] != null && ExsitBubble[gridx-2][gridy+1].GetComponent<BubbleEle>().state != BubbleState.Breth)
									{
										ExsitBubble[gridx - 2][gridy + 1].GetComponent<BubbleEle>().BrethAngle = 330.0f * Mathf.Deg2Rad;
										ExsitBubble[gridx - 2][gridy + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridx - 2][gridy + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
									}
								}

                                // Two rows ahead, the column-0 cell joins through either next-row
                                // neighbour. The column-1 cell's condition reads the previous
                                // row's (gridx-1, 1) rather than a next-row cell, so it can be set
                                // even when row gridx+1 is empty.
                                if(gridx < GRID_Y_SIZE-2)
								{
                                    if(ExsitBubble[gridx+1][gridy+1] != null || ExsitBubble[gridx+1][gridy] != null)
									{
										if (ExsitBubble[gridx+2][gridy] != null && ExsitBubble[gridx+2][gridy].GetComponent<BubbleEle>().state != BubbleState.Breth)
										{
											ExsitBubble[gridx + 2][gridy].GetComponent<BubbleEle>().BrethAngle = 90.0f * Mathf.Deg2Rad;
											ExsitBubble[gridx + 2][gridy].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                            ExsitBubble[gridx + 2][gridy].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
										}
									}

									if(ExsitBubble[gridx-1][gridy+1] != null && ExsitBubble[gridx+2][gridy+1] != null && ExsitBubble[gridx+2][gridy+1].GetComponent<BubbleEle>().state != BubbleState.Breth)
									{
										ExsitBubble[gridx + 2][gridy + 1].GetComponent<BubbleEle>().BrethAngle = 60.0f * Mathf.Deg2Rad;
										ExsitBubble[gridx + 2][gridy + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridx + 2][gridy + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
									}
								}

                                // Column 2 in the neighbouring rows is read without a size check,
                                // so this path needs at least three columns. The cells join
                                // through the right neighbour or the matching column-1 diagonal.
                                if(ExsitBubble[gridx][gridy+1] != null || ExsitBubble[gridx-1][gridy+1] != null)
								{
									if (ExsitBubble[gridx-1][gridy+2] != null && ExsitBubble[gridx-1][gridy+2].GetComponent<BubbleEle>().state != BubbleState.Breth)
									{
										ExsitBubble[gridx - 1][gridy + 2].GetComponent<BubbleEle>().BrethAngle = 345 * Mathf.Deg2Rad;
										ExsitBubble[gridx - 1][gridy + 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridx - 1][gridy + 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
									}
								}

								if(ExsitBubble[gridx][gridy+1] != null || ExsitBubble[gridx+1][gridy+1] != null)
								{
									if (ExsitBubble[gridx+1][gridy+2] != null && ExsitBubble[gridx+1][gridy+2].GetComponent<BubbleEle>().state != BubbleState.Breth)
									{
										ExsitBubble[gridx + 1][gridy + 2].GetComponent<BubbleEle>().BrethAngle = 30.0f * Mathf.Deg2Rad;
										ExsitBubble[gridx + 1][gridy + 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridx + 1][gridy + 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
									}
								}

                                // The second cell to the right is reached only through an occupied
                                // column 1 and gets 360°, like column 1.
                                if(ExsitBubble[gridx][gridy+1] != null && ExsitBubble[gridx][gridy+2] != null && ExsitBubble[gridx][gridy+2].GetComponent<BubbleEle>().state != BubbleState.Breth)
								{
									ExsitBubble[gridx][gridy + 2].GetComponent<BubbleEle>().BrethAngle = 360.0f * Mathf.Deg2Rad;
									ExsitBubble[gridx][gridy + 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridx][gridy + 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
								}
                    } else
                    {
                            // Odd row, remaining columns. For gridy inside the grid this is column
                            // GRID_X_SIZE-2 or GRID_X_SIZE-1. Each read of column gridy+1 is
                            // guarded by gridy <= GRID_X_SIZE-2. For example, with GRID_X_SIZE 10,
                            // column 8 passes that guard and column 9 does not.
                            if(ExsitBubble[gridx-1][gridy] != null  && ExsitBubble[gridx-1][gridy].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    // In this branch the previous-row cell in the same column gets
                                    // 210°, while the odd middle-column case gives the same
                                    // relative cell 240°.
                                    ExsitBubble[gridx - 1][gridy].GetComponent<BubbleEle>().BrethAngle = 210.0f * Mathf.Deg2Rad;
                                    ExsitBubble[gridx - 1][gridy].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridx - 1][gridy].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    ExsitBubble[gridx - 1][gridy].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                }

                                if(gridy <= GRID_X_SIZE-2 && ExsitBubble[gridx-1][gridy+1] != null && ExsitBubble[gridx-1][gridy+1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridx - 1][gridy + 1].GetComponent<BubbleEle>().BrethAngle = 330.0f * Mathf.Deg2Rad;
                                    ExsitBubble[gridx - 1][gridy + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridx - 1][gridy + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    ExsitBubble[gridx - 1][gridy + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                }

                                // Column gridy-1 is always valid here because gridy is at least
                                // GRID_X_SIZE-2. That assumes rows of at least three columns;
                                // otherwise gridy 0 would be caught by an earlier branch.
                                if(ExsitBubble[gridx][gridy-1] != null && ExsitBubble[gridx][gridy-1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridx][gridy - 1].GetComponent<BubbleEle>().BrethAngle = 180.0f * Mathf.Deg2Rad;
                                    ExsitBubble[gridx][gridy - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridx][gridy - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    ExsitBubble[gridx][gridy - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                }

                                // In the next row, column gridy gets 120°. Column gridy+1 gets 60°
                                // only when the column guard allows it, so in the last column only
                                // one next-row neighbour is touched.
                                if(gridx < GRID_Y_SIZE - 1)
								{
                                    if(ExsitBubble[gridx+1][gridy] != null && ExsitBubble[gridx+1][gridy].GetComponent<BubbleEle>().state != BubbleState.Breth)
									{
										ExsitBubble[gridx + 1][gridy].GetComponent<BubbleEle>().BrethAngle = 120.0f * Mathf.Deg2Rad;
										ExsitBubble[gridx + 1][gridy].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridx + 1][gridy].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                        ExsitBubble[gridx + 1][gridy].GetComponent<BubbleEle>().firstSpeed = 0.6f;
									}

                                    if(gridy <= GRID_X_SIZE-2 && ExsitBubble[gridx+1][gridy+1] != null && ExsitBubble[gridx+1][gridy+1].GetComponent<BubbleEle>().state != BubbleState.Breth)
									{
										ExsitBubble[gridx + 1][gridy + 1].GetComponent<BubbleEle>().BrethAngle = 60.0f * Mathf.Deg2Rad;
										ExsitBubble[gridx + 1][gridy + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridx + 1][gridy + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                        ExsitBubble[gridx + 1][gridy + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
									}
								}

                                // The two-rows-back same-column cell joins through (gridx-1,
                                // gridy), or through (gridx-1, gridy+1) when that column exists.
                                // The short-circuit && keeps column GRID_X_SIZE from being read in
                                // the last column.
                                if(gridx >= 2)
								{
                                    if(ExsitBubble[gridx-1][gridy] != null || (gridy <= GRID_X_SIZE-2 && ExsitBubble[gridx-1][gridy+1] != null))
									{
										if (ExsitBubble[gridx-2][gridy] != null && ExsitBubble[gridx-2][gridy].GetComponent<BubbleEle>().state != BubbleState.Breth)
										{
											ExsitBubble[gridx - 2][gridy].GetComponent<BubbleEle>().BrethAngle = 270 * Mathf.Deg2Rad;
											ExsitBubble[gridx - 2][gridy].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                            ExsitBubble[gridx - 2][gridy].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
										}
									}

                                    // The two-rows-back cell at column gridy-1 needs (gridx-1,
                                    // gridy), matching the pattern of the odd middle-column case.
                                    if(ExsitBubble[gridx-1][gridy] != null && ExsitBubble[gridx-2][gridy-1] != null && ExsitBubble[gridx-2][gridy-1].GetComponent<BubbleEle>().state != BubbleState.Breth)
									{
										ExsitBubble[gridx - 2][gridy - 1].GetComponent<BubbleEle>().BrethAngle = 240.0f * Mathf.Deg2Rad;
										ExsitBubble[gridx - 2][gridy - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridx - 2][gridy - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
									}
								}

                                // Two rows ahead, the same-column cell joins through (gridx+1,
                                // gridy) or (gridx+1, gridy-1). The column-left cell needs
                                // (gridx+1, gridy) specifically and gets 120°.
                                if(gridx < GRID_Y_SIZE-2)
								{
                                    if(ExsitBubble[gridx+1][gridy] != null || ExsitBubble[gridx+1][gridy-1] != null)
									{
										if (ExsitBubble[gridx+2][gridy] != null && ExsitBubble[gridx+2][gridy].GetComponent<BubbleEle>().state != BubbleState.Breth)
										{
											ExsitBubble[gridx + 2][gridy].GetComponent<BubbleEle>().BrethAngle = 90.0f * Mathf.Deg2Rad;
											ExsitBubble[gridx + 2][gridy].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                            ExsitBubble[gridx + 2][gridy].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
										}
									}

                                    if(ExsitBubble[gridx+1][gridy] != null && ExsitBubble[gridx+2][gridy-1] != null && ExsitBubble[gridx+2][gridy-1].GetComponent<BubbleEle>().state != BubbleState.Breth)
									{
										ExsitBubble[gridx + 2][gridy - 1].GetComponent<BubbleEle>().BrethAngle = 120.0f * Mathf.Deg2Rad;
										ExsitBubble[gridx + 2][gridy - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridx + 2][gridy - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
									}
								}

                                // The non-adjacent diagonals (gridx-1, gridy-1) and (gridx+1,
                                // gridy-1) join through the left neighbour or the same-column cell
                                // in their row, with 210° and 150°.
                                if(ExsitBubble[gridx-1][gridy] != null || ExsitBubble[gridx][gridy-1] != null)
                                {
									if (ExsitBubble[gridx-1][gridy-1] != null && ExsitBubble[gridx-1][gridy-1].GetComponent<BubbleEle>().state != BubbleState.Breth)
									{
										ExsitBubble[gridx - 1][gridy - 1].GetComponent<BubbleEle>().BrethAngle = 210 * Mathf.Deg2Rad;
										ExsitBubble[gridx - 1][gridy - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridx - 1][gridy - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
									}
								}

								if(ExsitBubble[gridx+1][gridy] != null || ExsitBubble[gridx][gridy-1] != null)
								{
									if (ExsitBubble[gridx+1][gridy-1] != null && ExsitBubble[gridx+1][gridy-1].GetComponent<BubbleEle>().state != BubbleState.Breth)
									{
										ExsitBubble[gridx + 1][gridy - 1].GetComponent<BubbleEle>().BrethAngle = 150.0f * Mathf.Deg2Rad;
										ExsitBubble[gridx + 1][gridy - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridx + 1][gridy - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
									}
								}

                                // The second cell to the left is reached through the left
                                // neighbour. Column gridy-2 is read without a guard, which holds
                                // whenever the row is at least four columns wide.
                                if(ExsitBubble[gridx][gridy-1] != null && ExsitBubble[gridx][gridy-2] != null && ExsitBubble[gridx][gridy-2].GetComponent<BubbleEle>().state != BubbleState.Breth)
								{
									ExsitBubble[gridx][gridy - 2].GetComponent<BubbleEle>().BrethAngle = 180.0f * Mathf.Deg2Rad;
									ExsitBubble[gridx][gridy - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridx][gridy - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
								}
                    }
                } else if (gridx == 0)
                {
                    
                    // First row. Only rows 1 and 2 are visited, never row -1. Rows gridx+1 and
                    // gridx+2 are read without a row-count check, so this path needs at least
                    // three rows. The left-side cells are handled only when a column to the left
                    // exists.
                    if (gridy > 0) {


                            // The left neighbour gets 180° with firstSpeed, like a direct
                            // neighbour.
                            if(ExsitBubble[gridx][gridy-1] != null && ExsitBubble[gridx][gridy - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridx][gridy - 1].GetComponent<BubbleEle>().BrethAngle = 180.0f * Mathf.Deg2Rad;
                                    ExsitBubble[gridx][gridy - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridx][gridy - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    ExsitBubble[gridx][gridy - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                }

                                // Row 1, column gridy-1 is treated as a direct neighbour here. It
                                // gets 120° and firstSpeed 0.6.
                                if(ExsitBubble[gridx+1][gridy-1] != null && ExsitBubble[gridx+1][gridy-1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridx + 1][gridy - 1].GetComponent<BubbleEle>().BrethAngle = 120.0f * Mathf.Deg2Rad;
                                    ExsitBubble[gridx + 1][gridy - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridx + 1][gridy - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    ExsitBubble[gridx + 1][gridy - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                }
                                // Row 2, column gridy-1 is set without checking any in-between
                                // cell, and without firstSpeed. So it can start breathing even
                                // when rows 0 and 1 around it are empty.
                                if(ExsitBubble[gridx+2][gridy-1] != null && ExsitBubble[gridx+2][gridy-1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridx + 2][gridy - 1].GetComponent<BubbleEle>().BrethAngle = 120.0f * Mathf.Deg2Rad;
                                    ExsitBubble[gridx + 2][gridy - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridx + 2][gridy - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                    
                                // The column gridy-2 cells need gridy > 1. The same-row one joins
                                // only through the left neighbour; the row-1 one joins through the
                                // left neighbour or (1, gridy-1) and gets 150°.
                                if (gridy > 1){

                                    if(ExsitBubble[gridx][gridy-1] != null && ExsitBubble[gridx][gridy-2] != null && ExsitBubble[gridx][gridy-2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[gridx][gridy - 2].GetComponent<BubbleEle>().BrethAngle = 180.0f * Mathf.Deg2Rad;
                                        ExsitBubble[gridx][gridy - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridx][gridy - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }

                                    if(ExsitBubble[gridx][gridy-1] != null || ExsitBubble[gridx+1][gridy-1] != null)
                                    {
                                        if(ExsitBubble[gridx+1][gridy-2] != null && ExsitBubble[gridx+1][gridy-2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                        {
                                            ExsitBubble[gridx + 1][gridy - 2].GetComponent<BubbleEle>().BrethAngle = 150.0f * Mathf.Deg2Rad;
                                            ExsitBubble[gridx + 1][gridy - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                            ExsitBubble[gridx + 1][gridy - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                        }
                                    }
                    
                                }
                            }

                            // The right-side cells are handled only when a column to the right
                            // exists. Example: with GRID_X_SIZE 10, gridy 9 skips this block and
                            // gridy 8 enters it.
                            if(gridy < GRID_X_SIZE-1)
                            {
                                if(ExsitBubble[gridx][gridy+1] != null && ExsitBubble[gridx][gridy+1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridx][gridy + 1].GetComponent<BubbleEle>().BrethAngle = 360.0f * Mathf.Deg2Rad;
                                    ExsitBubble[gridx][gridy + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridx][gridy + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    ExsitBubble[gridx][gridy + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                }
                    
                                // Row 1, column gridy+1 is treated as a second-ring cell: it joins
                                // through the right neighbour or (1, gridy), gets 150° and gets no
                                // firstSpeed.
                                if(ExsitBubble[gridx][gridy+1] != null || ExsitBubble[gridx+1][gridy] != null)
                                {
                                    if(ExsitBubble[gridx+1][gridy+1] != null && ExsitBubble[gridx+1][gridy+1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[gridx + 1][gridy + 1].GetComponent<BubbleEle>().BrethAngle = 150.0f * Mathf.Deg2Rad;
                                        ExsitBubble[gridx + 1][gridy + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridx + 1][gridy + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }

                                // Row 2, column gridy+1 needs (1, gridy) occupied and gets 60°.
                                // Column gridy+1 is valid because the enclosing block requires
                                // gridy < GRID_X_SIZE-1.
                                if(ExsitBubble[gridx+1][gridy] != null && ExsitBubble[gridx+2][gridy+1] != null && ExsitBubble[gridx+2][gridy+1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridx + 2][gridy + 1].GetComponent<BubbleEle>().BrethAngle = 60.0f * Mathf.Deg2Rad;
                                    ExsitBubble[gridx + 2][gridy + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridx + 2][gridy + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }

                                // The second cell to the right needs its own bound, gridy <
                                // GRID_X_SIZE-2, because the enclosing block only guarantees one
                                // column of room. Column gridy+2 is read only after that test
                                // passes.
                                if(gridy < GRID_X_SIZE-2 && ExsitBubble[gridx][gridy+1] != null && ExsitBubble[gridx][gridy+2] != null && ExsitBubble[gridx][gridy+2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridx][gridy + 2].GetComponent<BubbleEle>().BrethAngle = 360.0f * Mathf.Deg2Rad;
                                    ExsitBubble[gridx][gridy + 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridx][gridy + 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                    }

                    // Row 1, same column is always checked in the first row, at any column, as a
                    // direct neighbour with 60° and firstSpeed 0.6.
                    if (ExsitBubble[gridx+1][gridy] != null && ExsitBubble[gridx+1][gridy].GetComponent<BubbleEle>().state != BubbleState.Breth)
					{
						ExsitBubble[gridx + 1][gridy].GetComponent<BubbleEle>().BrethAngle = 60.0f * Mathf.Deg2Rad;
						ExsitBubble[gridx + 1][gridy].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                        ExsitBubble[gridx + 1][gridy].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                        ExsitBubble[gridx + 1][gridy].GetComponent<BubbleEle>().firstSpeed = 0.6f;
					}

                    // The in-between test depends on the column. For gridy > 0 either (1, gridy)
                    // or (1, gridy-1) suffices. At gridy 0 only (1, 0) is tested, so column -1 is
                    // never read. If it passes, (2, gridy) gets 90° like the two-rows-ahead cell
                    // in the interior branches.
                    if((gridy > 0 ? (ExsitBubble[gridx + 1][gridy] != null || ExsitBubble[gridx + 1][gridy-1] != null) : ExsitBubble[gridx + 1][gridy] != null) && ExsitBubble[gridx + 2][gridy] != null && ExsitBubble[gridx + 2][gridy].GetComponent<BubbleEle>().state != BubbleState.Breth)
					{
						ExsitBubble[gridx + 2][gridy].GetComponent<BubbleEle>().BrethAngle = 90.0f * Mathf.Deg2Rad;
						ExsitBubble[gridx + 2][gridy].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                        ExsitBubble[gridx + 2][gridy].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
					}
                }
            }
        }
    }
}
