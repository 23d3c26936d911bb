/*
 * Starts a "breathing" push on the bubbles around the cell where the newest bubble settled in the
 * ExsitBubble grid. ExsitBubble is a jagged array: its first index (called the row here) is
 * bounded by GRID_Y_SIZE and its second (the column) by GRID_X_SIZE. The single method reads the
 * landing cell from newBubble and switches the landed bubble to the Breth state. It then walks a
 * hand-written table of neighbour offsets, chosen by row parity and by whether the cell touches a
 * grid edge. Each touched BubbleEle gets a BrethAngle in radians, the shared delayBreathTime and a
 * ChangeState(BubbleState.Breth) call, and direct neighbours also get firstSpeed 0.6. State shared
 * with the rest of the page is PlayingData.Instance.gameState, newBubble and ExsitBubble.
 */
using Assets.Scripts.Component.Element;
using Assets.Scripts.Data;
using DG.Tweening;
using UnityEngine;
namespace Assets.Scripts.Component.Page
{
    public partial class EndlessGamePage : BaseGamePage
    {
        /// <summary>
        /// Pushes bubbles outward from the last landing cell. Targets fall into two groups. The
        /// first is up to six direct neighbours, which also get firstSpeed 0.6. The second is a
        /// ring of cells further out, which in nearly every case are triggered only when a cell
        /// between them and the centre is occupied. Every target is skipped when its slot is null
        /// or its BubbleEle state is already Breth, so a bubble that is already breathing keeps its
        /// angle and delay. delayBreathTime is copied into each neighbour that is triggered.
        /// </summary>
        private void BrethEffects(int index, float delayBreathTime)
        {
            // Once the game is over nothing is started, not even on the landed bubble.
            if (PlayingData.Instance.gameState == GameState.GameOver)
            {
                return;
            }
            // Without a newBubble there is no landing cell to read, so the whole method does
            // nothing.
            if (newBubble != null)
            {
                // The row comes from newGridX and is tested against GRID_Y_SIZE below, while the
                // column comes from gridY and is tested against GRID_X_SIZE. Both are used to read
                // ExsitBubble before any range test, so they must already lie inside the grid.
                int xIndex = newBubble.GetComponent<BubbleEle>().newGridX;
                int yIndex = newBubble.GetComponent<BubbleEle>().gridY;
                // The landed cell may be empty; in that case only the neighbours are processed.
                if (ExsitBubble[xIndex][yIndex] != null)
                {
                    // 270° becomes about 4.712 radians through Mathf.Deg2Rad (π/180), and every
                    // angle in this method is stored the same way. The same 270° is used for cells
                    // at row xIndex - 2.
                    ExsitBubble[xIndex][yIndex].GetComponent<BubbleEle>().BrethAngle = 270 * Mathf.Deg2Rad;
                    // For the landed bubble, firstSpeed is set before the state switch, whereas
                    // neighbours get their fields after ChangeState. The landed bubble never
                    // receives delayBreathTime here.
                    ExsitBubble[xIndex][yIndex].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                    // No state test guards the landed bubble, so every call that reaches this
                    // point switches it to Breth.
                    ExsitBubble[xIndex][yIndex].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                }
                // Rows strictly between the first and the last have both a row xIndex - 1 and a
                // row xIndex + 1. Row 0 is handled in the xIndex == 0 branch, and a landing in the
                // last row triggers nothing beyond the landed bubble.
                if (xIndex > 0 && xIndex < GRID_Y_SIZE - 1)
                {
                    // Row parity picks the offset layout. For an even row the code treats columns
                    // yIndex - 1 and yIndex of the neighbouring rows as adjacent; for an odd row
                    // it uses yIndex and yIndex + 1. Example: a landing at (4, 3) touches (3, 2)
                    // and (3, 3), while a landing at (5, 3) touches (4, 3) and (4, 4).
                    if (xIndex % 2 == 0)
                    {
                        // Interior columns keep yIndex - 1 and yIndex + 1 in range, so the direct
                        // neighbours below need no extra column tests.
                        if (yIndex > 0 && yIndex < GRID_X_SIZE - 1)
                        {
                            // Pattern used for every target: skip a null slot and skip a bubble
                            // whose state already reads Breth. Otherwise set the angle, switch the
                            // state, copy delayBreathTime and, for direct neighbours, set
                            // firstSpeed. Here (xIndex - 1, yIndex - 1) gets 240°, about 4.189
                            // radians.
                            if (ExsitBubble[xIndex - 1][yIndex - 1] != null && ExsitBubble[xIndex - 1][yIndex - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[xIndex - 1][yIndex - 1].GetComponent<BubbleEle>().BrethAngle = 240 * Mathf.Deg2Rad;
                                ExsitBubble[xIndex - 1][yIndex - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[xIndex - 1][yIndex - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[xIndex - 1][yIndex - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                            // (xIndex - 1, yIndex) is the other even-row neighbour in row xIndex -
                            // 1, pushed at 330° (about 5.760 radians).
                            if (ExsitBubble[xIndex - 1][yIndex] != null && ExsitBubble[xIndex - 1][yIndex].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[xIndex - 1][yIndex].GetComponent<BubbleEle>().BrethAngle = 330 * Mathf.Deg2Rad;
                                ExsitBubble[xIndex - 1][yIndex].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[xIndex - 1][yIndex].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[xIndex - 1][yIndex].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                            // The same-row neighbour at yIndex - 1 uses 180°, which is π (about
                            // 3.142 radians).
                            if (ExsitBubble[xIndex][yIndex - 1] != null && ExsitBubble[xIndex][yIndex - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[xIndex][yIndex - 1].GetComponent<BubbleEle>().BrethAngle = 180 * Mathf.Deg2Rad;
                                ExsitBubble[xIndex][yIndex - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[xIndex][yIndex - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[xIndex][yIndex - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                            // The same-row neighbour at yIndex + 1 uses 360°, which is 2π (about
                            // 6.283 radians) and points the same way as 0°.
                            if (ExsitBubble[xIndex][yIndex + 1] != null && ExsitBubble[xIndex][yIndex + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[xIndex][yIndex + 1].GetComponent<BubbleEle>().BrethAngle = 360 * Mathf.Deg2Rad;
                                ExsitBubble[xIndex][yIndex + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[xIndex][yIndex + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[xIndex][yIndex + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                            // Row xIndex + 1 neighbours, at columns yIndex - 1 (120°) and yIndex
                            // (60°). Within this branch xIndex + 1 is always a valid row, so both
                            // are visited on every call that gets here.
                            if (xIndex < GRID_Y_SIZE - 1)
                            {
                                // 120° is about 2.094 radians.
                                if (ExsitBubble[xIndex + 1][yIndex - 1] != null && ExsitBubble[xIndex + 1][yIndex - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[xIndex + 1][yIndex - 1].GetComponent<BubbleEle>().BrethAngle = 120 * Mathf.Deg2Rad;
                                    ExsitBubble[xIndex + 1][yIndex - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[xIndex + 1][yIndex - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    ExsitBubble[xIndex + 1][yIndex - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                }
                                // 60° is about 1.047 radians. This cell closes the ring of up to
                                // six direct neighbours of an even interior cell.
                                if (ExsitBubble[xIndex + 1][yIndex] != null && ExsitBubble[xIndex + 1][yIndex].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[xIndex + 1][yIndex].GetComponent<BubbleEle>().BrethAngle = 60 * Mathf.Deg2Rad;
                                    ExsitBubble[xIndex + 1][yIndex].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[xIndex + 1][yIndex].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    ExsitBubble[xIndex + 1][yIndex].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                }
                            }

                            // Second-ring cells in row xIndex - 2 exist only when xIndex is at
                            // least 2.
                            if (xIndex >= 2)
                            {
                                // (xIndex - 2, yIndex) at 270° is triggered when either direct
                                // neighbour between it and the centre is occupied. Only the
                                // presence of those neighbours is tested, not their state.
                                if (ExsitBubble[xIndex - 1][yIndex] != null ||
                                    ExsitBubble[xIndex - 1][yIndex - 1] != null)
                                {
                                    if (ExsitBubble[xIndex - 2][yIndex] != null && ExsitBubble[xIndex - 2][yIndex].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[xIndex - 2][yIndex].GetComponent<BubbleEle>().BrethAngle = 270 * Mathf.Deg2Rad;
                                        ExsitBubble[xIndex - 2][yIndex].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[xIndex - 2][yIndex].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }
                                // (xIndex - 2, yIndex - 1) is gated only by (xIndex - 1, yIndex -
                                // 1) and reuses that neighbour's 240°. Second-ring cells never get
                                // a firstSpeed, so they keep whatever value they already had.
                                if (ExsitBubble[xIndex - 1][yIndex - 1] != null && ExsitBubble[xIndex - 2][yIndex - 1] != null && ExsitBubble[xIndex - 2][yIndex - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[xIndex - 2][yIndex - 1].GetComponent<BubbleEle>().BrethAngle = 240 * Mathf.Deg2Rad;
                                    ExsitBubble[xIndex - 2][yIndex - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[xIndex - 2][yIndex - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                                // (xIndex - 2, yIndex + 1) is gated by (xIndex - 1, yIndex) and
                                // reuses its 330°. yIndex + 1 is in range because this branch
                                // keeps yIndex below GRID_X_SIZE - 1.
                                if (ExsitBubble[xIndex - 1][yIndex] != null && ExsitBubble[xIndex - 2][yIndex + 1] != null && ExsitBubble[xIndex - 2][yIndex + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[xIndex - 2][yIndex + 1].GetComponent<BubbleEle>().BrethAngle = 330 * Mathf.Deg2Rad;
                                    ExsitBubble[xIndex - 2][yIndex + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[xIndex - 2][yIndex + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // Row xIndex + 2 exists only while xIndex < GRID_Y_SIZE - 2. For
                            // example, with 8 rows a landing at row 6 skips this block, while a
                            // landing at row 4 runs it.
                            if (xIndex < GRID_Y_SIZE - 2)
                            {
                                // (xIndex + 2, yIndex) uses 90° (about 1.571 radians) and needs
                                // either direct neighbour in row xIndex + 1 to be present.
                                if (ExsitBubble[xIndex + 1][yIndex] != null ||
                                    ExsitBubble[xIndex + 1][yIndex - 1] != null)
                                {
                                    if (ExsitBubble[xIndex + 2][yIndex] != null && ExsitBubble[xIndex + 2][yIndex].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[xIndex + 2][yIndex].GetComponent<BubbleEle>().BrethAngle = 90 * Mathf.Deg2Rad;
                                        ExsitBubble[xIndex + 2][yIndex].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[xIndex + 2][yIndex].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }
                                // (xIndex + 2, yIndex - 1) is gated by the 120° neighbour (xIndex
                                // + 1, yIndex - 1) and uses the same angle.
                                if (ExsitBubble[xIndex + 1][yIndex - 1] != null && ExsitBubble[xIndex + 2][yIndex - 1] != null && ExsitBubble[xIndex + 2][yIndex - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[xIndex + 2][yIndex - 1].GetComponent<BubbleEle>().BrethAngle = 120 * Mathf.Deg2Rad;
                                    ExsitBubble[xIndex + 2][yIndex - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[xIndex + 2][yIndex - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                                // (xIndex + 2, yIndex + 1) is gated by the 60° neighbour (xIndex +
                                // 1, yIndex) and uses the same angle.
                                if (ExsitBubble[xIndex + 1][yIndex] != null && ExsitBubble[xIndex + 2][yIndex + 1] != null && ExsitBubble[xIndex + 2][yIndex + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[xIndex + 2][yIndex + 1].GetComponent<BubbleEle>().BrethAngle = 60 * Mathf.Deg2Rad;
                                    ExsitBubble[xIndex + 2][yIndex + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[xIndex + 2][yIndex + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // Column yIndex - 2 exists only from yIndex 2 upward. It is reached
                            // only through an occupied (xIndex, yIndex - 1), so an empty slot
                            // stops the push along the row.
                            if (yIndex >= 2)
                            {
                                if (ExsitBubble[xIndex][yIndex - 1] != null &&
                                    ExsitBubble[xIndex][yIndex - 2] != null &&
                                    ExsitBubble[xIndex][yIndex - 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[xIndex][yIndex - 2].GetComponent<BubbleEle>().BrethAngle = 180 * Mathf.Deg2Rad;
                                    ExsitBubble[xIndex][yIndex - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[xIndex][yIndex - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // The bound yIndex < GRID_X_SIZE - 3 keeps yIndex + 2 at most
                            // GRID_X_SIZE - 2. With 10 columns, yIndex 6 reaches column 8, and
                            // column 9 is never reached by this step.
                            if (yIndex < GRID_X_SIZE - 3)
                            {
                                if (ExsitBubble[xIndex][yIndex + 1] != null &&
                                    ExsitBubble[xIndex][yIndex + 2] != null &&
                                    ExsitBubble[xIndex][yIndex + 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[xIndex][yIndex + 2].GetComponent<BubbleEle>().BrethAngle = 360 * Mathf.Deg2Rad;
                                    ExsitBubble[xIndex][yIndex + 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[xIndex][yIndex + 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // Column yIndex - 2 in the neighbouring rows. (xIndex - 1, yIndex - 2)
                            // gets 150° (about 2.618 radians) once (xIndex, yIndex - 1) or (xIndex
                            // - 1, yIndex - 1) is present.
                            if (yIndex >= 2)
                            {
                                if (ExsitBubble[xIndex][yIndex - 1] != null ||
                                    ExsitBubble[xIndex - 1][yIndex - 1] != null)
                                {
                                    if (ExsitBubble[xIndex - 1][yIndex - 2] != null && ExsitBubble[xIndex - 1][yIndex - 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[xIndex - 1][yIndex - 2].GetComponent<BubbleEle>().BrethAngle = 150 * Mathf.Deg2Rad;
                                        ExsitBubble[xIndex - 1][yIndex - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[xIndex - 1][yIndex - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }
                                // (xIndex + 1, yIndex - 2) gets 330° once (xIndex, yIndex - 1) or
                                // (xIndex + 1, yIndex - 1) is present.
                                if (ExsitBubble[xIndex][yIndex - 1] != null ||
                                    ExsitBubble[xIndex + 1][yIndex - 1] != null)
                                {
                                    if (ExsitBubble[xIndex + 1][yIndex - 2] != null && ExsitBubble[xIndex + 1][yIndex - 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[xIndex + 1][yIndex - 2].GetComponent<BubbleEle>().BrethAngle = 330 * Mathf.Deg2Rad;
                                        ExsitBubble[xIndex + 1][yIndex - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[xIndex + 1][yIndex - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }
                            }
                            // (xIndex - 1, yIndex + 1) is not a direct neighbour of an even-row
                            // cell, so it is pushed as a second-ring cell. It gets 345° (about
                            // 6.021 radians) and is gated by (xIndex, yIndex + 1) or (xIndex - 1,
                            // yIndex).
                            if (ExsitBubble[xIndex][yIndex + 1] != null || ExsitBubble[xIndex - 1][yIndex] != null)
                            {
                                if (ExsitBubble[xIndex - 1][yIndex + 1] != null && ExsitBubble[xIndex - 1][yIndex + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[xIndex - 1][yIndex + 1].GetComponent<BubbleEle>().BrethAngle = 345 * Mathf.Deg2Rad;
                                    ExsitBubble[xIndex - 1][yIndex + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[xIndex - 1][yIndex + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // (xIndex + 1, yIndex + 1) uses 30° (about 0.524 radians) and is gated
                            // by (xIndex, yIndex + 1) or (xIndex + 1, yIndex).
                            if (ExsitBubble[xIndex][yIndex + 1] != null || ExsitBubble[xIndex + 1][yIndex] != null)
                            {
                                if (ExsitBubble[xIndex + 1][yIndex + 1] != null && ExsitBubble[xIndex + 1][yIndex + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[xIndex + 1][yIndex + 1].GetComponent<BubbleEle>().BrethAngle = 30 * Mathf.Deg2Rad;
                                    ExsitBubble[xIndex + 1][yIndex + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[xIndex + 1][yIndex + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                        }
                        else if (yIndex == 0)
                        {
                            // Even row, first column. With no column -1, the only direct
                            // neighbours are (xIndex - 1, 0), (xIndex, 1) and (xIndex + 1, 0).
                            // Their angles of 330°, 360° and 60° match the matching cells of the
                            // interior even-row case.
                            if (ExsitBubble[xIndex - 1][yIndex] != null && ExsitBubble[xIndex - 1][yIndex].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[xIndex - 1][yIndex].GetComponent<BubbleEle>().BrethAngle = 330 * Mathf.Deg2Rad;
                                ExsitBubble[xIndex - 1][yIndex].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[xIndex - 1][yIndex].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[xIndex - 1][yIndex].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                            // Column 1 is read without a GRID_X_SIZE test, so this path assumes at
                            // least two columns.
                            if (ExsitBubble[xIndex][yIndex + 1] != null && ExsitBubble[xIndex][yIndex + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[xIndex][yIndex + 1].GetComponent<BubbleEle>().BrethAngle = 360 * Mathf.Deg2Rad;
                                ExsitBubble[xIndex][yIndex + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[xIndex][yIndex + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[xIndex][yIndex + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                            // Row xIndex + 1 is valid here because the enclosing branch keeps
                            // xIndex below GRID_Y_SIZE - 1.
                            if (ExsitBubble[xIndex + 1][yIndex] != null && ExsitBubble[xIndex + 1][yIndex].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[xIndex + 1][yIndex].GetComponent<BubbleEle>().BrethAngle = 60 * Mathf.Deg2Rad;
                                ExsitBubble[xIndex + 1][yIndex].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[xIndex + 1][yIndex].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[xIndex + 1][yIndex].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                            // Both second-ring cells in row xIndex - 2 are gated by the single
                            // direct neighbour (xIndex - 1, 0).
                            if (xIndex >= 2)
                            {
                                // (xIndex - 2, 0) at 270°.
                                if (ExsitBubble[xIndex - 1][yIndex] != null && ExsitBubble[xIndex - 2][yIndex] != null && ExsitBubble[xIndex - 2][yIndex].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[xIndex - 2][yIndex].GetComponent<BubbleEle>().BrethAngle = 270 * Mathf.Deg2Rad;
                                    ExsitBubble[xIndex - 2][yIndex].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[xIndex - 2][yIndex].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                                // (xIndex - 2, 1) at 330°, the same angle as its gate (xIndex - 1,
                                // 0).
                                if (ExsitBubble[xIndex - 1][yIndex] != null && ExsitBubble[xIndex - 2][yIndex + 1] != null && ExsitBubble[xIndex - 2][yIndex + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[xIndex - 2][yIndex + 1].GetComponent<BubbleEle>().BrethAngle = 330 * Mathf.Deg2Rad;
                                    ExsitBubble[xIndex - 2][yIndex + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[xIndex - 2][yIndex + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // Row xIndex + 2 block, behind the same row-count test as the interior
                            // case.
                            if (xIndex < GRID_Y_SIZE - 2)
                            {
                                // (xIndex + 2, 0) at 90° needs (xIndex + 1, 0) to be present.
                                if (ExsitBubble[xIndex + 1][yIndex] != null && ExsitBubble[xIndex + 2][yIndex] != null && ExsitBubble[xIndex + 2][yIndex].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[xIndex + 2][yIndex].GetComponent<BubbleEle>().BrethAngle = 90 * Mathf.Deg2Rad;
                                    ExsitBubble[xIndex + 2][yIndex].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[xIndex + 2][yIndex].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                                // (xIndex + 2, 1) at 60° accepts either (xIndex + 1, 0) or (xIndex
                                // + 1, 1) as the cell in between.
                                if (ExsitBubble[xIndex + 1][yIndex] != null ||
                                    ExsitBubble[xIndex + 1][yIndex + 1] != null)
                                {
                                    if (ExsitBubble[xIndex + 2][yIndex + 1] != null && ExsitBubble[xIndex + 2][yIndex + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[xIndex + 2][yIndex + 1].GetComponent<BubbleEle>().BrethAngle = 60 * Mathf.Deg2Rad;
                                        ExsitBubble[xIndex + 2][yIndex + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[xIndex + 2][yIndex + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }
                            }
                            // (xIndex - 1, 1) at 345° repeats the interior even-row step with
                            // yIndex fixed at 0. It is gated by (xIndex, 1) or (xIndex - 1, 0).
                            if (ExsitBubble[xIndex][yIndex + 1] != null ||
                                    ExsitBubble[xIndex - 1][yIndex] != null)
                            {
                                if (ExsitBubble[xIndex - 1][yIndex + 1] != null && ExsitBubble[xIndex - 1][yIndex + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[xIndex - 1][yIndex + 1].GetComponent<BubbleEle>().BrethAngle = 345 * Mathf.Deg2Rad;
                                    ExsitBubble[xIndex - 1][yIndex + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[xIndex - 1][yIndex + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // (xIndex + 1, 1) at 30°, gated by (xIndex, 1) or (xIndex + 1, 0).
                            if (ExsitBubble[xIndex][yIndex + 1] != null ||
                                    ExsitBubble[xIndex + 1][yIndex] != null)
                            {
                                if (ExsitBubble[xIndex + 1][yIndex + 1] != null && ExsitBubble[xIndex + 1][yIndex + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[xIndex + 1][yIndex + 1].GetComponent<BubbleEle>().BrethAngle = 30 * Mathf.Deg2Rad;
                                    ExsitBubble[xIndex + 1][yIndex + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[xIndex + 1][yIndex + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // (xIndex, 2) follows an occupied (xIndex, 1). Column 2 is read with
                            // no GRID_X_SIZE test, so this path assumes at least three columns.
                            if (ExsitBubble[xIndex][yIndex + 1] != null &&
                                    ExsitBubble[xIndex][yIndex + 2] != null && ExsitBubble[xIndex][yIndex + 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[xIndex][yIndex + 2].GetComponent<BubbleEle>().BrethAngle = 360 * Mathf.Deg2Rad;
                                ExsitBubble[xIndex][yIndex + 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[xIndex][yIndex + 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            }
                        }
                        else
                        {
                            // Even row where yIndex is not below GRID_X_SIZE - 1, which for a
                            // valid index is the last column. Nothing exists at yIndex + 1, so the
                            // direct neighbours are (xIndex - 1, yIndex - 1), (xIndex, yIndex - 1)
                            // and (xIndex + 1, yIndex - 1). The cells at column yIndex in rows
                            // xIndex ± 1 are not visited in this branch.
                            if (ExsitBubble[xIndex - 1][yIndex - 1] != null && ExsitBubble[xIndex - 1][yIndex - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[xIndex - 1][yIndex - 1].GetComponent<BubbleEle>().BrethAngle = 240 * Mathf.Deg2Rad;
                                ExsitBubble[xIndex - 1][yIndex - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[xIndex - 1][yIndex - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[xIndex - 1][yIndex - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                            // (xIndex, yIndex - 1) at 180°.
                            if (ExsitBubble[xIndex][yIndex - 1] != null && ExsitBubble[xIndex][yIndex - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[xIndex][yIndex - 1].GetComponent<BubbleEle>().BrethAngle = 180 * Mathf.Deg2Rad;
                                ExsitBubble[xIndex][yIndex - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[xIndex][yIndex - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[xIndex][yIndex - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                            // The row test sits inline with the neighbour test here, guarding row
                            // xIndex + 1 for (xIndex + 1, yIndex - 1) at 120°.
                            if (xIndex < GRID_Y_SIZE - 1 && ExsitBubble[xIndex + 1][yIndex - 1] != null && ExsitBubble[xIndex + 1][yIndex - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[xIndex + 1][yIndex - 1].GetComponent<BubbleEle>().BrethAngle = 120 * Mathf.Deg2Rad;
                                ExsitBubble[xIndex + 1][yIndex - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[xIndex + 1][yIndex - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[xIndex + 1][yIndex - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }

                            // Both row xIndex - 2 cells here depend only on (xIndex - 1, yIndex -
                            // 1), since (xIndex - 1, yIndex) is not consulted in this branch.
                            if (xIndex >= 2)
                            {
                                // (xIndex - 2, yIndex) at 270°.
                                if (ExsitBubble[xIndex - 1][yIndex - 1] != null &&
                                    ExsitBubble[xIndex - 2][yIndex] != null &&
                                    ExsitBubble[xIndex - 2][yIndex].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[xIndex - 2][yIndex].GetComponent<BubbleEle>().BrethAngle = 270 * Mathf.Deg2Rad;
                                    ExsitBubble[xIndex - 2][yIndex].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[xIndex - 2][yIndex].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                                // (xIndex - 2, yIndex - 1) keeps the 240° of its gate.
                                if (
                                    ExsitBubble[xIndex - 1][yIndex - 1] != null &&
                                    ExsitBubble[xIndex - 2][yIndex - 1] != null && ExsitBubble[xIndex - 2][yIndex - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[xIndex - 2][yIndex - 1].GetComponent<BubbleEle>().BrethAngle = 240 * Mathf.Deg2Rad;
                                    ExsitBubble[xIndex - 2][yIndex - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[xIndex - 2][yIndex - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // Both row xIndex + 2 cells depend only on (xIndex + 1, yIndex - 1).
                            if (xIndex < GRID_Y_SIZE - 2)
                            {
                                // (xIndex + 2, yIndex) at 90°.
                                if (ExsitBubble[xIndex + 1][yIndex - 1] != null &&
                                    ExsitBubble[xIndex + 2][yIndex] != null && ExsitBubble[xIndex + 2][yIndex].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[xIndex + 2][yIndex].GetComponent<BubbleEle>().BrethAngle = 90 * Mathf.Deg2Rad;
                                    ExsitBubble[xIndex + 2][yIndex].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[xIndex + 2][yIndex].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                                // (xIndex + 2, yIndex - 1) keeps the 120° of its gate.
                                if (
                                    ExsitBubble[xIndex + 1][yIndex - 1] != null &&
                                    ExsitBubble[xIndex + 2][yIndex - 1] != null && ExsitBubble[xIndex + 2][yIndex - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[xIndex + 2][yIndex - 1].GetComponent<BubbleEle>().BrethAngle = 120 * Mathf.Deg2Rad;
                                    ExsitBubble[xIndex + 2][yIndex - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[xIndex + 2][yIndex - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // (xIndex - 1, yIndex - 2) at 210° (about 3.665 radians). yIndex - 2
                            // is read with no lower-bound test, so this needs yIndex of at least
                            // 2, which holds for the last column when the grid has three or more
                            // columns.
                            if (ExsitBubble[xIndex - 1][yIndex - 1] != null ||
                                ExsitBubble[xIndex][yIndex - 1] != null)
                            {
                                if (ExsitBubble[xIndex - 1][yIndex - 2] != null && ExsitBubble[xIndex - 1][yIndex - 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[xIndex - 1][yIndex - 2].GetComponent<BubbleEle>().BrethAngle = 210 * Mathf.Deg2Rad;
                                    ExsitBubble[xIndex - 1][yIndex - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[xIndex - 1][yIndex - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // (xIndex + 1, yIndex - 2) at 150°, gated by either (xIndex + 1,
                            // yIndex - 1) or (xIndex, yIndex - 1).
                            if (ExsitBubble[xIndex + 1][yIndex - 1] != null ||
                                ExsitBubble[xIndex][yIndex - 1] != null)
                            {
                                if (ExsitBubble[xIndex + 1][yIndex - 2] != null && ExsitBubble[xIndex + 1][yIndex - 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[xIndex + 1][yIndex - 2].GetComponent<BubbleEle>().BrethAngle = 150 * Mathf.Deg2Rad;
                                    ExsitBubble[xIndex + 1][yIndex - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[xIndex + 1][yIndex - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // (xIndex, yIndex - 2) at 180° continues the same-row push past an
                            // occupied (xIndex, yIndex - 1).
                            if (ExsitBubble[xIndex][yIndex - 1] != null &&
                                    ExsitBubble[xIndex][yIndex - 2] != null &&
                                    ExsitBubble[xIndex][yIndex - 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[xIndex][yIndex - 2].GetComponent<BubbleEle>().BrethAngle = 180 * Mathf.Deg2Rad;
                                ExsitBubble[xIndex][yIndex - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[xIndex][yIndex - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            }
                        }
                    }
                    else if (
                        yIndex > 0 && yIndex < GRID_X_SIZE - 2
                        )
                    {
                        // Odd interior row. The odd layout shifts neighbouring-row contacts one
                        // column up, so the direct neighbours in row xIndex - 1 are columns yIndex
                        // + 1 (330°) and yIndex (240°). The column test stops below GRID_X_SIZE -
                        // 2 rather than GRID_X_SIZE - 1, so the last two columns fall to the final
                        // odd-row branch.
                        if (ExsitBubble[xIndex - 1][yIndex + 1] != null && ExsitBubble[xIndex - 1][yIndex + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                        {
                            ExsitBubble[xIndex - 1][yIndex + 1].GetComponent<BubbleEle>().BrethAngle = 330 * Mathf.Deg2Rad;
                            ExsitBubble[xIndex - 1][yIndex + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                            ExsitBubble[xIndex - 1][yIndex + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            ExsitBubble[xIndex - 1][yIndex + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                        }
                        // (xIndex - 1, yIndex) at 240°.
                        if (ExsitBubble[xIndex - 1][yIndex] != null && ExsitBubble[xIndex - 1][yIndex].GetComponent<BubbleEle>().state != BubbleState.Breth)
                        {
                            ExsitBubble[xIndex - 1][yIndex].GetComponent<BubbleEle>().BrethAngle = 240 * Mathf.Deg2Rad;
                            ExsitBubble[xIndex - 1][yIndex].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                            ExsitBubble[xIndex - 1][yIndex].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            ExsitBubble[xIndex - 1][yIndex].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                        }
                        // The same-row neighbours keep 180° and 360°, as in even rows.
                        if (ExsitBubble[xIndex][yIndex - 1] != null && ExsitBubble[xIndex][yIndex - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                        {
                            ExsitBubble[xIndex][yIndex - 1].GetComponent<BubbleEle>().BrethAngle = 180 * Mathf.Deg2Rad;
                            ExsitBubble[xIndex][yIndex - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                            ExsitBubble[xIndex][yIndex - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            ExsitBubble[xIndex][yIndex - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                        }
                        // (xIndex, yIndex + 1) is in range because yIndex < GRID_X_SIZE - 2 here.
                        if (ExsitBubble[xIndex][yIndex + 1] != null && ExsitBubble[xIndex][yIndex + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                        {
                            ExsitBubble[xIndex][yIndex + 1].GetComponent<BubbleEle>().BrethAngle = 360 * Mathf.Deg2Rad;
                            ExsitBubble[xIndex][yIndex + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                            ExsitBubble[xIndex][yIndex + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            ExsitBubble[xIndex][yIndex + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                        }
                        // Row xIndex + 1 gives (xIndex + 1, yIndex + 1) at 60° and (xIndex + 1,
                        // yIndex) at 120°. In even rows the 60° and 120° cells sit one column
                        // lower.
                        if (xIndex < GRID_Y_SIZE - 1)
                        {
                            if (ExsitBubble[xIndex + 1][yIndex + 1] != null && ExsitBubble[xIndex + 1][yIndex + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[xIndex + 1][yIndex + 1].GetComponent<BubbleEle>().BrethAngle = 60 * Mathf.Deg2Rad;
                                ExsitBubble[xIndex + 1][yIndex + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[xIndex + 1][yIndex + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[xIndex + 1][yIndex + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                            if (ExsitBubble[xIndex + 1][yIndex] != null && ExsitBubble[xIndex + 1][yIndex].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[xIndex + 1][yIndex].GetComponent<BubbleEle>().BrethAngle = 120 * Mathf.Deg2Rad;
                                ExsitBubble[xIndex + 1][yIndex].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[xIndex + 1][yIndex].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[xIndex + 1][yIndex].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                        }

                        // Row xIndex - 2 second ring. For row 1, the smallest odd interior row,
                        // this block is skipped because row xIndex - 2 would be -1.
                        if (xIndex >= 2)
                        {
                            // (xIndex - 2, yIndex) at 270° needs either row xIndex - 1 neighbour.
                            if (ExsitBubble[xIndex - 1][yIndex] != null ||
                                ExsitBubble[xIndex - 1][yIndex + 1] != null)
                            {
                                if (ExsitBubble[xIndex - 2][yIndex] != null && ExsitBubble[xIndex - 2][yIndex].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[xIndex - 2][yIndex].GetComponent<BubbleEle>().BrethAngle = 270 * Mathf.Deg2Rad;
                                    ExsitBubble[xIndex - 2][yIndex].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[xIndex - 2][yIndex].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // (xIndex - 2, yIndex - 1) at 240° is gated by (xIndex - 1, yIndex),
                            // which carries the same angle. yIndex - 1 is valid because this
                            // branch has yIndex above 0.
                            if (ExsitBubble[xIndex - 1][yIndex] != null && ExsitBubble[xIndex - 2][yIndex - 1] != null && ExsitBubble[xIndex - 2][yIndex - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[xIndex - 2][yIndex - 1].GetComponent<BubbleEle>().BrethAngle = 240 * Mathf.Deg2Rad;
                                ExsitBubble[xIndex - 2][yIndex - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[xIndex - 2][yIndex - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            }
                            // (xIndex - 2, yIndex + 1) at 330° follows (xIndex - 1, yIndex + 1).
                            if (ExsitBubble[xIndex - 1][yIndex + 1] != null && ExsitBubble[xIndex - 2][yIndex + 1] != null && ExsitBubble[xIndex - 2][yIndex + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[xIndex - 2][yIndex + 1].GetComponent<BubbleEle>().BrethAngle = 330 * Mathf.Deg2Rad;
                                ExsitBubble[xIndex - 2][yIndex + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[xIndex - 2][yIndex + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            }
                        }
                        // Row xIndex + 2 second ring, using 90°, 120° and 60°.
                        if (xIndex < GRID_Y_SIZE - 2)
                        {
                            // (xIndex + 2, yIndex) at 90° needs (xIndex + 1, yIndex) or (xIndex +
                            // 1, yIndex + 1).
                            if (ExsitBubble[xIndex + 1][yIndex] != null || ExsitBubble[xIndex + 1][yIndex + 1] != null)
                            {
                                if (ExsitBubble[xIndex + 2][yIndex] != null && ExsitBubble[xIndex + 2][yIndex].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[xIndex + 2][yIndex].GetComponent<BubbleEle>().BrethAngle = 90 * Mathf.Deg2Rad;
                                    ExsitBubble[xIndex + 2][yIndex].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[xIndex + 2][yIndex].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // (xIndex + 2, yIndex - 1) is gated by the 120° neighbour (xIndex + 1,
                            // yIndex).
                            if (ExsitBubble[xIndex + 1][yIndex] != null && ExsitBubble[xIndex + 2][yIndex - 1] != null && ExsitBubble[xIndex + 2][yIndex - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[xIndex + 2][yIndex - 1].GetComponent<BubbleEle>().BrethAngle = 120 * Mathf.Deg2Rad;
                                ExsitBubble[xIndex + 2][yIndex - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[xIndex + 2][yIndex - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            }
                            // (xIndex + 2, yIndex + 1) is gated by the 60° neighbour (xIndex + 1,
                            // yIndex + 1).
                            if (ExsitBubble[xIndex + 1][yIndex + 1] != null && ExsitBubble[xIndex + 2][yIndex + 1] != null && ExsitBubble[xIndex + 2][yIndex + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[xIndex + 2][yIndex + 1].GetComponent<BubbleEle>().BrethAngle = 60 * Mathf.Deg2Rad;
                                ExsitBubble[xIndex + 2][yIndex + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[xIndex + 2][yIndex + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            }
                        }
                        // Second same-row step toward column yIndex - 2 at 180°. The bound test
                        // comes first in the && chain, so yIndex - 2 is never read when it would
                        // be negative.
                        if (yIndex >= 2 && ExsitBubble[xIndex][yIndex - 1] != null &&
                                    ExsitBubble[xIndex][yIndex - 2] != null && ExsitBubble[xIndex][yIndex - 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                        {
                            ExsitBubble[xIndex][yIndex - 2].GetComponent<BubbleEle>().BrethAngle = 180 * Mathf.Deg2Rad;
                            ExsitBubble[xIndex][yIndex - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                            ExsitBubble[xIndex][yIndex - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                        }
                        // Second same-row step toward column yIndex + 2, with the same GRID_X_SIZE
                        // - 3 bound as in even rows.
                        if (yIndex < GRID_X_SIZE - 3 && ExsitBubble[xIndex][yIndex + 1] != null &&
                                    ExsitBubble[xIndex][yIndex + 2] != null && ExsitBubble[xIndex][yIndex + 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                        {
                            ExsitBubble[xIndex][yIndex + 2].GetComponent<BubbleEle>().BrethAngle = 360 * Mathf.Deg2Rad;
                            ExsitBubble[xIndex][yIndex + 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                            ExsitBubble[xIndex][yIndex + 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                        }
                        // (xIndex - 1, yIndex - 1) is not a direct neighbour of an odd-row cell,
                        // so it is pushed as a second-ring cell. It gets 210° once (xIndex, yIndex
                        // - 1) or (xIndex - 1, yIndex) is present.
                        if (ExsitBubble[xIndex][yIndex - 1] != null ||
                                    ExsitBubble[xIndex - 1][yIndex] != null)
                        {
                            if (ExsitBubble[xIndex - 1][yIndex - 1] != null && ExsitBubble[xIndex - 1][yIndex - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[xIndex - 1][yIndex - 1].GetComponent<BubbleEle>().BrethAngle = 210 * Mathf.Deg2Rad;
                                ExsitBubble[xIndex - 1][yIndex - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[xIndex - 1][yIndex - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            }
                        }
                        // (xIndex + 1, yIndex - 1) at 150°, gated by (xIndex, yIndex - 1) or
                        // (xIndex + 1, yIndex).
                        if (ExsitBubble[xIndex][yIndex - 1] != null ||
                                    ExsitBubble[xIndex + 1][yIndex] != null)
                        {
                            if (ExsitBubble[xIndex + 1][yIndex - 1] != null && ExsitBubble[xIndex + 1][yIndex - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[xIndex + 1][yIndex - 1].GetComponent<BubbleEle>().BrethAngle = 150 * Mathf.Deg2Rad;
                                ExsitBubble[xIndex + 1][yIndex - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[xIndex + 1][yIndex - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            }
                        }
                        // Column yIndex + 2 in the neighbouring rows, bounded like the same-row
                        // step so that yIndex + 2 stays inside the grid.
                        if (yIndex < GRID_X_SIZE - 3)
                        {
                            // (xIndex - 1, yIndex + 2) at 345°, through (xIndex, yIndex + 1) or
                            // (xIndex - 1, yIndex + 1).
                            if (ExsitBubble[xIndex][yIndex + 1] != null ||
                                ExsitBubble[xIndex - 1][yIndex + 1] != null)
                            {
                                if (ExsitBubble[xIndex - 1][yIndex + 2] != null && ExsitBubble[xIndex - 1][yIndex + 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[xIndex - 1][yIndex + 2].GetComponent<BubbleEle>().BrethAngle = 345 * Mathf.Deg2Rad;
                                    ExsitBubble[xIndex - 1][yIndex + 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[xIndex - 1][yIndex + 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // (xIndex + 1, yIndex + 2) at 30°. Row xIndex + 1 exists because of
                            // the enclosing row range.
                            if (ExsitBubble[xIndex][yIndex + 1] != null ||
                                ExsitBubble[xIndex + 1][yIndex + 1] != null)
                            {
                                if (ExsitBubble[xIndex + 1][yIndex + 2] != null && ExsitBubble[xIndex + 1][yIndex + 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[xIndex + 1][yIndex + 2].GetComponent<BubbleEle>().BrethAngle = 30 * Mathf.Deg2Rad;
                                    ExsitBubble[xIndex + 1][yIndex + 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[xIndex + 1][yIndex + 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                        }
                    }
                    else if (yIndex == 0)
                    {
                        // Odd row, first column. The direct neighbours are (xIndex - 1, 0) at
                        // 240°, (xIndex - 1, 1) at 330°, (xIndex, 1) at 360°, and columns 0 and 1
                        // of row xIndex + 1. Columns up to 2 are read here with no GRID_X_SIZE
                        // test, so at least three columns are assumed.
                        if (ExsitBubble[xIndex - 1][yIndex] != null && ExsitBubble[xIndex - 1][yIndex].GetComponent<BubbleEle>().state != BubbleState.Breth)
                        {
                            ExsitBubble[xIndex - 1][yIndex].GetComponent<BubbleEle>().BrethAngle = 240 * Mathf.Deg2Rad;
                            ExsitBubble[xIndex - 1][yIndex].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                            ExsitBubble[xIndex - 1][yIndex].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            ExsitBubble[xIndex - 1][yIndex].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                        }
                        // (xIndex - 1, 1) at 330°.
                        if (ExsitBubble[xIndex - 1][yIndex + 1] != null && ExsitBubble[xIndex - 1][yIndex + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                        {
                            ExsitBubble[xIndex - 1][yIndex + 1].GetComponent<BubbleEle>().BrethAngle = 330 * Mathf.Deg2Rad;
                            ExsitBubble[xIndex - 1][yIndex + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                            ExsitBubble[xIndex - 1][yIndex + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            ExsitBubble[xIndex - 1][yIndex + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                        }
                        // (xIndex, 1) at 360°.
                        if (ExsitBubble[xIndex][yIndex + 1] != null && ExsitBubble[xIndex][yIndex + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                        {
                            ExsitBubble[xIndex][yIndex + 1].GetComponent<BubbleEle>().BrethAngle = 360 * Mathf.Deg2Rad;
                            ExsitBubble[xIndex][yIndex + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                            ExsitBubble[xIndex][yIndex + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            ExsitBubble[xIndex][yIndex + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                        }
                        // (xIndex + 1, 0) at 120° and (xIndex + 1, 1) at 60°, the same odd-row
                        // pattern as the interior case.
                        if (xIndex < GRID_Y_SIZE - 1)
                        {
                            if (ExsitBubble[xIndex + 1][yIndex] != null && ExsitBubble[xIndex + 1][yIndex].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[xIndex + 1][yIndex].GetComponent<BubbleEle>().BrethAngle = 120 * Mathf.Deg2Rad;
                                ExsitBubble[xIndex + 1][yIndex].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[xIndex + 1][yIndex].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[xIndex + 1][yIndex].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                            if (ExsitBubble[xIndex + 1][yIndex + 1] != null && ExsitBubble[xIndex + 1][yIndex + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[xIndex + 1][yIndex + 1].GetComponent<BubbleEle>().BrethAngle = 60 * Mathf.Deg2Rad;
                                ExsitBubble[xIndex + 1][yIndex + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[xIndex + 1][yIndex + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[xIndex + 1][yIndex + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                        }

                        // Row xIndex - 2 block. With yIndex at 0 there is no column -1, so only
                        // columns 0 and 1 are visited.
                        if (xIndex >= 2)
                        {
                            // (xIndex - 2, 0) at 270°, gated by either row xIndex - 1 neighbour.
                            if (ExsitBubble[xIndex - 1][yIndex + 1] != null ||
                                ExsitBubble[xIndex - 1][yIndex] != null)
                            {
                                if (ExsitBubble[xIndex - 2][yIndex] != null && ExsitBubble[xIndex - 2][yIndex].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[xIndex - 2][yIndex].GetComponent<BubbleEle>().BrethAngle = 270 * Mathf.Deg2Rad;
                                    ExsitBubble[xIndex - 2][yIndex].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[xIndex - 2][yIndex].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // (xIndex - 2, 1) at 330° follows (xIndex - 1, 1).
                            if (ExsitBubble[xIndex - 1][yIndex + 1] != null && ExsitBubble[xIndex - 2][yIndex + 1] != null && ExsitBubble[xIndex - 2][yIndex + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[xIndex - 2][yIndex + 1].GetComponent<BubbleEle>().BrethAngle = 330 * Mathf.Deg2Rad;
                                ExsitBubble[xIndex - 2][yIndex + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[xIndex - 2][yIndex + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            }
                        }
                        // Row xIndex + 2 block, behind the usual row-count test.
                        if (xIndex < GRID_Y_SIZE - 2)
                        {
                            // (xIndex + 2, 0) at 90°, gated by (xIndex + 1, 1) or (xIndex + 1, 0).
                            if (ExsitBubble[xIndex + 1][yIndex + 1] != null ||
                                ExsitBubble[xIndex + 1][yIndex] != null)
                            {
                                if (ExsitBubble[xIndex + 2][yIndex] != null && ExsitBubble[xIndex + 2][yIndex].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[xIndex + 2][yIndex].GetComponent<BubbleEle>().BrethAngle = 90 * Mathf.Deg2Rad;
                                    ExsitBubble[xIndex + 2][yIndex].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[xIndex + 2][yIndex].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            if (ExsitBubble[xIndex - 1][yIndex + 1] != null && ExsitBubble[xIndex + 2][yIndex + 1] != null && ExsitBubble[xIndex + 2][yIndex + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[xIndex + 2][yIndex + 1].GetComponent<BubbleEle>().BrethAngle = 60 * Mathf.Deg2Rad;
                                ExsitBubble[xIndex + 2][yIndex + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[xIndex + 2][yIndex + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            }
                        }
                        // (xIndex - 1, 2) at 345° once (xIndex, 1) or (xIndex - 1, 1) is present.
                        if (ExsitBubble[xIndex][yIndex + 1] != null ||
                                    ExsitBubble[xIndex - 1][yIndex + 1] != null)
                        {
                            if (ExsitBubble[xIndex - 1][yIndex + 2] != null && ExsitBubble[xIndex - 1][yIndex + 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[xIndex - 1][yIndex + 2].GetComponent<BubbleEle>().BrethAngle = 345 * Mathf.Deg2Rad;
                                ExsitBubble[xIndex - 1][yIndex + 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[xIndex - 1][yIndex + 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            }
                        }
                        // (xIndex + 1, 2) at 30° once (xIndex, 1) or (xIndex + 1, 1) is present.
                        if (ExsitBubble[xIndex][yIndex + 1] != null ||
                                ExsitBubble[xIndex + 1][yIndex + 1] != null)
                        {
                            if (ExsitBubble[xIndex + 1][yIndex + 2] != null && ExsitBubble[xIndex + 1][yIndex + 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[xIndex + 1][yIndex + 2].GetComponent<BubbleEle>().BrethAngle = 30 * Mathf.Deg2Rad;
                                ExsitBubble[xIndex + 1][yIndex + 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[xIndex + 1][yIndex + 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            }
                        }
                        // (xIndex, 2) at 360° past an occupied (xIndex, 1).
                        if (ExsitBubble[xIndex][yIndex + 1] != null &&
                                    ExsitBubble[xIndex][yIndex + 2] != null && ExsitBubble[xIndex][yIndex + 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                        {
                            ExsitBubble[xIndex][yIndex + 2].GetComponent<BubbleEle>().BrethAngle = 360 * Mathf.Deg2Rad;
                            ExsitBubble[xIndex][yIndex + 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                            ExsitBubble[xIndex][yIndex + 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                        }
                    }
                    else
                    {
                        // Odd row in one of the last two columns, meaning yIndex is GRID_X_SIZE -
                        // 2 or GRID_X_SIZE - 1 for valid input. yIndex is above 0 here because
                        // column 0 was taken by the previous branch. (xIndex - 1, yIndex) is
                        // pushed at 210°.
                        if (ExsitBubble[xIndex - 1][yIndex] != null && ExsitBubble[xIndex - 1][yIndex].GetComponent<BubbleEle>().state != BubbleState.Breth)
                        {
                            ExsitBubble[xIndex - 1][yIndex].GetComponent<BubbleEle>().BrethAngle = 210 * Mathf.Deg2Rad;
                            ExsitBubble[xIndex - 1][yIndex].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                            ExsitBubble[xIndex - 1][yIndex].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            ExsitBubble[xIndex - 1][yIndex].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                        }
                        // yIndex <= GRID_X_SIZE - 2 decides whether column yIndex + 1 exists. With
                        // 10 columns, yIndex 8 still touches column 9 while yIndex 9 skips it. The
                        // test is first in the && chain, so the row is not read past its end.
                        if (yIndex <= GRID_X_SIZE - 2 && ExsitBubble[xIndex - 1][yIndex + 1] != null && ExsitBubble[xIndex - 1][yIndex + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                        {
                            ExsitBubble[xIndex - 1][yIndex + 1].GetComponent<BubbleEle>().BrethAngle = 330 * Mathf.Deg2Rad;
                            ExsitBubble[xIndex - 1][yIndex + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                            ExsitBubble[xIndex - 1][yIndex + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            ExsitBubble[xIndex - 1][yIndex + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                        }
                        // (xIndex, yIndex - 1) at 180°.
                        if (ExsitBubble[xIndex][yIndex - 1] != null && ExsitBubble[xIndex][yIndex - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                        {
                            ExsitBubble[xIndex][yIndex - 1].GetComponent<BubbleEle>().BrethAngle = 180 * Mathf.Deg2Rad;
                            ExsitBubble[xIndex][yIndex - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                            ExsitBubble[xIndex][yIndex - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            ExsitBubble[xIndex][yIndex - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                        }
                        // Row xIndex + 1 neighbours, with the same column guard on yIndex + 1.
                        if (xIndex < GRID_Y_SIZE - 1)
                        {
                            // (xIndex + 1, yIndex) at 120°.
                            if (ExsitBubble[xIndex + 1][yIndex] != null && ExsitBubble[xIndex + 1][yIndex].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[xIndex + 1][yIndex].GetComponent<BubbleEle>().BrethAngle = 120 * Mathf.Deg2Rad;
                                ExsitBubble[xIndex + 1][yIndex].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[xIndex + 1][yIndex].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[xIndex + 1][yIndex].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                            // (xIndex + 1, yIndex + 1) at 60°, only while yIndex + 1 is a valid
                            // column.
                            if (yIndex <= GRID_X_SIZE - 2 && ExsitBubble[xIndex + 1][yIndex + 1] != null && ExsitBubble[xIndex + 1][yIndex + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[xIndex + 1][yIndex + 1].GetComponent<BubbleEle>().BrethAngle = 60 * Mathf.Deg2Rad;
                                ExsitBubble[xIndex + 1][yIndex + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[xIndex + 1][yIndex + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[xIndex + 1][yIndex + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                        }
                        // Row xIndex - 2 block.
                        if (xIndex >= 2)
                        {
                            // (xIndex - 2, yIndex) needs (xIndex - 1, yIndex) or, when it exists,
                            // (xIndex - 1, yIndex + 1). The parenthesised guard keeps the
                            // last-column case from reading past the row.
                            if (ExsitBubble[xIndex - 1][yIndex] != null ||
                                (yIndex <= GRID_X_SIZE - 2 && ExsitBubble[xIndex - 1][yIndex + 1] != null))
                            {
                                if (ExsitBubble[xIndex - 2][yIndex] != null && ExsitBubble[xIndex - 2][yIndex].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[xIndex - 2][yIndex].GetComponent<BubbleEle>().BrethAngle = 270 * Mathf.Deg2Rad;
                                    ExsitBubble[xIndex - 2][yIndex].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[xIndex - 2][yIndex].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // (xIndex - 2, yIndex - 1) at 240°, gated by (xIndex - 1, yIndex).
                            if (ExsitBubble[xIndex - 1][yIndex] != null && ExsitBubble[xIndex - 2][yIndex - 1] != null && ExsitBubble[xIndex - 2][yIndex - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[xIndex - 2][yIndex - 1].GetComponent<BubbleEle>().BrethAngle = 240 * Mathf.Deg2Rad;
                                ExsitBubble[xIndex - 2][yIndex - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[xIndex - 2][yIndex - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            }
                        }
                        // Row xIndex + 2 block. Its gate pair here is (xIndex + 1, yIndex) and
                        // (xIndex + 1, yIndex - 1), and no cell at yIndex + 1 is visited.
                        if (xIndex < GRID_Y_SIZE - 2)
                        {
                            if (ExsitBubble[xIndex + 1][yIndex] != null || ExsitBubble[xIndex + 1][yIndex - 1] != null)
                            {
                                if (ExsitBubble[xIndex + 2][yIndex] != null && ExsitBubble[xIndex + 2][yIndex].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[xIndex + 2][yIndex].GetComponent<BubbleEle>().BrethAngle = 90 * Mathf.Deg2Rad;
                                    ExsitBubble[xIndex + 2][yIndex].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[xIndex + 2][yIndex].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // (xIndex + 2, yIndex - 1) at 120°, gated by (xIndex + 1, yIndex).
                            if (ExsitBubble[xIndex + 1][yIndex] != null && ExsitBubble[xIndex + 2][yIndex - 1] != null && ExsitBubble[xIndex + 2][yIndex - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[xIndex + 2][yIndex - 1].GetComponent<BubbleEle>().BrethAngle = 120 * Mathf.Deg2Rad;
                                ExsitBubble[xIndex + 2][yIndex - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[xIndex + 2][yIndex - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            }
                        }
                        // (xIndex - 1, yIndex - 1) at 210°, through either (xIndex - 1, yIndex) or
                        // (xIndex, yIndex - 1).
                        if (ExsitBubble[xIndex - 1][yIndex] != null ||
                                ExsitBubble[xIndex][yIndex - 1] != null)
                        {
                            if (ExsitBubble[xIndex - 1][yIndex - 1] != null && ExsitBubble[xIndex - 1][yIndex - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[xIndex - 1][yIndex - 1].GetComponent<BubbleEle>().BrethAngle = 210 * Mathf.Deg2Rad;
                                ExsitBubble[xIndex - 1][yIndex - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[xIndex - 1][yIndex - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            }
                        }
                        // (xIndex + 1, yIndex - 1) at 150°. Row xIndex + 1 is in range because of
                        // the enclosing row test.
                        if (ExsitBubble[xIndex + 1][yIndex] != null ||
                                ExsitBubble[xIndex][yIndex - 1] != null)
                        {
                            if (ExsitBubble[xIndex + 1][yIndex - 1] != null && ExsitBubble[xIndex + 1][yIndex - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[xIndex + 1][yIndex - 1].GetComponent<BubbleEle>().BrethAngle = 150 * Mathf.Deg2Rad;
                                ExsitBubble[xIndex + 1][yIndex - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[xIndex + 1][yIndex - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            }
                        }
                        // (xIndex, yIndex - 2) at 180° is read with no yIndex >= 2 test. Since
                        // yIndex is at least GRID_X_SIZE - 2 here, this path assumes a grid at
                        // least four columns wide.
                        if (ExsitBubble[xIndex][yIndex - 1] != null &&
                                    ExsitBubble[xIndex][yIndex - 2] != null && ExsitBubble[xIndex][yIndex - 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                        {
                            ExsitBubble[xIndex][yIndex - 2].GetComponent<BubbleEle>().BrethAngle = 180 * Mathf.Deg2Rad;
                            ExsitBubble[xIndex][yIndex - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                            ExsitBubble[xIndex][yIndex - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                        }
                    }
                }
                else if (xIndex == 0)
                {
                    // First row (xIndex 0, even by parity), handled on its own because there is no
                    // row -1. The yIndex > 0 block covers lower columns and the yIndex <
                    // GRID_X_SIZE - 1 block covers higher ones. The column-yIndex cells of rows 1
                    // and 2 come last. Rows 1 and 2 are read with no row-count test, so at least
                    // three rows are assumed.
                    if (yIndex > 0)
                    {
                        // (0, yIndex - 1) at 180°.
                        if (ExsitBubble[xIndex][yIndex - 1] != null && ExsitBubble[xIndex][yIndex - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                        {
                            ExsitBubble[xIndex][yIndex - 1].GetComponent<BubbleEle>().BrethAngle = 180 * Mathf.Deg2Rad;
                            ExsitBubble[xIndex][yIndex - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                            ExsitBubble[xIndex][yIndex - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            ExsitBubble[xIndex][yIndex - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                        }
                        // (1, yIndex - 1) at 120°, the even-row lower-column neighbour.
                        if (ExsitBubble[xIndex + 1][yIndex - 1] != null && ExsitBubble[xIndex + 1][yIndex - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                        {
                            ExsitBubble[xIndex + 1][yIndex - 1].GetComponent<BubbleEle>().BrethAngle = 120 * Mathf.Deg2Rad;
                            ExsitBubble[xIndex + 1][yIndex - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                            ExsitBubble[xIndex + 1][yIndex - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            ExsitBubble[xIndex + 1][yIndex - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                        }
                        // Unlike the other second-ring cells, (2, yIndex - 1) at 120° is pushed
                        // whenever it exists, with no occupied cell required in between. Like
                        // them, it gets no firstSpeed.
                        if (ExsitBubble[xIndex + 2][yIndex - 1] != null && ExsitBubble[xIndex + 2][yIndex - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                        {
                            ExsitBubble[xIndex + 2][yIndex - 1].GetComponent<BubbleEle>().BrethAngle = 120 * Mathf.Deg2Rad;
                            ExsitBubble[xIndex + 2][yIndex - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                            ExsitBubble[xIndex + 2][yIndex - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                        }
                        // yIndex > 1 guarantees that column yIndex - 2 exists: yIndex 1 stops
                        // here, while yIndex 2 reaches column 0.
                        if (yIndex > 1)
                        {
                            // (0, yIndex - 2) at 180° past an occupied (0, yIndex - 1).
                            if (ExsitBubble[xIndex][yIndex - 1] != null && ExsitBubble[xIndex][yIndex - 2] != null && ExsitBubble[xIndex][yIndex - 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[xIndex][yIndex - 2].GetComponent<BubbleEle>().BrethAngle = 180 * Mathf.Deg2Rad;
                                ExsitBubble[xIndex][yIndex - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[xIndex][yIndex - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            }
                            // (1, yIndex - 2) at 150°, through either (0, yIndex - 1) or (1,
                            // yIndex - 1).
                            if (ExsitBubble[xIndex][yIndex - 1] != null ||
                                ExsitBubble[xIndex + 1][yIndex - 1] != null)
                            {
                                if (ExsitBubble[xIndex + 1][yIndex - 2] != null && ExsitBubble[xIndex + 1][yIndex - 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[xIndex + 1][yIndex - 2].GetComponent<BubbleEle>().BrethAngle = 150 * Mathf.Deg2Rad;
                                    ExsitBubble[xIndex + 1][yIndex - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[xIndex + 1][yIndex - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                        }
                    }
                    // Cells at higher columns exist only while yIndex is below the last column.
                    if (yIndex < GRID_X_SIZE - 1)
                    {
                        // (0, yIndex + 1) at 360° is a direct neighbour, so it also gets
                        // firstSpeed.
                        if (ExsitBubble[xIndex][yIndex + 1] != null && ExsitBubble[xIndex][yIndex + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                        {
                            ExsitBubble[xIndex][yIndex + 1].GetComponent<BubbleEle>().BrethAngle = 360 * Mathf.Deg2Rad;
                            ExsitBubble[xIndex][yIndex + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                            ExsitBubble[xIndex][yIndex + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            ExsitBubble[xIndex][yIndex + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                        }
                        // (1, yIndex + 1) at 150°, through (0, yIndex + 1) or (1, yIndex).
                        if (ExsitBubble[xIndex][yIndex + 1] != null ||
                            ExsitBubble[xIndex + 1][yIndex] != null)
                        {
                            if (ExsitBubble[xIndex + 1][yIndex + 1] != null && ExsitBubble[xIndex + 1][yIndex + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[xIndex + 1][yIndex + 1].GetComponent<BubbleEle>().BrethAngle = 150 * Mathf.Deg2Rad;
                                ExsitBubble[xIndex + 1][yIndex + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[xIndex + 1][yIndex + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            }
                        }
                        // (2, yIndex + 1) at 60°, gated by (1, yIndex).
                        if (ExsitBubble[xIndex + 1][yIndex] != null && ExsitBubble[xIndex + 2][yIndex + 1] != null && ExsitBubble[xIndex + 2][yIndex + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                        {
                            ExsitBubble[xIndex + 2][yIndex + 1].GetComponent<BubbleEle>().BrethAngle = 60 * Mathf.Deg2Rad;
                            ExsitBubble[xIndex + 2][yIndex + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                            ExsitBubble[xIndex + 2][yIndex + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                        }
                        // (0, yIndex + 2) at 360°. The bound here is GRID_X_SIZE - 2, so with 10
                        // columns yIndex 7 reaches column 9.
                        if (yIndex < GRID_X_SIZE - 2 && ExsitBubble[xIndex][yIndex + 1] != null &&
                                    ExsitBubble[xIndex][yIndex + 2] != null && ExsitBubble[xIndex][yIndex + 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                        {
                            ExsitBubble[xIndex][yIndex + 2].GetComponent<BubbleEle>().BrethAngle = 360 * Mathf.Deg2Rad;
                            ExsitBubble[xIndex][yIndex + 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                            ExsitBubble[xIndex][yIndex + 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                        }
                    }

                    // (1, yIndex) at 60° is the last direct neighbour, pushed for every column
                    // including 0 and the last.
                    if (ExsitBubble[xIndex + 1][yIndex] != null && ExsitBubble[xIndex + 1][yIndex].GetComponent<BubbleEle>().state != BubbleState.Breth)
                    {
                        ExsitBubble[xIndex + 1][yIndex].GetComponent<BubbleEle>().BrethAngle = 60 * Mathf.Deg2Rad;
                        ExsitBubble[xIndex + 1][yIndex].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                        ExsitBubble[xIndex + 1][yIndex].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                        ExsitBubble[xIndex + 1][yIndex].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                    }
                    // (2, yIndex) at 90° needs (1, yIndex) or, when yIndex > 0, (1, yIndex - 1).
                    // The yIndex test is split so column -1 is never read. At yIndex 0, only an
                    // occupied (1, 0) opens the way.
                    if (((yIndex > 0 && (ExsitBubble[xIndex + 1][yIndex] != null || ExsitBubble[xIndex + 1][yIndex - 1] != null)) || (yIndex <= 0 && ExsitBubble[xIndex + 1][yIndex] != null)) &&
                        ExsitBubble[xIndex + 2][yIndex] != null && ExsitBubble[xIndex + 2][yIndex].GetComponent<BubbleEle>().state != BubbleState.Breth)
                    {
                        ExsitBubble[xIndex + 2][yIndex].GetComponent<BubbleEle>().BrethAngle = 90 * Mathf.Deg2Rad;
                        ExsitBubble[xIndex + 2][yIndex].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                        ExsitBubble[xIndex + 2][yIndex].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                    }
                }
            }
        }
    }
}
