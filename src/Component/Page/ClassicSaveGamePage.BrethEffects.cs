/*
 * Starts a ripple of the Breth state through the bubbles around the cell where newBubble has
 * landed. The cell comes from newBubble's BubbleEle, with newGridX as the first index i (bounded
 * by GRID_Y_SIZE and called the row here) and gridY as the second index j (bounded by
 * GRID_X_SIZE). Occupants are read from the shared jagged array ExsitBubble. Cells one step away
 * are switched directly, and most cells two steps away are switched only when a bubble sits on a
 * cell between them and the landing cell. Rows are offset, so the column offsets of the diagonal
 * neighbours depend on whether i is even or odd, and separate branches handle row 0, column 0 and
 * the last columns. Each switched neighbour gets a fixed BrethAngle for its offset, the caller's
 * delayBreathTime and a ChangeState(BubbleState.Breth) call, while a bubble already in Breth is
 * left as it is.
 */
using UnityEngine;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component;
using Assets.Scripts.Data;
using DG.Tweening;

namespace Assets.Scripts.Component.Page
{
    public partial class ClassicSaveGamePage : BaseGamePage
    {
        /**
         * 周围都执行一次波动
         */
        private void BrethEffects(int index, float delayBreathTime)
        {
            // A finished game gets no ripple. The return comes before newBubble or ExsitBubble is
            // read, so neither has to hold anything meaningful once the state is GameOver.
            if (PlayingData.Instance.gameState == GameState.GameOver )
            {
                // Returning here leaves every bubble's state untouched, including any bubble still
                // in Breth from an earlier call.
                return;
            }
            // With no newBubble there is no landing cell, and the method ends without touching any
            // bubble.
            if (newBubble != null)
            {
                // i is compared against GRID_Y_SIZE everywhere below, and its parity picks the
                // neighbour layout. Neither i nor j is range-checked here, so both must already
                // lie inside ExsitBubble, or the lookup of the landing cell fails with an
                // out-of-range exception.
                int i = newBubble.GetComponent<BubbleEle>().newGridX;
                // i and j are copied into locals once, so every offset below is measured from the
                // same centre and newBubble is not read again.
                int j = newBubble.GetComponent<BubbleEle>().gridY;
                // The landing cell may be empty, for example if the bubble has not been stored in
                // the grid yet. In that case only its neighbours are switched.
                if (ExsitBubble[i][j] != null)
                {
                    // The landing cell is written without checking its current state, unlike every
                    // neighbour below. A bubble already in Breth therefore has its angle and speed
                    // rewritten and ChangeState called again on every call that reaches here.
                    ExsitBubble[i][j].GetComponent<BubbleEle>().BrethAngle = 3 * Mathf.PI / 2;
                    // The landing cell gets no delayBreathTime from this method and keeps whatever
                    // delay its component already holds, while every neighbour below gets the
                    // caller's value.
                    ExsitBubble[i][j].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                    // Here BrethAngle and firstSpeed are written before ChangeState, whereas the
                    // neighbour blocks call ChangeState first and write delayBreathTime and
                    // firstSpeed afterwards. If ChangeState reads these fields when it runs, this
                    // order decides which values it sees, so keep it in mind when reordering.
                    ExsitBubble[i][j].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                }
                // Only rows strictly between the first and the last get the full two-ring pattern.
                // The last row, i = GRID_Y_SIZE - 1, matches neither this test nor the i == 0 test
                // further down, so a bubble landing there switches only its own cell. Example with
                // GRID_Y_SIZE = 12: rows 1 to 10 come here, row 0 goes to the top-row branch and
                // row 11 gets nothing more.
                if (i > 0 && i < GRID_Y_SIZE - 1)
                {
                    // Row parity fixes where the diagonal neighbours sit. On an even row the cells
                    // above and below are at columns j - 1 and j, and on an odd row they are at j
                    // and j + 1. Example: from (4, 3) the upper neighbours are (3, 2) and (3, 3),
                    // and from (5, 3) they are (4, 3) and (4, 4).
                    if (i % 2 == 0)
                    {
                        // Interior columns of an even row run from 1 to GRID_X_SIZE - 2, where
                        // both j - 1 and j + 1 exist. Column 0 and the last column go to the two
                        // branches further down, which leave out the offsets that would fall off
                        // the grid.
                        if (j > 0 && j < GRID_X_SIZE - 1)
                        {
                            // This is the first ring of six direct neighbours in the even-row
                            // layout. Each neighbour is switched only when its cell is occupied
                            // and it is not already in Breth. The state test keeps a bubble that
                            // is still rippling from an earlier call from having its angle and
                            // delay overwritten.
                            if (ExsitBubble[i - 1][j - 1] != null && ExsitBubble[i - 1][j - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                // The upper neighbour on the j - 1 side gets 4π/3. The odd
                                // interior branch gives the same value to its upper neighbour at
                                // (i - 1, j), which sits in the same place relative to the landing
                                // cell.
                                ExsitBubble[i - 1][j - 1].GetComponent<BubbleEle>().BrethAngle = 4 * Mathf.PI / 3;
                                ExsitBubble[i - 1][j - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                // delayBreathTime is written after ChangeState has been called.
                                // Every neighbour in this method, first ring or second, receives
                                // the caller's value unchanged, with no extra offset for distance.
                                ExsitBubble[i - 1][j - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                // 0.6 is written only on the landing cell and on first-ring
                                // neighbours. Second-ring cells never get firstSpeed from this
                                // method and keep whatever value they already had.
                                ExsitBubble[i - 1][j - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                            // The upper neighbour at column j on an even row gets 11π/6. The
                            // odd-row branches give that value to (i - 1, j + 1), the cell in the
                            // matching position.
                            if (ExsitBubble[i - 1][j] != null && ExsitBubble[i - 1][j].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                // Each block rewrites the same four members in the same order. A
                                // new per-neighbour field would have to be added to every block in
                                // every branch to take effect everywhere.
                                ExsitBubble[i - 1][j].GetComponent<BubbleEle>().BrethAngle = 11 * Mathf.PI / 6;
                                ExsitBubble[i - 1][j].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[i - 1][j].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[i - 1][j].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                            // Same-row neighbours get π for j - 1 and 2π for j + 1 in every branch
                            // that sets them, and the cells two columns away along the row reuse
                            // those values.
                            if (ExsitBubble[i][j - 1] != null && ExsitBubble[i][j - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[i][j - 1].GetComponent<BubbleEle>().BrethAngle = Mathf.PI;
                                ExsitBubble[i][j - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[i][j - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[i][j - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                            // j + 1 is at most GRID_X_SIZE - 1 here, because the branch test stops
                            // j at GRID_X_SIZE - 2, so this lookup needs no column guard of its
                            // own.
                            if (ExsitBubble[i][j + 1] != null && ExsitBubble[i][j + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[i][j + 1].GetComponent<BubbleEle>().BrethAngle = 2 * Mathf.PI;
                                ExsitBubble[i][j + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[i][j + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[i][j + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                            // The lower neighbours are (i + 1, j - 1) with 2π/3 and (i + 1, j)
                            // with π/3. Row i + 1 exists for every i that passes the outer row
                            // test.
                            if (i < (GRID_Y_SIZE - 1))
                            {
                                // As with the upper pair, the lower neighbour on the j - 1 side is
                                // the one the odd-row layout places at column j, and both layouts
                                // give it 2π/3.
                                if (ExsitBubble[i + 1][j - 1] != null && ExsitBubble[i + 1][j - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[i + 1][j - 1].GetComponent<BubbleEle>().BrethAngle = 2 * Mathf.PI / 3;
                                    ExsitBubble[i + 1][j - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i + 1][j - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    ExsitBubble[i + 1][j - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                }
                                // (i + 1, j) gets π/3, the value the odd-row branches give to (i +
                                // 1, j + 1).
                                if (ExsitBubble[i + 1][j] != null && ExsitBubble[i + 1][j].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[i + 1][j].GetComponent<BubbleEle>().BrethAngle = Mathf.PI / 3;
                                    ExsitBubble[i + 1][j].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i + 1][j].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    ExsitBubble[i + 1][j].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                }
                            }
                            // The upward second ring starts here and needs i >= 2, so that row i -
                            // 2 exists. A cell two rows up is switched only when at least one
                            // first-ring cell between it and the landing cell is occupied.
                            // Example: for i = 1 this whole block is skipped, and only the first
                            // ring above is touched.
                            if (i >= 2)
                            {
                                // (i - 2, j) sits above both upper neighbours, so either of them
                                // being occupied is enough. Example from (4, 3): (2, 3) is
                                // switched if (3, 2) or (3, 3) holds a bubble, even when the other
                                // one is empty.
                                if (ExsitBubble[i - 1][j] != null || ExsitBubble[i - 1][j - 1] != null)
                                {
                                    // The occupancy of the gating cells is what matters, not their
                                    // state. A gating neighbour that was skipped above because it
                                    // was already in Breth still opens the way to this cell.
                                    if (ExsitBubble[i - 2][j] != null && ExsitBubble[i - 2][j].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        // (i - 2, j) gets 3π/2, the same value as the landing
                                        // cell, while its downward counterpart (i + 2, j) gets
                                        // π/2.
                                        ExsitBubble[i - 2][j].GetComponent<BubbleEle>().BrethAngle = 3 * Mathf.PI / 2;
                                        ExsitBubble[i - 2][j].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[i - 2][j].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }
                                // (i - 2, j - 1) is reached only through (i - 1, j - 1), and (i -
                                // 2, j + 1) only through (i - 1, j). Each outer diagonal cell
                                // depends on the single upper neighbour on its own side, not on
                                // either one.
                                if (ExsitBubble[i - 1][j - 1] != null && ExsitBubble[i - 2][j - 1] != null && ExsitBubble[i - 2][j - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    // 4π/3 is also the value of the gating cell (i - 1, j - 1), so
                                    // the outer cell shares the angle of the neighbour it is
                                    // reached through.
                                    ExsitBubble[i - 2][j - 1].GetComponent<BubbleEle>().BrethAngle = 4 * Mathf.PI / 3;
                                    ExsitBubble[i - 2][j - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i - 2][j - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                                // j + 1 needs no column guard, for the same reason as the
                                // first-ring lookup at j + 1: this branch stops j at GRID_X_SIZE -
                                // 2.
                                if (ExsitBubble[i - 1][j] != null && ExsitBubble[i - 2][j + 1] != null && ExsitBubble[i - 2][j + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    // 11π/6 matches the gating cell (i - 1, j), just as (i - 2, j
                                    // - 1) shares 4π/3 with (i - 1, j - 1).
                                    ExsitBubble[i - 2][j + 1].GetComponent<BubbleEle>().BrethAngle = 11 * Mathf.PI / 6;
                                    ExsitBubble[i - 2][j + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i - 2][j + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // The downward second ring mirrors the upward block, and i <
                            // GRID_Y_SIZE - 2 keeps row i + 2 inside the grid. Example with
                            // GRID_Y_SIZE = 12 and i = 10: this block is skipped, while the
                            // first-ring cells in row 11 were still switched above.
                            if (i < (GRID_Y_SIZE - 2))
                            {
                                // (i + 2, j) needs either lower neighbour, (i + 2, j - 1) needs (i
                                // + 1, j - 1), and (i + 2, j + 1) needs (i + 1, j), matching the
                                // upward gates one for one.
                                if (ExsitBubble[i + 1][j] != null || ExsitBubble[i + 1][j - 1] != null)
                                {
                                    if (ExsitBubble[i + 2][j] != null && ExsitBubble[i + 2][j].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        // The cell two rows down at the same column gets π/2,
                                        // paired with 3π/2 for the one two rows up.
                                        ExsitBubble[i + 2][j].GetComponent<BubbleEle>().BrethAngle = Mathf.PI / 2;
                                        ExsitBubble[i + 2][j].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[i + 2][j].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }
                                // (i + 2, j - 1) shares 2π/3 with its gating cell (i + 1, j - 1).
                                if (ExsitBubble[i + 1][j - 1] != null && ExsitBubble[i + 2][j - 1] != null && ExsitBubble[i + 2][j - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[i + 2][j - 1].GetComponent<BubbleEle>().BrethAngle = 2 * Mathf.PI / 3;
                                    ExsitBubble[i + 2][j - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i + 2][j - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                                // (i + 2, j + 1) is reached through (i + 1, j) and shares its π/3.
                                if (ExsitBubble[i + 1][j] != null && ExsitBubble[i + 2][j + 1] != null && ExsitBubble[i + 2][j + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[i + 2][j + 1].GetComponent<BubbleEle>().BrethAngle = Mathf.PI / 3;
                                    ExsitBubble[i + 2][j + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i + 2][j + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // This is the same-row second ring on the left. j >= 2 is tested
                            // first, so short-circuiting stops the lookup before j - 2 could go
                            // below 0, and the cell is reached only through an occupied (i, j -
                            // 1). Example from (4, 1): the test fails at j >= 2 and no cell is
                            // read.
                            if (j >= 2 && ExsitBubble[i][j - 1] != null && ExsitBubble[i][j - 2] != null && ExsitBubble[i][j - 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[i][j - 2].GetComponent<BubbleEle>().BrethAngle = Mathf.PI;
                                ExsitBubble[i][j - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[i][j - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            }
                            // j < GRID_X_SIZE - 3 is tested before either lookup, so j + 2 is at
                            // most GRID_X_SIZE - 2 when it is read. Example with GRID_X_SIZE = 8:
                            // the test passes for j up to 4, and the farthest column read is 6.
                            if (j < (GRID_X_SIZE - 3) && ExsitBubble[i][j + 1] != null && ExsitBubble[i][j + 2] != null && ExsitBubble[i][j + 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[i][j + 2].GetComponent<BubbleEle>().BrethAngle = 2 * Mathf.PI;
                                ExsitBubble[i][j + 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[i][j + 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            }
                            // These are cells two columns left on the rows above and below, again
                            // requiring j >= 2. Each is reached through either the same-row cell
                            // (i, j - 1) or the diagonal neighbour on its own row.
                            if (j >= 2)
                            {
                                // (i - 1, j - 2) is gated by (i, j - 1) or (i - 1, j - 1). Example
                                // from (4, 3): (3, 1) is switched if (4, 2) or (3, 2) holds a
                                // bubble.
                                if (ExsitBubble[i][j - 1] != null || ExsitBubble[i - 1][j - 1] != null)
                                {
                                    // It gets 5π/6. Only the occupancy of the gate is checked, so
                                    // the cell is switched even when both gating cells are
                                    // themselves already breathing.
                                    if (ExsitBubble[i - 1][j - 2] != null && ExsitBubble[i - 1][j - 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[i - 1][j - 2].GetComponent<BubbleEle>().BrethAngle = 5 * Mathf.PI / 6;
                                        ExsitBubble[i - 1][j - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[i - 1][j - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }
                                // Row i + 1 is read here without its own row test. The outer
                                // branch keeps i below GRID_Y_SIZE - 1, so that row exists.
                                if (ExsitBubble[i][j - 1] != null || ExsitBubble[i + 1][j - 1] != null)
                                {
                                    // (i + 1, j - 2) is gated by (i, j - 1) or (i + 1, j - 1), the
                                    // lower mirror of the block just above.
                                    if (ExsitBubble[i + 1][j - 2] != null && ExsitBubble[i + 1][j - 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[i + 1][j - 2].GetComponent<BubbleEle>().BrethAngle = 11 * Mathf.PI / 6;
                                        ExsitBubble[i + 1][j - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[i + 1][j - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }
                            }
                            // These are the cells one row up or down at column j + 1, which on an
                            // even row lie just past the direct diagonal neighbours. No column
                            // test is needed, because j + 1 is at most GRID_X_SIZE - 1 in this
                            // branch.
                            if (ExsitBubble[i][j + 1] != null || ExsitBubble[i - 1][j] != null)
                            {
                                // (i - 1, j + 1) gets 23π/12 and is reached through the same-row
                                // right neighbour or the upper neighbour at column j.
                                if (ExsitBubble[i - 1][j + 1] != null && ExsitBubble[i - 1][j + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[i - 1][j + 1].GetComponent<BubbleEle>().BrethAngle = 23 * Mathf.PI / 12;
                                    ExsitBubble[i - 1][j + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i - 1][j + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // The lower counterpart is reached through the same-row right
                            // neighbour or the lower neighbour at column j, mirroring the upward
                            // test just above.
                            if (ExsitBubble[i][j + 1] != null || ExsitBubble[i + 1][j] != null)
                            {
                                // (i + 1, j + 1) gets π/6, the last of the twelve second-ring
                                // cells in the interior even-row case.
                                if (ExsitBubble[i + 1][j + 1] != null && ExsitBubble[i + 1][j + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[i + 1][j + 1].GetComponent<BubbleEle>().BrethAngle = Mathf.PI / 6;
                                    ExsitBubble[i + 1][j + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i + 1][j + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                        }
                        else if (j == 0)
                        {
                            // Column 0 of an even row. The neighbours at j - 1 would fall off the
                            // grid, so three direct neighbours remain: (i - 1, 0), (i, 1) and (i +
                            // 1, 0). They get the same values the interior branch gives to those
                            // positions.
                            if (ExsitBubble[i - 1][j] != null && ExsitBubble[i - 1][j].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[i - 1][j].GetComponent<BubbleEle>().BrethAngle = 11 * Mathf.PI / 6;
                                ExsitBubble[i - 1][j].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[i - 1][j].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[i - 1][j].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                            // (i, 1) always exists here for grids of two or more columns, and it
                            // gets 2π like every same-row right neighbour.
                            if (ExsitBubble[i][j + 1] != null && ExsitBubble[i][j + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[i][j + 1].GetComponent<BubbleEle>().BrethAngle = 2 * Mathf.PI;
                                ExsitBubble[i][j + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[i][j + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[i][j + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                            // No row test is needed for i + 1, because rows that reach this branch
                            // stop at GRID_Y_SIZE - 2.
                            if (ExsitBubble[i + 1][j] != null && ExsitBubble[i + 1][j].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                // As a first-ring cell it also gets firstSpeed 0.6, unlike the
                                // second-ring cells that follow.
                                ExsitBubble[i + 1][j].GetComponent<BubbleEle>().BrethAngle = Mathf.PI / 3;
                                ExsitBubble[i + 1][j].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[i + 1][j].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[i + 1][j].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                            // With no column -1, (i - 2, 0) and (i - 2, 1) both depend on the
                            // single upper neighbour (i - 1, 0). Example from (4, 0): (2, 0) and
                            // (2, 1) are switched only when (3, 0) is occupied.
                            if (i >= 2)
                            {
                                // The OR test used in the interior branch is narrowed to one cell
                                // here, since its second operand would be at column -1.
                                if (ExsitBubble[i - 1][j] != null && ExsitBubble[i - 2][j] != null && ExsitBubble[i - 2][j].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[i - 2][j].GetComponent<BubbleEle>().BrethAngle = 3 * Mathf.PI / 2;
                                    ExsitBubble[i - 2][j].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i - 2][j].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                                // (i - 2, 1) takes 11π/6, the value the interior branch gives to
                                // (i - 2, j + 1).
                                if (ExsitBubble[i - 1][j] != null && ExsitBubble[i - 2][j + 1] != null && ExsitBubble[i - 2][j + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[i - 2][j + 1].GetComponent<BubbleEle>().BrethAngle = 11 * Mathf.PI / 6;
                                    ExsitBubble[i - 2][j + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i - 2][j + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // Downward, the gates are not symmetric with the upward ones: (i + 2,
                            // 0) needs (i + 1, 0), while (i + 2, 1) accepts either (i + 1, 0) or
                            // (i + 1, 1).
                            if (i < (GRID_Y_SIZE - 2))
                            {
                                if (ExsitBubble[i + 1][j] != null && ExsitBubble[i + 2][j] != null && ExsitBubble[i + 2][j].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    // (i + 2, 0) gets π/2, the downward partner of 3π/2.
                                    ExsitBubble[i + 2][j].GetComponent<BubbleEle>().BrethAngle = Mathf.PI / 2;
                                    ExsitBubble[i + 2][j].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i + 2][j].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                                if (ExsitBubble[i + 1][j] != null || ExsitBubble[i + 1][j + 1] != null)
                                {
                                    // (i + 2, 1) gets π/3 when reached through either lower cell.
                                    if (ExsitBubble[i + 2][j + 1] != null && ExsitBubble[i + 2][j + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[i + 2][j + 1].GetComponent<BubbleEle>().BrethAngle = Mathf.PI / 3;
                                        ExsitBubble[i + 2][j + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[i + 2][j + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }
                            }
                            // (i - 1, 1) and (i + 1, 1) are second-ring cells here, as in the
                            // interior branch, with the same gates and the values 23π/12 and π/6.
                            if (ExsitBubble[i][j + 1] != null || ExsitBubble[i - 1][j] != null)
                            {
                                if (ExsitBubble[i - 1][j + 1] != null && ExsitBubble[i - 1][j + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[i - 1][j + 1].GetComponent<BubbleEle>().BrethAngle = 23 * Mathf.PI / 12;
                                    ExsitBubble[i - 1][j + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i - 1][j + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // This gate reads (i + 1, 0) and (i, 1), both of which exist in this
                            // branch, so no guard is needed.
                            if (ExsitBubble[i][j + 1] != null || ExsitBubble[i + 1][j] != null)
                            {
                                if (ExsitBubble[i + 1][j + 1] != null && ExsitBubble[i + 1][j + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[i + 1][j + 1].GetComponent<BubbleEle>().BrethAngle = Mathf.PI / 6;
                                    ExsitBubble[i + 1][j + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i + 1][j + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // (i, 2) is read with no column test, so this branch relies on the
                            // grid having at least three columns.
                            if (ExsitBubble[i][j + 1] != null && ExsitBubble[i][j + 2] != null && ExsitBubble[i][j + 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[i][j + 2].GetComponent<BubbleEle>().BrethAngle = 2 * Mathf.PI;
                                ExsitBubble[i][j + 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[i][j + 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            }
                        }
                        else
                        {
                            // Last column of an even row, j = GRID_X_SIZE - 1. The direct
                            // neighbours switched here are on the j - 1 side: (i - 1, j - 1), (i,
                            // j - 1) and (i + 1, j - 1), with the same values as in the interior
                            // branch.
                            if (ExsitBubble[i - 1][j - 1] != null && ExsitBubble[i - 1][j - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[i - 1][j - 1].GetComponent<BubbleEle>().BrethAngle = 4 * Mathf.PI / 3;
                                ExsitBubble[i - 1][j - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[i - 1][j - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[i - 1][j - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                            // The same-row left neighbour gets π. The right side is past the last
                            // column and is not read.
                            if (ExsitBubble[i][j - 1] != null && ExsitBubble[i][j - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[i][j - 1].GetComponent<BubbleEle>().BrethAngle = Mathf.PI;
                                ExsitBubble[i][j - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[i][j - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[i][j - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                            // The row test runs first, so (i + 1, j - 1) is looked up only when
                            // row i + 1 lies inside GRID_Y_SIZE.
                            if (i < (GRID_Y_SIZE - 1) && ExsitBubble[i + 1][j - 1] != null && ExsitBubble[i + 1][j - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[i + 1][j - 1].GetComponent<BubbleEle>().BrethAngle = 2 * Mathf.PI / 3;
                                ExsitBubble[i + 1][j - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[i + 1][j - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[i + 1][j - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                            // (i - 2, j) and (i - 2, j - 1) both hang on the single upper
                            // neighbour (i - 1, j - 1). Example with GRID_X_SIZE = 8 from (4, 7):
                            // (2, 7) and (2, 6) are switched only when (3, 6) is occupied.
                            if (i >= 2)
                            {
                                if (ExsitBubble[i - 1][j - 1] != null && ExsitBubble[i - 2][j] != null && ExsitBubble[i - 2][j].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[i - 2][j].GetComponent<BubbleEle>().BrethAngle = 3 * Mathf.PI / 2;
                                    ExsitBubble[i - 2][j].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i - 2][j].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                                // The outer cell on the j - 1 side shares 4π/3 with its gating
                                // cell, as in the other even-row branches.
                                if (ExsitBubble[i - 1][j - 1] != null && ExsitBubble[i - 2][j - 1] != null && ExsitBubble[i - 2][j - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[i - 2][j - 1].GetComponent<BubbleEle>().BrethAngle = 4 * Mathf.PI / 3;
                                    ExsitBubble[i - 2][j - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i - 2][j - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // The downward pair mirrors the upward one through (i + 1, j - 1) and
                            // needs i < GRID_Y_SIZE - 2 for row i + 2.
                            if (i < (GRID_Y_SIZE - 2))
                            {
                                // (i + 2, j) gets π/2 and (i + 2, j - 1) gets 2π/3, both gated by
                                // the same lower neighbour.
                                if (ExsitBubble[i + 1][j - 1] != null && ExsitBubble[i + 2][j] != null && ExsitBubble[i + 2][j].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[i + 2][j].GetComponent<BubbleEle>().BrethAngle = Mathf.PI / 2;
                                    ExsitBubble[i + 2][j].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i + 2][j].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                                if (ExsitBubble[i + 1][j - 1] != null && ExsitBubble[i + 2][j - 1] != null && ExsitBubble[i + 2][j - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[i + 2][j - 1].GetComponent<BubbleEle>().BrethAngle = 2 * Mathf.PI / 3;
                                    ExsitBubble[i + 2][j - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i + 2][j - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // These cells lie two columns left on the rows above and below. j - 2
                            // is read with no column test, so the grid needs at least three
                            // columns for this branch.
                            if (ExsitBubble[i - 1][j - 1] != null || ExsitBubble[i][j - 1] != null)
                            {
                                // (i - 1, j - 2) gets 7π/6 here, which is the value the odd-row
                                // branches give to (i - 1, j - 1).
                                if (ExsitBubble[i - 1][j - 2] != null && ExsitBubble[i - 1][j - 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[i - 1][j - 2].GetComponent<BubbleEle>().BrethAngle = 7 * Mathf.PI / 6;
                                    ExsitBubble[i - 1][j - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i - 1][j - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // Row i + 1 is read without a row test, relying on the outer bound on
                            // i.
                            if (ExsitBubble[i + 1][j - 1] != null || ExsitBubble[i][j - 1] != null)
                            {
                                // (i + 1, j - 2) gets 5π/6, the value the odd-row branches give to
                                // (i + 1, j - 1).
                                if (ExsitBubble[i + 1][j - 2] != null && ExsitBubble[i + 1][j - 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[i + 1][j - 2].GetComponent<BubbleEle>().BrethAngle = 5 * Mathf.PI / 6;
                                    ExsitBubble[i + 1][j - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i + 1][j - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // (i, j - 2) is reached through (i, j - 1), as in the interior branch,
                            // and takes the same-row left value π.
                            if (ExsitBubble[i][j - 1] != null && ExsitBubble[i][j - 2] != null && ExsitBubble[i][j - 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[i][j - 2].GetComponent<BubbleEle>().BrethAngle = Mathf.PI;
                                ExsitBubble[i][j - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[i][j - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            }
                        }
                    }
                    else
                    {
                        // Interior columns of an odd row run from 1 to GRID_X_SIZE - 3, one fewer
                        // than on even rows, so j + 1 is at most GRID_X_SIZE - 2 here. Example
                        // with GRID_X_SIZE = 8: odd rows use this branch for j = 1 to 5, while
                        // even rows use theirs for j = 1 to 6.
                        if (j > 0 && j < GRID_X_SIZE - 2)
                        {
                            // First ring in the odd-row layout, with cells above and below at
                            // columns j and j + 1. The values match the even-row ones by position,
                            // so the upper cell on the j + 1 side gets 11π/6.
                            if (ExsitBubble[i - 1][j + 1] != null && ExsitBubble[i - 1][j + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[i - 1][j + 1].GetComponent<BubbleEle>().BrethAngle = 11 * Mathf.PI / 6;
                                ExsitBubble[i - 1][j + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[i - 1][j + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[i - 1][j + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                            // (i - 1, j) is the upper cell on the left side in this layout and
                            // gets 4π/3, like (i - 1, j - 1) on even rows.
                            if (ExsitBubble[i - 1][j] != null && ExsitBubble[i - 1][j].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[i - 1][j].GetComponent<BubbleEle>().BrethAngle = 4 * Mathf.PI / 3;
                                ExsitBubble[i - 1][j].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[i - 1][j].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[i - 1][j].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                            // j - 1 is at least 0, because this branch starts at j = 1.
                            if (ExsitBubble[i][j - 1] != null && ExsitBubble[i][j - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[i][j - 1].GetComponent<BubbleEle>().BrethAngle = Mathf.PI;
                                ExsitBubble[i][j - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[i][j - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[i][j - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                            // The same-row right neighbour gets 2π, as in every other branch.
                            if (ExsitBubble[i][j + 1] != null && ExsitBubble[i][j + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[i][j + 1].GetComponent<BubbleEle>().BrethAngle = 2 * Mathf.PI;
                                ExsitBubble[i][j + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[i][j + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[i][j + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                            // (i + 1, j + 1) gets π/3 and (i + 1, j) gets 2π/3, the values the
                            // even branch gives to (i + 1, j) and (i + 1, j - 1).
                            if (i < (GRID_Y_SIZE - 1))
                            {
                                // Like every first-ring cell, the lower neighbours also get
                                // firstSpeed 0.6 after ChangeState.
                                if (ExsitBubble[i + 1][j + 1] != null && ExsitBubble[i + 1][j + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[i + 1][j + 1].GetComponent<BubbleEle>().BrethAngle = Mathf.PI / 3;
                                    ExsitBubble[i + 1][j + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i + 1][j + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    ExsitBubble[i + 1][j + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                }
                                // Both lower neighbours are switched independently, so one empty
                                // cell does not stop the other.
                                if (ExsitBubble[i + 1][j] != null && ExsitBubble[i + 1][j].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[i + 1][j].GetComponent<BubbleEle>().BrethAngle = 2 * Mathf.PI / 3;
                                    ExsitBubble[i + 1][j].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i + 1][j].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    ExsitBubble[i + 1][j].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                }
                            }
                            // The upward second ring has the same shape as the even branch,
                            // shifted by one column: (i - 2, j) goes through either upper
                            // neighbour, (i - 2, j - 1) through (i - 1, j), and (i - 2, j + 1)
                            // through (i - 1, j + 1).
                            if (i >= 2)
                            {
                                // Example from (5, 3): (3, 3) is switched if (4, 3) or (4, 4)
                                // holds a bubble.
                                if (ExsitBubble[i - 1][j] != null || ExsitBubble[i - 1][j + 1] != null)
                                {
                                    if (ExsitBubble[i - 2][j] != null && ExsitBubble[i - 2][j].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[i - 2][j].GetComponent<BubbleEle>().BrethAngle = 3 * Mathf.PI / 2;
                                        ExsitBubble[i - 2][j].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[i - 2][j].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }
                                // (i - 2, j - 1) takes 4π/3 from its gate (i - 1, j).
                                if (ExsitBubble[i - 1][j] != null && ExsitBubble[i - 2][j - 1] != null && ExsitBubble[i - 2][j - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[i - 2][j - 1].GetComponent<BubbleEle>().BrethAngle = 4 * Mathf.PI / 3;
                                    ExsitBubble[i - 2][j - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i - 2][j - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                                // (i - 2, j + 1) takes 11π/6 from its gate (i - 1, j + 1).
                                if (ExsitBubble[i - 1][j + 1] != null && ExsitBubble[i - 2][j + 1] != null && ExsitBubble[i - 2][j + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[i - 2][j + 1].GetComponent<BubbleEle>().BrethAngle = 11 * Mathf.PI / 6;
                                    ExsitBubble[i - 2][j + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i - 2][j + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // The downward mirror: (i + 2, j) goes through either lower neighbour,
                            // (i + 2, j - 1) through (i + 1, j), and (i + 2, j + 1) through (i +
                            // 1, j + 1).
                            if (i < (GRID_Y_SIZE - 2))
                            {
                                if (ExsitBubble[i + 1][j] != null || ExsitBubble[i + 1][j + 1] != null)
                                {
                                    if (ExsitBubble[i + 2][j] != null && ExsitBubble[i + 2][j].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[i + 2][j].GetComponent<BubbleEle>().BrethAngle = Mathf.PI / 2;
                                        ExsitBubble[i + 2][j].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[i + 2][j].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }
                                // (i + 2, j - 1) shares 2π/3 with its gate (i + 1, j).
                                if (ExsitBubble[i + 1][j] != null && ExsitBubble[i + 2][j - 1] != null && ExsitBubble[i + 2][j - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[i + 2][j - 1].GetComponent<BubbleEle>().BrethAngle = 2 * Mathf.PI / 3;
                                    ExsitBubble[i + 2][j - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i + 2][j - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                                // (i + 2, j + 1) shares π/3 with its gate (i + 1, j + 1).
                                if (ExsitBubble[i + 1][j + 1] != null && ExsitBubble[i + 2][j + 1] != null && ExsitBubble[i + 2][j + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[i + 2][j + 1].GetComponent<BubbleEle>().BrethAngle = Mathf.PI / 3;
                                    ExsitBubble[i + 2][j + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i + 2][j + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // Same-row second ring with the same column guards as on even rows.
                            // Each guard is tested before its lookup, so short-circuiting keeps
                            // the index in range.
                            if (j >= 2 && ExsitBubble[i][j - 1] != null && ExsitBubble[i][j - 2] != null && ExsitBubble[i][j - 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[i][j - 2].GetComponent<BubbleEle>().BrethAngle = Mathf.PI;
                                ExsitBubble[i][j - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[i][j - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            }
                            // Example with GRID_X_SIZE = 8 and j = 5: 5 < 5 fails, so (i, 7) is
                            // not read from this branch.
                            if (j < (GRID_X_SIZE - 3) && ExsitBubble[i][j + 1] != null && ExsitBubble[i][j + 2] != null && ExsitBubble[i][j + 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[i][j + 2].GetComponent<BubbleEle>().BrethAngle = 2 * Mathf.PI;
                                ExsitBubble[i][j + 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[i][j + 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            }
                            // (i - 1, j - 1) and (i + 1, j - 1) lie one column left of the odd-row
                            // diagonals and get 7π/6 and 5π/6. No guard is needed for j - 1, since
                            // j is at least 1 here.
                            if (ExsitBubble[i][j - 1] != null || ExsitBubble[i - 1][j] != null)
                            {
                                if (ExsitBubble[i - 1][j - 1] != null && ExsitBubble[i - 1][j - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[i - 1][j - 1].GetComponent<BubbleEle>().BrethAngle = 7 * Mathf.PI / 6;
                                    ExsitBubble[i - 1][j - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i - 1][j - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // The lower one is reached through the same-row left neighbour or the
                            // lower neighbour at column j.
                            if (ExsitBubble[i][j - 1] != null || ExsitBubble[i + 1][j] != null)
                            {
                                if (ExsitBubble[i + 1][j - 1] != null && ExsitBubble[i + 1][j - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[i + 1][j - 1].GetComponent<BubbleEle>().BrethAngle = 5 * Mathf.PI / 6;
                                    ExsitBubble[i + 1][j - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i + 1][j - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // On the right, the matching cells are at column j + 2, so both share
                            // the j < GRID_X_SIZE - 3 guard before being looked up.
                            if (j < (GRID_X_SIZE - 3))
                            {
                                // (i - 1, j + 2) gets 23π/12 through the same-row right neighbour
                                // or the upper cell at j + 1.
                                if (ExsitBubble[i][j + 1] != null || ExsitBubble[i - 1][j + 1] != null)
                                {
                                    if (ExsitBubble[i - 1][j + 2] != null && ExsitBubble[i - 1][j + 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[i - 1][j + 2].GetComponent<BubbleEle>().BrethAngle = 23 * Mathf.PI / 12;
                                        ExsitBubble[i - 1][j + 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[i - 1][j + 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }
                                // (i + 1, j + 2) gets π/6 through the same-row right neighbour or
                                // the lower cell at j + 1.
                                if (ExsitBubble[i][j + 1] != null || ExsitBubble[i + 1][j + 1] != null)
                                {
                                    if (ExsitBubble[i + 1][j + 2] != null && ExsitBubble[i + 1][j + 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[i + 1][j + 2].GetComponent<BubbleEle>().BrethAngle = Mathf.PI / 6;
                                        ExsitBubble[i + 1][j + 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[i + 1][j + 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }
                            }
                        }
                        else if (j == 0)
                        {
                            // Column 0 of an odd row. Here the upper and lower neighbours are at
                            // columns 0 and 1, which all exist, so five first-ring cells are
                            // switched: two above, (i, 1), and two below.
                            if (ExsitBubble[i - 1][j] != null && ExsitBubble[i - 1][j].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[i - 1][j].GetComponent<BubbleEle>().BrethAngle = 4 * Mathf.PI / 3;
                                ExsitBubble[i - 1][j].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[i - 1][j].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[i - 1][j].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                            // (i - 1, 1) gets 11π/6, the same as the upper right cell in the odd
                            // interior branch.
                            if (ExsitBubble[i - 1][j + 1] != null && ExsitBubble[i - 1][j + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[i - 1][j + 1].GetComponent<BubbleEle>().BrethAngle = 11 * Mathf.PI / 6;
                                ExsitBubble[i - 1][j + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[i - 1][j + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[i - 1][j + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                            // Only the left same-row neighbour is left out, because it would be at
                            // column -1.
                            if (ExsitBubble[i][j + 1] != null && ExsitBubble[i][j + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[i][j + 1].GetComponent<BubbleEle>().BrethAngle = 2 * Mathf.PI;
                                ExsitBubble[i][j + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[i][j + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[i][j + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                            // The lower pair is (i + 1, 0) with 2π/3 and (i + 1, 1) with π/3, both
                            // first-ring cells that get firstSpeed.
                            if (i < (GRID_Y_SIZE - 1))
                            {
                                if (ExsitBubble[i + 1][j] != null && ExsitBubble[i + 1][j].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[i + 1][j].GetComponent<BubbleEle>().BrethAngle = 2 * Mathf.PI / 3;
                                    ExsitBubble[i + 1][j].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i + 1][j].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    ExsitBubble[i + 1][j].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                }
                                if (ExsitBubble[i + 1][j + 1] != null && ExsitBubble[i + 1][j + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[i + 1][j + 1].GetComponent<BubbleEle>().BrethAngle = Mathf.PI / 3;
                                    ExsitBubble[i + 1][j + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i + 1][j + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    ExsitBubble[i + 1][j + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                }
                            }
                            // (i - 2, 0) accepts either upper neighbour, while (i - 2, 1) needs (i
                            // - 1, 1).
                            if (i >= 2)
                            {
                                // Example from (3, 0): (1, 0) is switched if (2, 1) or (2, 0)
                                // holds a bubble.
                                if (ExsitBubble[i - 1][j + 1] != null || ExsitBubble[i - 1][j] != null)
                                {
                                    if (ExsitBubble[i - 2][j] != null && ExsitBubble[i - 2][j].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[i - 2][j].GetComponent<BubbleEle>().BrethAngle = 3 * Mathf.PI / 2;
                                        ExsitBubble[i - 2][j].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[i - 2][j].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }
                                if (ExsitBubble[i - 1][j + 1] != null && ExsitBubble[i - 2][j + 1] != null && ExsitBubble[i - 2][j + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[i - 2][j + 1].GetComponent<BubbleEle>().BrethAngle = 11 * Mathf.PI / 6;
                                    ExsitBubble[i - 2][j + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i - 2][j + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // (i + 2, 0) accepts either lower neighbour. (i + 2, 1) is gated on (i
                            // - 1, 1), a cell in the row above, not on a cell in row i + 1.
                            if (i < (GRID_Y_SIZE - 2))
                            {
                                if (ExsitBubble[i + 1][j + 1] != null || ExsitBubble[i + 1][j] != null)
                                {
                                    if (ExsitBubble[i + 2][j] != null && ExsitBubble[i + 2][j].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[i + 2][j].GetComponent<BubbleEle>().BrethAngle = Mathf.PI / 2;
                                        ExsitBubble[i + 2][j].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[i + 2][j].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }
                                // Its value is π/3, as for (i + 2, j + 1) in the odd interior
                                // branch.
                                if (ExsitBubble[i - 1][j + 1] != null && ExsitBubble[i + 2][j + 1] != null && ExsitBubble[i + 2][j + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[i + 2][j + 1].GetComponent<BubbleEle>().BrethAngle = Mathf.PI / 3;
                                    ExsitBubble[i + 2][j + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i + 2][j + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // These are the cells at column 2 one row up and one row down, with
                            // 23π/12 and π/6. Each is reached through (i, 1) or the diagonal on
                            // its own row.
                            if (ExsitBubble[i][j + 1] != null || ExsitBubble[i - 1][j + 1] != null)
                            {
                                if (ExsitBubble[i - 1][j + 2] != null && ExsitBubble[i - 1][j + 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[i - 1][j + 2].GetComponent<BubbleEle>().BrethAngle = 23 * Mathf.PI / 12;
                                    ExsitBubble[i - 1][j + 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i - 1][j + 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // The lower one uses (i, 1) or (i + 1, 1) as its gate.
                            if (ExsitBubble[i][j + 1] != null || ExsitBubble[i + 1][j + 1] != null)
                            {
                                if (ExsitBubble[i + 1][j + 2] != null && ExsitBubble[i + 1][j + 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[i + 1][j + 2].GetComponent<BubbleEle>().BrethAngle = Mathf.PI / 6;
                                    ExsitBubble[i + 1][j + 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i + 1][j + 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // (i, 2) is read with no column test, so this branch also needs at
                            // least three columns.
                            if (ExsitBubble[i][j + 1] != null && ExsitBubble[i][j + 2] != null && ExsitBubble[i][j + 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[i][j + 2].GetComponent<BubbleEle>().BrethAngle = 2 * Mathf.PI;
                                ExsitBubble[i][j + 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[i][j + 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            }
                        }
                        else
                        {
                            // This branch takes both of the last two columns of an odd row, j =
                            // GRID_X_SIZE - 2 and j = GRID_X_SIZE - 1. Any read at j + 1 therefore
                            // needs its own column check, as the ones below have.
                            if (ExsitBubble[i - 1][j] != null && ExsitBubble[i - 1][j].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                // (i - 1, j) gets 7π/6 in this branch, while the odd interior
                                // branch gives the same position 4π/3.
                                ExsitBubble[i - 1][j].GetComponent<BubbleEle>().BrethAngle = 7 * Mathf.PI / 6;
                                ExsitBubble[i - 1][j].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[i - 1][j].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[i - 1][j].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                            // j <= GRID_X_SIZE - 2 holds only for the second-to-last column, and
                            // it is tested first so that j + 1 is not looked up from the last one.
                            // Example with GRID_X_SIZE = 8: from j = 6 the cell (i - 1, 7) is
                            // tried, and from j = 7 it is not.
                            if (j <= (GRID_X_SIZE - 2) && ExsitBubble[i - 1][j + 1] != null && ExsitBubble[i - 1][j + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[i - 1][j + 1].GetComponent<BubbleEle>().BrethAngle = 11 * Mathf.PI / 6;
                                ExsitBubble[i - 1][j + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[i - 1][j + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[i - 1][j + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                            // j - 1 is at least GRID_X_SIZE - 3 here, so it needs no guard as long
                            // as the grid has three or more columns.
                            if (ExsitBubble[i][j - 1] != null && ExsitBubble[i][j - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[i][j - 1].GetComponent<BubbleEle>().BrethAngle = Mathf.PI;
                                ExsitBubble[i][j - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[i][j - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[i][j - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                            // The lower neighbours are (i + 1, j) whenever it is occupied, and (i
                            // + 1, j + 1) only from the second-to-last column.
                            if (i < (GRID_Y_SIZE - 1))
                            {
                                if (ExsitBubble[i + 1][j] != null && ExsitBubble[i + 1][j].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[i + 1][j].GetComponent<BubbleEle>().BrethAngle = 2 * Mathf.PI / 3;
                                    ExsitBubble[i + 1][j].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i + 1][j].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    ExsitBubble[i + 1][j].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                }
                                // The guard is the same as for the upper right cell, placed first
                                // for the same reason.
                                if (j <= (GRID_X_SIZE - 2) && ExsitBubble[i + 1][j + 1] != null && ExsitBubble[i + 1][j + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[i + 1][j + 1].GetComponent<BubbleEle>().BrethAngle = Mathf.PI / 3;
                                    ExsitBubble[i + 1][j + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i + 1][j + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    ExsitBubble[i + 1][j + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                }
                            }
                            // Upward second ring. (i - 2, j) is gated on either upper neighbour,
                            // and (i - 2, j - 1) on (i - 1, j).
                            if (i >= 2)
                            {
                                // The column guard sits inside the parentheses, so from the last
                                // column the OR falls back to (i - 1, j) alone instead of reading
                                // past the end.
                                if (ExsitBubble[i - 1][j] != null || (j <= (GRID_X_SIZE - 2) && ExsitBubble[i - 1][j + 1] != null))
                                {
                                    if (ExsitBubble[i - 2][j] != null && ExsitBubble[i - 2][j].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[i - 2][j].GetComponent<BubbleEle>().BrethAngle = 3 * Mathf.PI / 2;
                                        ExsitBubble[i - 2][j].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[i - 2][j].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }
                                // (i - 2, j - 1) takes 4π/3 through (i - 1, j).
                                if (ExsitBubble[i - 1][j] != null && ExsitBubble[i - 2][j - 1] != null && ExsitBubble[i - 2][j - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[i - 2][j - 1].GetComponent<BubbleEle>().BrethAngle = 4 * Mathf.PI / 3;
                                    ExsitBubble[i - 2][j - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i - 2][j - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // Downward, (i + 2, j) accepts (i + 1, j) or (i + 1, j - 1), and (i +
                            // 2, j - 1) needs (i + 1, j). Nothing at column j + 1 is read in this
                            // block, so it needs no column guard.
                            if (i < (GRID_Y_SIZE - 2))
                            {
                                if (ExsitBubble[i + 1][j] != null || ExsitBubble[i + 1][j - 1] != null)
                                {
                                    if (ExsitBubble[i + 2][j] != null && ExsitBubble[i + 2][j].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[i + 2][j].GetComponent<BubbleEle>().BrethAngle = Mathf.PI / 2;
                                        ExsitBubble[i + 2][j].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[i + 2][j].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }
                                // (i + 2, j - 1) gets 2π/3, as on the other odd-row branches.
                                if (ExsitBubble[i + 1][j] != null && ExsitBubble[i + 2][j - 1] != null && ExsitBubble[i + 2][j - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[i + 2][j - 1].GetComponent<BubbleEle>().BrethAngle = 2 * Mathf.PI / 3;
                                    ExsitBubble[i + 2][j - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i + 2][j - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // (i - 1, j - 1) and (i + 1, j - 1) are second-ring cells on odd rows,
                            // with 7π/6 and 5π/6 as in the interior branch.
                            if (ExsitBubble[i - 1][j] != null || ExsitBubble[i][j - 1] != null)
                            {
                                if (ExsitBubble[i - 1][j - 1] != null && ExsitBubble[i - 1][j - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[i - 1][j - 1].GetComponent<BubbleEle>().BrethAngle = 7 * Mathf.PI / 6;
                                    ExsitBubble[i - 1][j - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i - 1][j - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // Row i + 1 is read without a row test, because the outer bound keeps
                            // i below GRID_Y_SIZE - 1.
                            if (ExsitBubble[i + 1][j] != null || ExsitBubble[i][j - 1] != null)
                            {
                                if (ExsitBubble[i + 1][j - 1] != null && ExsitBubble[i + 1][j - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[i + 1][j - 1].GetComponent<BubbleEle>().BrethAngle = 5 * Mathf.PI / 6;
                                    ExsitBubble[i + 1][j - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i + 1][j - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // j - 2 needs no guard here: this branch is reached from j >=
                            // GRID_X_SIZE - 2, which is at least 2 when the grid has four or more
                            // columns.
                            if (ExsitBubble[i][j - 1] != null && ExsitBubble[i][j - 2] != null && ExsitBubble[i][j - 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[i][j - 2].GetComponent<BubbleEle>().BrethAngle = Mathf.PI;
                                ExsitBubble[i][j - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[i][j - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            }
                        }
                    }
                }
                else if (i == 0)
                {
                    // Top row. Row 0 has the even-row layout, with lower neighbours at (1, j - 1)
                    // and (1, j). Rows 1 and 2 are read without row tests, so GRID_Y_SIZE must be
                    // at least 3.
                    if (j > 0)
                    {
                        // The left side is handled only when column j - 1 exists. Its first-ring
                        // cells get π and 2π/3 plus firstSpeed 0.6.
                        if (ExsitBubble[i][j - 1] != null && ExsitBubble[i][j - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                        {
                            ExsitBubble[i][j - 1].GetComponent<BubbleEle>().BrethAngle = Mathf.PI;
                            ExsitBubble[i][j - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                            ExsitBubble[i][j - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            ExsitBubble[i][j - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                        }
                        // The lower left neighbour (1, j - 1) gets 2π/3, as on other even rows.
                        if (ExsitBubble[i + 1][j - 1] != null && ExsitBubble[i + 1][j - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                        {
                            ExsitBubble[i + 1][j - 1].GetComponent<BubbleEle>().BrethAngle = 2 * Mathf.PI / 3;
                            ExsitBubble[i + 1][j - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                            ExsitBubble[i + 1][j - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            ExsitBubble[i + 1][j - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                        }
                        // (2, j - 1) is switched whenever it is occupied and not in Breth, with no
                        // first-ring cell required between, and it takes the same 2π/3 as (1, j -
                        // 1).
                        if (ExsitBubble[i + 2][j - 1] != null && ExsitBubble[i + 2][j - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                        {
                            ExsitBubble[i + 2][j - 1].GetComponent<BubbleEle>().BrethAngle = 2 * Mathf.PI / 3;
                            ExsitBubble[i + 2][j - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                            ExsitBubble[i + 2][j - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                        }
                        // j > 1 bounds j - 2. Example from (0, 1): this block is skipped, and from
                        // (0, 2) it reads column 0.
                        if (j > 1)
                        {
                            // (0, j - 2) is reached through (0, j - 1), as in the other rows.
                            if (ExsitBubble[i][j - 1] != null && ExsitBubble[i][j - 2] != null && ExsitBubble[i][j - 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[i][j - 2].GetComponent<BubbleEle>().BrethAngle = Mathf.PI;
                                ExsitBubble[i][j - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[i][j - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            }
                            // (1, j - 2) gets 5π/6 when reached through (0, j - 1) or (1, j - 1).
                            if (ExsitBubble[i][j - 1] != null || ExsitBubble[i + 1][j - 1] != null)
                            {
                                if (ExsitBubble[i + 1][j - 2] != null && ExsitBubble[i + 1][j - 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[i + 1][j - 2].GetComponent<BubbleEle>().BrethAngle = 5 * Mathf.PI / 6;
                                    ExsitBubble[i + 1][j - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[i + 1][j - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                        }
                    }
                    // The right side is handled only when column j + 1 exists, that is for j up to
                    // GRID_X_SIZE - 2.
                    if (j < GRID_X_SIZE - 1)
                    {
                        // (0, j + 1) is a first ring cell and gets 2π and firstSpeed.
                        if (ExsitBubble[i][j + 1] != null && ExsitBubble[i][j + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                        {
                            ExsitBubble[i][j + 1].GetComponent<BubbleEle>().BrethAngle = 2 * Mathf.PI;
                            ExsitBubble[i][j + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                            ExsitBubble[i][j + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            ExsitBubble[i][j + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                        }
                        // (1, j + 1) lies past the lower right neighbour of an even row and takes
                        // 5π/6 here. It is reached through (0, j + 1) or (1, j).
                        if (ExsitBubble[i][j + 1] != null || ExsitBubble[i + 1][j] != null)
                        {
                            if (ExsitBubble[i + 1][j + 1] != null && ExsitBubble[i + 1][j + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[i + 1][j + 1].GetComponent<BubbleEle>().BrethAngle = 5 * Mathf.PI / 6;
                                ExsitBubble[i + 1][j + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[i + 1][j + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            }
                        }
                        // (2, j + 1) is reached through (1, j) and gets π/3.
                        if (ExsitBubble[i + 1][j] != null && ExsitBubble[i + 2][j + 1] != null && ExsitBubble[i + 2][j + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                        {
                            ExsitBubble[i + 2][j + 1].GetComponent<BubbleEle>().BrethAngle = Mathf.PI / 3;
                            ExsitBubble[i + 2][j + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                            ExsitBubble[i + 2][j + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                        }
                        // j < GRID_X_SIZE - 2 is checked first, so column j + 2 exists when it is
                        // read.
                        if (j < GRID_X_SIZE - 2 && ExsitBubble[i][j + 1] != null && ExsitBubble[i][j + 2] != null && ExsitBubble[i][j + 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                        {
                            ExsitBubble[i][j + 2].GetComponent<BubbleEle>().BrethAngle = 2 * Mathf.PI;
                            ExsitBubble[i][j + 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                            ExsitBubble[i][j + 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                        }
                    }
                    // The lower neighbour at column j exists for every j, so it sits outside the
                    // column guards. It gets π/3, like the lower neighbour at j on other even
                    // rows.
                    if (ExsitBubble[i + 1][j] != null && ExsitBubble[i + 1][j].GetComponent<BubbleEle>().state != BubbleState.Breth)
                    {
                        ExsitBubble[i + 1][j].GetComponent<BubbleEle>().BrethAngle = Mathf.PI / 3;
                        ExsitBubble[i + 1][j].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                        ExsitBubble[i + 1][j].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                        ExsitBubble[i + 1][j].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                    }
                    // The gate for (2, j) depends on the column. For j > 0, either lower
                    // neighbour, (1, j) or (1, j - 1), is enough, while at j = 0 only (1, 0)
                    // counts. The conditional expression picks the test so that column -1 is never
                    // indexed.
                    if ((j > 0 ? (ExsitBubble[i + 1][j] != null || ExsitBubble[i + 1][j - 1] != null) : ExsitBubble[i + 1][j] != null) && ExsitBubble[i + 2][j] != null && ExsitBubble[i + 2][j].GetComponent<BubbleEle>().state != BubbleState.Breth)
                    {
                        // (2, j) gets π/2, the same value the other branches give to the cell two
                        // rows down at the same column.
                        ExsitBubble[i + 2][j].GetComponent<BubbleEle>().BrethAngle = Mathf.PI / 2;
                        ExsitBubble[i + 2][j].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                        ExsitBubble[i + 2][j].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                    }
                }
            }
        }
    }
}
