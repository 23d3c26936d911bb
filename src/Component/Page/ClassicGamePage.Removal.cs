/*
 * Runs the clearing side of a bubble-shooter round, working on the grid ExsitBubble and the
 * pending lists RemoveList and FallList. RemoveDisBubble and RemoveFallBubble are written to be
 * called repeatedly. They add up Time.deltaTime to release bubbles one at a time and show score
 * popups, and RemoveDisBubble also updates CurSceneLevelData.Score and bgScore. Each resets its
 * batch counters and flags once its list is empty. RemoveNearBombBubble builds a new list of the
 * cells around a bomb bubble and changes no state. AddBubbleEffect steps the hand-over from
 * nextSprite to a new shot bubble across calls, and CheckBubbleBreath reports whether any grid
 * bubble is in the Breth state.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Data;
using Assets.Scripts.Component.Element;
using Random = UnityEngine.Random;
using Assets.Scripts.Util;

namespace Assets.Scripts.Component.Page
{
    public partial class ClassicGamePage : BaseGamePage
    {
        /// <summary>
        /// 消除
        /// </summary>
        private void RemoveDisBubble()
        {
            // Each call advances the removal of matched bubbles, then of falling bubbles, by one
            // step. Time is carried over in set_t and set_fall_t, so a batch is worked off over
            // many calls, about one bubble per 0.04 s. xMove and yMove start at (0, 1) and end at
            // the lowest removed bubble below y = 1, where the combo popup is placed later in the
            // same call.
            float xMove = 0, yMove = 1;
            if (RemoveList.Count > 0)                 //RemoverList中有气泡，则该消除了
            {
                //获得消除气泡的分数
                if (!fireIronball && !getRemoveScore)
                {
                    // getRemoveScore makes this a once-per-batch award: it stays true until
                    // RemoveList empties and the else branch clears it. With an iron ball this
                    // lump sum is skipped and removals are paid in steps further down.
                    getRemoveScore = true;
                    int curScore = CurSceneLevelData.Score;
                    // Money bubbles are left out of the count, so a batch of 5 bubbles that holds
                    // 1 Money bubble is scored as a shot of 4.
                    int score = getscore.GetShootScore(RemoveList.Where(b => b.GetComponent<BubbleEle>().kind != BubbleKind.Money).Count());
                    CurSceneLevelData.Score = curScore + score;
                    bgScore += score;
                }
                // Only bubbles strictly below y = 1 replace the start value; if there are none,
                // the combo popup stays at (0, 1).
                for (int i = 0; i < RemoveList.Count; i++)  //找到气泡消除时最接近下方的气泡位置
                {
                    GameObject bubble = RemoveList[i];
                    if (bubble.transform.position.y < yMove)
                    {
                        xMove = bubble.transform.position.x;
                        yMove = bubble.transform.position.y;
                    }
                }
                // set_t survives between calls, so the 0.04 s gate paces the removal across frames
                // rather than within one call.
                set_t += Time.deltaTime;
                if (set_t >= 0.04f)
                {
                    // In each tick, every Money bubble met on the way is marked Disappar with no
                    // popup. The first other bubble not yet disappearing is removed together with
                    // every later entry that shares its orderIndex, and then the loop breaks.
                    // Example: entries with orderIndex 7, 7, 9 make one tick mark both 7s with two
                    // popups, and the next tick marks the 9.
                    for (int j = 0; j < RemoveList.Count; j++)  //气泡逐个消除
                    {
                        // This is the only null test on an entry; the accesses below assume the
                        // entry is present.
                        if (RemoveList[j] != null && RemoveList[j].GetComponent<BubbleEle>().kind == BubbleKind.Money)
                        {
                            RemoveList[j].GetComponent<BubbleEle>().state = BubbleState.Disappar;
                            continue;
                        }
                        if (RemoveList[j].GetComponent<BubbleEle>().state == BubbleState.Disappar)
                        {
                            continue;
                        }
                        // Only entries after j are searched, since every entry before j was
                        // skipped as Money or already disappearing.
                        for (int z = j + 1; z < RemoveList.Count; z++)
                        {
                            if (RemoveList[j].GetComponent<BubbleEle>().orderIndex == RemoveList[z].GetComponent<BubbleEle>().orderIndex)
                            {
                                RemoveList[z].GetComponent<BubbleEle>().state = BubbleState.Disappar;
                                // removeCountOnFire is raised before each popup, so successive
                                // popups show GetRemoveScoreByCount for the 1st, 2nd, 3rd and
                                // later removals of the batch.
                                removeCountOnFire++;
                                ScoreUpEle scoreUpEle1 = gameContainer.gameObject.AddGo("score").AddComponent<ScoreUpEle>();
                                scoreUpEle1.Initialize_BubbleScore(this.getscore.GetRemoveScoreByCount(removeCountOnFire).ToString(), RemoveList[z].transform.position);
                            }
                        }
                        removeCountOnFire++;
                        ScoreUpEle scoreUpEle = gameContainer.gameObject.AddGo("score").AddComponent<ScoreUpEle>();
                        scoreUpEle.Initialize_BubbleScore(this.getscore.GetRemoveScoreByCount(removeCountOnFire).ToString(), RemoveList[j].transform.position);
                        // set_t is reset only when a non-Money bubble was marked. A tick that
                        // finds only Money or disappearing entries leaves the timer above 0.04, so
                        // the next call tries again at once.
                        set_t = 0;
                        RemoveList[j].GetComponent<BubbleEle>().state = BubbleState.Disappar;
                        break;
                    }
                }
                // An entry leaves the list only when it is both marked Disappar and already
                // inactive. This method never deactivates a bubble, so a marked bubble stays
                // listed until its GameObject is switched off.
                for (int i = 0; i < RemoveList.Count; i++)  //移除被消除的气泡
                {
                    GameObject bubble = RemoveList[i];
                    if (bubble.GetComponent<BubbleEle>().state == BubbleState.Disappar && !bubble.activeSelf)
                    {
                        RemoveList.RemoveAt(i);
                        Destroy(bubble);
                    }
                }
                // With an iron ball, GetShootScore gets both the running removal count and the
                // count already paid. The paid count then catches up, so removals in a batch that
                // is still running are not paid twice.
                if (fireIronball && removeCountHaveGotScore < removeCountOnFire)
                {
                    int score1 = getscore.GetShootScore(removeCountOnFire, removeCountHaveGotScore);
                    CurSceneLevelData.Score += score1;
                    bgScore += score1;
                    removeCountHaveGotScore = removeCountOnFire;
                }
            }
            else        //RemoveList中无气泡
            {
                // Once the list is empty, a last iron-ball payment is made and every per-batch
                // counter and flag is cleared for the next batch.
                if (fireIronball && removeCountOnFire > 0)
                {
                    int score = getscore.GetShootScore(removeCountOnFire, removeCountHaveGotScore);
                    CurSceneLevelData.Score += score;
                    bgScore += score;
                }
                removeCountHaveGotScore = 0;
                removeCountOnFire = 0;
                getRemoveScore = false;
            }
            // isCombo is a one-shot flag, cleared before scoring so each raising pays once.
            // getscore.Combo is copied from ClassicGameConfig.Combo right before GetComboScore is
            // called.
            if (isCombo)
            {
                isCombo = false;
                int curScore = CurSceneLevelData.Score;
                getscore.Combo = ClassicGameConfig.Combo;
                int score = getscore.GetComboScore();
                CurSceneLevelData.Score = curScore + score;
                bgScore += score;
                // The combo score is added even when Combo is 0; only the popup and the sound need
                // a positive combo.
                if (ClassicGameConfig.Combo > 0)
                {
                    ComboUpEle comboUpEle = frontContainer.gameObject.AddGo("ComboUp").AddComponent<ComboUpEle>();
                    comboUpEle.Initialize(new Vector3(xMove, yMove));
                    comboUpEle.Set(ClassicGameConfig.Combo, score);
                    if (CommonSetting.Instance.IsSound) AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_combo"], gameContainer.gameObject.transform.position);
                }
            }
            // Mirrors the removal branch for falling bubbles: a one-off lump score when no iron
            // ball is fired, a timed release of one bubble at a time, then cleanup.
            if (FallList.Count > 0)
            {
                if (!fireIronball && !getFallScore)
                {
                    getFallScore = true;
                    int curScore = CurSceneLevelData.Score;
                    int score = getscore.GetFallScore(FallList.Count);
                    CurSceneLevelData.Score = curScore + score;
                    bgScore += score;
                }
                set_fall_t += Time.deltaTime;
                // The walk starts at the end of the list and breaks right after the first bubble
                // not yet in the Fall state. So one bubble starts to fall per 0.04 s tick, last
                // entry first, and x is recorded only for that bubble.
                if (set_fall_t >= 0.04)
                {
                    float x = -1;
                    for (int i = FallList.Count - 1; i >= 0; i--)        //气泡下坠
                    {
                        if (FallList[i].GetComponent<BubbleEle>().state != BubbleState.Fall)
                        {
                            if (x != -1 && FallList[i].GetComponent<BubbleEle>().newGridX == x)
                            {
                                set_fall_t = 0;
                                FallList[i].GetComponent<BubbleEle>().state = BubbleState.Fall;
                            }
                            else if (x == -1)
                            {
                                x = FallList[i].GetComponent<BubbleEle>().newGridX;
                                set_fall_t = 0;
                                FallList[i].GetComponent<BubbleEle>().state = BubbleState.Fall;
                                break;
                            }
                        }
                    }
                }
                // Walking backward keeps RemoveAt from shifting entries that have not been visited
                // yet.
                for (int i = FallList.Count - 1; i >= 0; i--)               //气泡下坠后不可见，则移除
                {
                    if (FallList[i].GetComponent<BubbleEle>().state == BubbleState.Fall && !FallList[i].gameObject.activeSelf)
                    {
                        if (CommonSetting.Instance.IsSound) AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_fall"], FallList[i].transform.position);
                        ScoreUpEle scoreUpEle = gameContainer.gameObject.AddGo("score").AddComponent<ScoreUpEle>();
                        // The popup text depends on the index. With totalFallCount 5, the entry at
                        // index 4 shows "100" and the entry at index 0 shows "500".
                        scoreUpEle.Initialize_BubbleScore((100 * (totalFallCount - i)).ToString(), FallList[i].transform.position);
                        // The GameObject is destroyed one second later, but it leaves FallList at
                        // once.
                        Destroy(FallList[i], 1f);
                        FallList.RemoveAt(i);
                    }
                }
                // With an iron ball, falls are paid incrementally, using the total versus the
                // already-paid count.
                if (fireIronball && fallCountHaveGotScore < totalFallCount)
                {
                    int score = getscore.GetFallScore(totalFallCount, fallCountHaveGotScore);
                    CurSceneLevelData.Score += score;
                    bgScore += score;
                    // After this line a later call pays only for falls counted in totalFallCount
                    // from now on.
                    fallCountHaveGotScore = totalFallCount;
                }
            }
            else
            {
                // Once FallList is empty, any iron-ball falls not yet paid are paid. Then
                // totalFallCount, which this method only reads and clears, is reset together with
                // the flags.
                if (fireIronball && fallCountHaveGotScore < totalFallCount)
                {
                    int curScore = CurSceneLevelData.Score;
                    int score = getscore.GetFallScore(totalFallCount, fallCountHaveGotScore);
                    CurSceneLevelData.Score = curScore + score;
                    bgScore += score;
                }
                fallCountHaveGotScore = 0;
                totalFallCount = 0;
                getFallScore = false;
            }
        }

        //没有气泡被消除的时候
        private void RemoveFallBubble()
        {
            // Releases falling bubbles with no score, sound or popups. Unlike RemoveDisBubble
            // there is no 0.04 s gate: set_fall_t is added to and reset but never compared here.
            // So every call starts the first bubble not yet falling, scanning from the front of
            // the list.
            if (FallList.Count > 0)
            {
                set_fall_t += Time.deltaTime;
                float x = -1;
                for (int i = 0; i < FallList.Count; i++)
                {
                    if (FallList[i].GetComponent<BubbleEle>().state != BubbleState.Fall)
                    {
                        if (x != -1 && FallList[i].GetComponent<BubbleEle>().newGridX == x)
                        {
                            set_fall_t = 0f;
                            FallList[i].GetComponent<BubbleEle>().state = BubbleState.Fall;
                        }
                        else if (x == -1)
                        {
                            x = FallList[i].GetComponent<BubbleEle>().newGridX;
                            set_fall_t = 0f;
                            FallList[i].GetComponent<BubbleEle>().state = BubbleState.Fall;
                            break;
                        }
                    }
                }
                // Every inactive entry is destroyed after a one-second delay and dropped from the
                // list, whatever its state.
                for (int i = 0; i < FallList.Count; i++)
                {
                    if (!FallList[i].gameObject.activeSelf)
                    {
                        Destroy(FallList[i], 1f);
                        FallList.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// 爆炸气泡旁的气泡
        /// </summary>
        private List<GameObject> RemoveNearBombBubble(GameObject bombSprite)
        {
            // This local list shadows the RemoveList field, so the field is never touched and the
            // caller gets the blast area as a new list. Cells are read straight from ExsitBubble
            // with no null test, so the result can hold nulls for empty cells.
            List<GameObject> RemoveList = new List<GameObject>();
            // newGridX is the row index, bounded by GRID_Y_SIZE, and gridY is the column index,
            // bounded by GRID_X_SIZE. This matches the [row][column] scan order in
            // CheckBubbleBreath.
            int gridX = bombSprite.GetComponent<BubbleEle>().newGridX;
            int gridY = bombSprite.GetComponent<BubbleEle>().gridY;
            // Rows strictly between the first and the last row get the shape that reaches both up
            // and down. Row 0 and the remaining rows have their own cases, which reach only one
            // way.
            if (bombSprite.GetComponent<BubbleEle>().newGridX > 0 && bombSprite.GetComponent<BubbleEle>().newGridX < GRID_Y_SIZE - 1)           //爆炸气泡 不在第一行
            {
                // In a middle row, 0 < gridY < GRID_X_SIZE is the interior case and gridY == 0 has
                // its own case. Any other gridY adds nothing here, leaving only the bomb's own
                // cell.
                if (bombSprite.GetComponent<BubbleEle>().gridY > 0 && bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE)         //在中间区域
                {
                    #region 气泡处于中间区域
                    // Row parity decides which column offsets count as neighbours, because even
                    // and odd rows are shifted against each other. Example: a bomb at row 4,
                    // column 3 with room on every side gives 18 neighbours across rows 2 to 6,
                    // plus its own cell, for 19 entries.
                    if (bombSprite.GetComponent<BubbleEle>().newGridX % 2 == 0)     //偶数行 [上]
                    {
                        RemoveList.Add(ExsitBubble[gridX - 1][gridY - 1]);
                        RemoveList.Add(ExsitBubble[gridX - 1][gridY]);
                        RemoveList.Add(ExsitBubble[gridX][gridY - 1]);
                        if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                            RemoveList.Add(ExsitBubble[gridX][gridY + 1]);
                        RemoveList.Add(ExsitBubble[gridX + 1][gridY - 1]);
                        RemoveList.Add(ExsitBubble[gridX + 1][gridY]);
                        // Guards on newGridX > 1 and newGridX < GRID_Y_SIZE - 2 keep the reads two
                        // rows away inside the grid. The gridY guards do the same for the columns
                        // at +1 and +2.
                        if (bombSprite.GetComponent<BubbleEle>().newGridX > 1)
                        {
                            RemoveList.Add(ExsitBubble[gridX - 2][gridY - 1]);
                            RemoveList.Add(ExsitBubble[gridX - 2][gridY]);
                            if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                                RemoveList.Add(ExsitBubble[gridX - 2][gridY + 1]);
                        }
                        if (bombSprite.GetComponent<BubbleEle>().newGridX < GRID_Y_SIZE - 2)
                        {
                            RemoveList.Add(ExsitBubble[gridX + 2][gridY - 1]);
                            RemoveList.Add(ExsitBubble[gridX + 2][gridY]);
                            if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                                RemoveList.Add(ExsitBubble[gridX + 2][gridY + 1]);
                        }

                        if (bombSprite.GetComponent<BubbleEle>().gridY > 1)
                        {
                            RemoveList.Add(ExsitBubble[gridX - 1][gridY - 2]);
                            RemoveList.Add(ExsitBubble[gridX][gridY - 2]);
                        }
                        if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 2)
                        {
                            RemoveList.Add(ExsitBubble[gridX - 1][gridY + 2]);
                            RemoveList.Add(ExsitBubble[gridX][gridY + 2]);
                        }
                        if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                        {
                            RemoveList.Add(ExsitBubble[gridX - 1][gridY + 1]);
                            RemoveList.Add(ExsitBubble[gridX + 1][gridY + 1]);
                        }
                    }
                    else                            //奇数行 [下]
                    {
                        // On odd rows, a bomb in the last column or beyond uses a separate fixed
                        // set of offsets instead of guards on each cell.
                        if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                        {
                            RemoveList.Add(ExsitBubble[gridX - 1][gridY]);
                            RemoveList.Add(ExsitBubble[gridX - 1][gridY + 1]);
                            RemoveList.Add(ExsitBubble[gridX][gridY - 1]);
                            RemoveList.Add(ExsitBubble[gridX][gridY + 1]);
                            RemoveList.Add(ExsitBubble[gridX + 1][gridY]);
                            RemoveList.Add(ExsitBubble[gridX + 1][gridY + 1]);
                            if (bombSprite.GetComponent<BubbleEle>().newGridX > 1)
                            {
                                RemoveList.Add(ExsitBubble[gridX - 2][gridY - 1]);
                                RemoveList.Add(ExsitBubble[gridX - 2][gridY]);
                                RemoveList.Add(ExsitBubble[gridX - 2][gridY + 1]);
                            }
                            if (bombSprite.GetComponent<BubbleEle>().newGridX < GRID_Y_SIZE - 2)
                            {
                                RemoveList.Add(ExsitBubble[gridX + 2][gridY - 1]);
                                RemoveList.Add(ExsitBubble[gridX + 2][gridY]);
                                RemoveList.Add(ExsitBubble[gridX + 2][gridY + 1]);
                            }
                            RemoveList.Add(ExsitBubble[gridX - 1][gridY - 1]);
                            RemoveList.Add(ExsitBubble[gridX + 1][gridY - 1]);
                            if (bombSprite.GetComponent<BubbleEle>().gridY > 1)
                            {
                                RemoveList.Add(ExsitBubble[gridX][gridY - 2]);
                            }
                            if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 2)
                            {
                                RemoveList.Add(ExsitBubble[gridX - 1][gridY + 2]);
                                RemoveList.Add(ExsitBubble[gridX][gridY + 2]);
                                RemoveList.Add(ExsitBubble[gridX + 1][gridY + 2]);
                            }
                        }
                        else
                        {
                            RemoveList.Add(ExsitBubble[gridX - 1][gridY]);
                            RemoveList.Add(ExsitBubble[gridX - 1][gridY + 1]);
                            RemoveList.Add(ExsitBubble[gridX][gridY - 1]);
                            RemoveList.Add(ExsitBubble[gridX + 1][gridY]);
                            RemoveList.Add(ExsitBubble[gridX + 1][gridY + 1]);
                            if (bombSprite.GetComponent<BubbleEle>().newGridX > 1)
                            {
                                RemoveList.Add(ExsitBubble[gridX - 2][gridY - 1]);
                                RemoveList.Add(ExsitBubble[gridX - 2][gridY]);
                            }
                            if (bombSprite.GetComponent<BubbleEle>().newGridX < GRID_Y_SIZE - 2)
                            {
                                RemoveList.Add(ExsitBubble[gridX + 2][gridY - 1]);
                                RemoveList.Add(ExsitBubble[gridX + 2][gridY]);
                            }
                            RemoveList.Add(ExsitBubble[gridX][gridY - 2]);
                            RemoveList.Add(ExsitBubble[gridX - 1][gridY - 1]);
                            RemoveList.Add(ExsitBubble[gridX + 1][gridY - 1]);
                        }
                    }
                    #endregion
                }
                else if (bombSprite.GetComponent<BubbleEle>().gridY == 0)       //在最左一行
                {
                    #region 气泡处于最左一行
                    // At column 0 only non-negative column offsets are read, so there is no read
                    // at gridY - 1.
                    if (bombSprite.GetComponent<BubbleEle>().newGridX % 2 == 0)        //偶数行
                    {
                        RemoveList.Add(ExsitBubble[gridX - 1][gridY]);
                        RemoveList.Add(ExsitBubble[gridX][gridY + 1]);
                        RemoveList.Add(ExsitBubble[gridX + 1][gridY]);
                        if (bombSprite.GetComponent<BubbleEle>().newGridX > 1)
                        {
                            RemoveList.Add(ExsitBubble[gridX - 2][gridY]);
                            RemoveList.Add(ExsitBubble[gridX - 2][gridY + 1]);
                        }
                        if (bombSprite.GetComponent<BubbleEle>().newGridX < GRID_Y_SIZE - 2)
                        {
                            RemoveList.Add(ExsitBubble[gridX + 2][gridY]);
                            RemoveList.Add(ExsitBubble[gridX + 2][gridY + 1]);
                        }
                        RemoveList.Add(ExsitBubble[gridX][gridY + 2]);
                        RemoveList.Add(ExsitBubble[gridX - 1][gridY + 1]);
                        RemoveList.Add(ExsitBubble[gridX + 1][gridY + 1]);
                    }
                    else
                    {
                        RemoveList.Add(ExsitBubble[gridX - 1][gridY]);
                        RemoveList.Add(ExsitBubble[gridX - 1][gridY + 1]);
                        RemoveList.Add(ExsitBubble[gridX][gridY + 1]);
                        RemoveList.Add(ExsitBubble[gridX + 1][gridY]);
                        RemoveList.Add(ExsitBubble[gridX + 1][gridY + 1]);
                        if (bombSprite.GetComponent<BubbleEle>().newGridX > 1)
                        {
                            RemoveList.Add(ExsitBubble[gridX - 2][gridY]);
                            RemoveList.Add(ExsitBubble[gridX - 2][gridY + 1]);
                        }
                        if (bombSprite.GetComponent<BubbleEle>().newGridX < GRID_Y_SIZE - 2)
                        {
                            RemoveList.Add(ExsitBubble[gridX + 2][gridY]);
                            RemoveList.Add(ExsitBubble[gridX + 2][gridY + 1]);
                        }
                        RemoveList.Add(ExsitBubble[gridX][gridY + 2]);
                        RemoveList.Add(ExsitBubble[gridX - 1][gridY + 2]);
                        RemoveList.Add(ExsitBubble[gridX + 1][gridY + 2]);
                    }
                    #endregion
                }
            }
            else if (bombSprite.GetComponent<BubbleEle>().newGridX == 0)       //在第一行
            {
                #region 气泡处于第一行
                // On row 0 the blast reaches only downward and reads rows 1 and 2 with no guard,
                // so the grid needs at least three rows.
                if (bombSprite.GetComponent<BubbleEle>().gridY > 0 && bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE)         //在中间区域
                {
                    RemoveList.Add(ExsitBubble[gridX][gridY - 1]);
                    if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                        RemoveList.Add(ExsitBubble[gridX][gridY + 1]);
                    RemoveList.Add(ExsitBubble[gridX + 1][gridY - 1]);
                    RemoveList.Add(ExsitBubble[gridX + 1][gridY]);
                    RemoveList.Add(ExsitBubble[gridX + 2][gridY - 1]);
                    RemoveList.Add(ExsitBubble[gridX + 2][gridY]);
                    if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                        RemoveList.Add(ExsitBubble[gridX + 2][gridY + 1]);
                    if (bombSprite.GetComponent<BubbleEle>().gridY > 1)
                    {
                        RemoveList.Add(ExsitBubble[gridX][gridY - 2]);
                        RemoveList.Add(ExsitBubble[gridX + 1][gridY - 2]);
                    }
                    if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 2)
                        RemoveList.Add(ExsitBubble[gridX][gridY + 2]);
                    if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                        RemoveList.Add(ExsitBubble[gridX + 1][gridY + 1]);
                }
                else                   //在最左一级
                {
                    // Covers a row-0 bomb outside the interior columns; at gridY 0 it reads six
                    // cells to the right and below.
                    RemoveList.Add(ExsitBubble[gridX][gridY + 1]);
                    RemoveList.Add(ExsitBubble[gridX + 1][gridY]);
                    RemoveList.Add(ExsitBubble[gridX][gridY + 2]);
                    RemoveList.Add(ExsitBubble[gridX + 1][gridY + 1]);
                    RemoveList.Add(ExsitBubble[gridX + 2][gridY]);
                    RemoveList.Add(ExsitBubble[gridX + 2][gridY + 1]);
                }
                #endregion
            }
            else
            {
                // The remaining rows reach only upward and read rows gridX - 1 and gridX - 2 with
                // no guard.
                if (bombSprite.GetComponent<BubbleEle>().gridY > 0 && bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE)         //爆炸气泡在中间区域
                {
                    #region 爆炸气泡处于中间区域
                    RemoveList.Add(ExsitBubble[gridX][gridY - 1]);
                    if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                        RemoveList.Add(ExsitBubble[gridX][gridY + 1]);
                    RemoveList.Add(ExsitBubble[gridX - 1][gridY - 1]);
                    RemoveList.Add(ExsitBubble[gridX - 1][gridY]);
                    RemoveList.Add(ExsitBubble[gridX - 2][gridY - 1]);
                    RemoveList.Add(ExsitBubble[gridX - 2][gridY]);
                    if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                        RemoveList.Add(ExsitBubble[gridX - 2][gridY + 1]);
                    if (bombSprite.GetComponent<BubbleEle>().gridY > 1)
                    {
                        RemoveList.Add(ExsitBubble[gridX][gridY - 2]);
                        RemoveList.Add(ExsitBubble[gridX - 1][gridY - 2]);
                    }
                    if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 2)
                        RemoveList.Add(ExsitBubble[gridX][gridY + 2]);
                    if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                        RemoveList.Add(ExsitBubble[gridX - 1][gridY + 1]);
                    #endregion
                }
                else                                                //爆炸气泡在最左端
                {
                    RemoveList.Add(ExsitBubble[gridX][gridY + 1]);
                    RemoveList.Add(ExsitBubble[gridX - 1][gridY]);
                    RemoveList.Add(ExsitBubble[gridX][gridY + 2]);
                    RemoveList.Add(ExsitBubble[gridX - 1][gridY + 1]);
                    RemoveList.Add(ExsitBubble[gridX - 2][gridY]);
                    RemoveList.Add(ExsitBubble[gridX - 2][gridY + 1]);
                }
            }
            // The bomb's own cell is added in every case, so the returned list is never empty.
            RemoveList.Add(ExsitBubble[gridX][gridY]);
            return RemoveList;
        }

        /// <summary>
        /// 添加光闪效果
        /// </summary>
        private void AddBubbleEffect()
        {
            // Meant to be called repeatedly: the flags set here persist until the hand-off at the
            // end clears them. nextSprite must be set on every call, because it is read without a
            // check and set to null once its bubble has been handed over.
            if (!addBubble)
            {
                addBubble = true;
            }

            if (!playAddEffect)
            {
                playAddEffect = true;
            }

            // hasPlayOnce limits the throw animation and the start of nextSprite's Effect state to
            // the first call of each hand-off.
            if (!hasPlayOnce)           //如果未播放过气泡动画
            {
                hasPlayOnce = true;
                // Only the Nomal state switches to Throw and only Nervous switches to
                // NervousThrow; any other state leaves the role as it is.
                if (rolePlayEle.CurrentState == RoundyState.Nomal && rolePlayEle.CurrentState != RoundyState.Throw && rolePlayEle.CurrentState != RoundyState.NervousThrow)
                {
                    rolePlayEle.ChangeStyle(RoundyState.Throw);
                }
                else if (rolePlayEle.CurrentState == RoundyState.Nervous && rolePlayEle.CurrentState != RoundyState.Throw && rolePlayEle.CurrentState != RoundyState.NervousThrow)
                {
                    rolePlayEle.ChangeStyle(RoundyState.NervousThrow);
                }
                if (!nextSprite.GetComponent<BubbleEle>().effectPlayOver && nextSprite.GetComponent<BubbleEle>().state != BubbleState.Effect && !hasPlayedEffect)         //如果没播放过动画
                {
                    hasPlayedEffect = true;
                    nextSprite.GetComponent<BubbleEle>().ChangeState(BubbleState.Effect);
                }
            }
            // playAddEffect was set above, so this block always runs. The real gate is whether
            // nextSprite's effect has finished or it is in the Wait state; until then each call
            // changes nothing here.
            if (playAddEffect)
            {
                if (nextSprite.GetComponent<BubbleEle>().effectPlayOver || nextSprite.GetComponent<BubbleEle>().state == BubbleState.Wait)             //如果气泡播放过动画
                {
                    // A new bubble of nextSprite's kind is created as the shot bubble. It gets the
                    // current angle, is parented under batteryAndBubbleGo and is placed at the
                    // shared BubbleEle.curBublePosition.
                    playerSprite = (GameObject)Instantiate(Res.GameObjects["Bubble"]);
                    BubbleEle bubbleEle = playerSprite.GetComponent<BubbleEle>();
                    bubbleEle.Initialize(-1, -1, nextSprite.GetComponent<BubbleEle>().kind,false,false,false);
                    playerSprite.GetComponent<BubbleEle>().MoveAngle = angle;
                    batteryAndBubbleGo.gameObject.AddGo(playerSprite, "Bubble_Cur");    //将气泡设置为batteryAndBubbleGo的子物体
                    playerSprite.transform.localPosition = BubbleEle.curBublePosition;  //气泡摆放位置
                    // The sight line is recoloured only while it is being drawn.
                    if (isDrawLineOfSight)
                    {
                        batteryPlayLineVEle.SetColor(playerSprite.GetComponent<BubbleEle>().kind);
                    }
                    // Unity's Destroy takes effect at the end of the frame, so the bubble is
                    // deactivated first to hide it at once.
                    nextSprite.gameObject.SetActive(false);             //显示在Player上的气泡设置为无效
                    Destroy(nextSprite);            //销毁
                    nextSprite = null;
                    // Clearing all four flags lets the next call begin a new hand-off from its
                    // first step.
                    hasPlayedEffect = false;
                    playAddEffect = false;
                    addBubble = false;
                    hasPlayOnce = false;
                    batteryVGo.SetActive(true);
                    batteryVGo.GetComponent<BatteryPlayVEle>().SetColor(bubbleEle.kind);
                }
            }
        }

        /// <summary>
        /// Returns true at the first non-null cell in the Breth state. It scans rows 0 to
        /// GRID_Y_SIZE - 1 in the outer loop and columns 0 to GRID_X_SIZE - 1 in the inner loop.
        /// Empty cells are skipped, so an empty grid gives false.
        /// </summary>
        private bool CheckBubbleBreath()
        {
            for (int j = 0; j < GRID_Y_SIZE; j++)
            {
                for (int k = 0; k < GRID_X_SIZE; k++)
                {
                    if ((ExsitBubble[j][k] != null) && (ExsitBubble[j][k].GetComponent<BubbleEle>().state == BubbleState.Breth))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
