/*
 * Runs the per-frame removal of matched and falling bubbles in endless mode. It also works out the
 * area a bomb bubble clears, plays the start-of-round banner, and moves the queued bubble into the
 * launcher. RemoveDisBubble and RemoveFallBubble share the RemoveList and FallList fields. They
 * mark entries so they start to disappear or fall, then drop and destroy each entry once it has
 * been deactivated. RemoveDisBubble also adds points to both PlayerData.Instance.Score and
 * bgScore. It scores a batch once through the getRemoveScore and getFallScore flags, or, while
 * fireIronball is set, only after the list has emptied, using removeCountOnFire and
 * totalFallCount. RemoveNearBombBubble only reads ExsitBubble and returns a new list for the
 * caller to act on.
 */
using System.Linq;
using UnityEngine;
using Assets.Scripts.Util;
using System.Collections.Generic;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Data;
using DG.Tweening;

namespace Assets.Scripts.Component.Page
{
    public partial class EndlessGamePage : BaseGamePage
    {
        #region 直接方块消除处理

        /// <summary>
        /// Called repeatedly while a removal is in progress, since it advances its timers with
        /// Time.deltaTime. Each pass handles matched bubbles, then the combo bonus, then falling
        /// bubbles. The else branches run when a list is empty: they pay out deferred iron-ball
        /// scores and reset the counters and flags, so the next batch is scored again.
        /// </summary>
        private void RemoveDisBubble()
        {
            // Defaults used as the combo popup position when RemoveList is empty or no entry sits
            // below y = 1, because the search below keeps only positions strictly lower than the
            // starting _Y.
            float _X = 0;
            float _Y = 1;
            if (RemoveList.Count > 0)
            {
                #region 记录消除得分
                // With the iron ball fired, nothing is credited here. The score comes later from
                // removeCountOnFire, once RemoveList has emptied.
                if (!fireIronball)
                {
                    // getRemoveScore stays true until RemoveList empties, so a batch is scored
                    // once even though this method runs on many frames.
                    if (!getRemoveScore)
                    {
                        getRemoveScore = true;
                        var curScore = PlayerData.Instance.Score;
                        // Money bubbles are left out of the count. For example, five entries of
                        // which one is Money score as GetShootScore(4).
                        var addScore = getscore.GetShootScore(RemoveList.Where((b) => (b.GetComponent<BubbleEle>().kind != BubbleKind.Money)).Count());
                        PlayerData.Instance.Score = curScore + addScore;
                        bgScore = bgScore + addScore;
                    }
                }
                #endregion

                #region 寻找最低方块Y值
                // Tracks the lowest bubble by world y, and its x, so the combo popup appears where
                // the removal ended.
                for (int i = 0; i < RemoveList.Count; i++)
                {
                    var obj = RemoveList[i];
                    if (obj.transform.position.y < _Y)
                    {
                        _X = obj.transform.position.x;
                        _Y = obj.transform.position.y;
                    }
                }
                #endregion

                #region 连续消除
                // Marks at most one group per 0.04 seconds of accumulated frame time, which makes
                // the removal play as a visible sequence.
                set_t += Time.deltaTime;
                if (set_t >= 0.04f)
                {
                    //获取第一个连续
                    for (int m = 0; m < RemoveList.Count; m++)
                    {
                        // A Money entry is set to Disappar with no popup and no count, and the
                        // scan moves on to the next entry in the same tick.
                        if (RemoveList[m] != null && RemoveList[m].GetComponent<BubbleEle>().kind == BubbleKind.Money)
                        {
                            RemoveList[m].GetComponent<BubbleEle>().state = BubbleState.Disappar;
                        }
                        else
                        {
                            // The first non-Money entry that is not yet disappearing heads the
                            // group for this tick.
                            if (RemoveList[m].GetComponent<BubbleEle>().state != BubbleState.Disappar)
                            {
                                for (int j = m + 1; j < RemoveList.Count; j++)
                                {
                                    // Every later entry with the same orderIndex disappears in the
                                    // same tick. For example, orderIndex values [2, 2, 3] mark
                                    // entries 0 and 1 now, raising removeCountOnFire by two, and
                                    // entry 2 on the next tick.
                                    if (RemoveList[m].GetComponent<BubbleEle>().orderIndex == RemoveList[j].GetComponent<BubbleEle>().orderIndex)
                                    {
                                         RemoveList[j].GetComponent<BubbleEle>().state = BubbleState.Disappar;
                                        //触发消除事件得分
                                        removeCountOnFire++;
                                        GameObject go = this.gameContainer.gameObject.AddGo("score", string.Empty);
                                        ScoreUpEle upEle = go.AddComponent<ScoreUpEle>();
                                        upEle.Initialize_BubbleScore(getscore.GetRemoveScoreByCount(removeCountOnFire).ToString(), RemoveList[j].transform.position);
                                    }
                                }
                                removeCountOnFire++;
                                //触发消除事件得分
                                GameObject odj = this.gameContainer.gameObject.AddGo("score", string.Empty);
                                ScoreUpEle upEle_obj = odj.AddComponent<ScoreUpEle>();
                                upEle_obj.Initialize_BubbleScore(getscore.GetRemoveScoreByCount(removeCountOnFire).ToString(), RemoveList[m].transform.position);

                                // The timer is reset only when a group head was found. If only
                                // Money entries remain, the time keeps building and the next pass
                                // handles them at once.
                                set_t = 0;
                                RemoveList[m].GetComponent<BubbleEle>().state = BubbleState.Disappar;
                                // Stops after one group, so the rest of the list waits for later
                                // ticks.
                                break;
                            }
                        }
                        
                    }
                }

                // An entry is dropped and destroyed only when it is both marked Disappar and
                // already inactive. Marking alone leaves it in the list.
                for (int m = 0; m < RemoveList.Count; m++)
                {
                    GameObject bubble = RemoveList[m];
                    if (bubble.GetComponent<BubbleEle>().state == BubbleState.Disappar && (!bubble.activeSelf))
                    {
                        RemoveList.RemoveAt(m);
                        UnityEngine.Object.Destroy(bubble);
                    }
                }
                #endregion

            }
            else
            {
                //记录开火后消除球的个数
                if (fireIronball && (removeCountOnFire > 0))
                {
                    // Deferred iron-ball scoring: the whole shot is scored at once from the number
                    // of bubbles removed.
                    var curScore = PlayerData.Instance.Score;
                    var addScore = getscore.GetShootScore(removeCountOnFire);
                    PlayerData.Instance.Score = curScore + addScore;
                    bgScore = bgScore + addScore;
                }
                // Runs on every pass while RemoveList is empty. Clearing the counter here means
                // the deferred score above is paid only once.
                removeCountOnFire = 0;
                getRemoveScore = false;
            }

            #region 连击消除提示
            // isCombo is a one-shot request: it is cleared as soon as it is read, so the bonus is
            // added once per request.
            if (isCombo)
            {
                isCombo = false;
                var curScore = PlayerData.Instance.Score;
                getscore.Combo = EndlessGameConfig.Combo;
                // The combo score is added even when EndlessGameConfig.Combo is 0. Only the popup
                // and the sound depend on a positive combo.
                var addScore = getscore.GetComboScore();
                PlayerData.Instance.Score = curScore + addScore;
                bgScore = bgScore + addScore;

                if (EndlessGameConfig.Combo > 0)
                {
                    GameObject go = this.frontContainer.gameObject.AddGo("ComboUp", string.Empty);
                    ComboUpEle upEle = go.AddComponent<ComboUpEle>();
                    // Shows the popup at the lowest removed bubble found above, or at (0, 1) if
                    // there was none.
                    upEle.Initialize(new Vector3(_X, _Y));
                    upEle.Set(EndlessGameConfig.Combo, addScore);

                    if (CommonSetting.Instance.IsSound)
                    {
                        AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_combo"], this.gameContainer.gameObject.transform.position);
                    }
                }
            }
            #endregion

            #region 消除掉落方块
            // Falling bubbles are processed in the same pass as the removals above, with their own
            // timer and flags.
            if (FallList.Count > 0)
            {
                #region 记录掉落总得分
                if (!fireIronball)
                {
                    if (!getFallScore)
                    {
                        getFallScore = true;
                        var curScore = PlayerData.Instance.Score;
                        // Scored on the list size when the batch is first seen, before any entry
                        // has been removed.
                        var addScore = getscore.GetFallScore(FallList.Count);
                        PlayerData.Instance.Score = curScore + addScore;
                        bgScore = bgScore + addScore;
                    }
                }
                #endregion

                #region 连续掉落
                set_fall_t += Time.deltaTime;
                if (set_fall_t >= 0.04)
                {
                    //获取第一个连续
                    float firstOrder = -1;
                    // Scans from the end of the list. Each tick sets the last entry that is not
                    // yet falling to Fall and then breaks, so one bubble starts to fall per 0.04
                    // seconds.
                    int m = FallList.Count - 1;
                    for (; m >= 0; m--)
                    {
                        var bubble = FallList[m];
                        if (bubble.GetComponent<BubbleEle>().state != BubbleState.Fall)
                        {
                            if (firstOrder != -1 && bubble.GetComponent<BubbleEle>().newGridX == firstOrder)
                            {
                                set_fall_t = 0f;
                                bubble.GetComponent<BubbleEle>().state = BubbleState.Fall;
                            }
                            else if (firstOrder == -1)
                            {
                                firstOrder = bubble.GetComponent<BubbleEle>().newGridX;
                                set_fall_t = 0f;
                                bubble.GetComponent<BubbleEle>().state = BubbleState.Fall;
                                break;
                            }

                        }
                    }
                }

                // Walking backwards lets RemoveAt run inside the loop without shifting entries
                // that have not been visited yet.
                for (int i = FallList.Count - 1; i >= 0; i--)
                {
                    GameObject bubble = FallList[i];
                    if (bubble.GetComponent<BubbleEle>().state == BubbleState.Fall && (!bubble.gameObject.activeSelf))
                    {
                        if (CommonSetting.Instance.IsSound)
                        {
                            AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_fall"], FallList[i].transform.position);
                        }
                        //触发掉落消除事件得分
                        GameObject go = this.gameContainer.gameObject.AddGo("score", string.Empty);
                        ScoreUpEle upEle = go.AddComponent<ScoreUpEle>();
                        // The popup value depends on list position. For example, with
                        // totalFallCount 5, entry 4 shows 100 and entry 0 shows 500.
                        upEle.Initialize_BubbleScore((100 * (totalFallCount - i)).ToString(), FallList[i].transform.position);

                        // The object is destroyed after a one-second delay but leaves the list at
                        // once, so later passes do not process it again.
                        Destroy(FallList[i], 1f);
                        FallList.RemoveAt(i);
                    }
                }
                #endregion
            }
            else
            {
                #region 开火记录一次消除总散落计数
                // Deferred iron-ball scoring for falls, paid once because totalFallCount is
                // cleared right after.
                if (fireIronball && (this.totalFallCount > 0))
                {
                    var curScore = PlayerData.Instance.Score;
                    var addScore = getscore.GetFallScore(this.totalFallCount);
                    PlayerData.Instance.Score = curScore + addScore;
                    bgScore = bgScore + addScore;
                }
                this.totalFallCount = 0;
                getFallScore = false;
                #endregion
            }
            #endregion
        }

        #endregion

        #region 消除掉落方块
        /// <summary>
        /// A lighter pass over FallList with no scoring, popups or sound. Each call sets the first
        /// entry that is not yet falling to Fall, scanning from the front, and does not wait for
        /// the 0.04-second gate.
        /// </summary>
        private void RemoveFallBubble()
        {
            if (FallList.Count > 0)
            {
                set_fall_t += Time.deltaTime;
                //获取第一个连续
                float firstOrder = -1;
                for (int m = 0; m < FallList.Count; m++)
                {
                    var bubble = FallList[m];
                    if (bubble.GetComponent<BubbleEle>().state != BubbleState.Fall)
                    {
                        if (firstOrder != -1 && bubble.GetComponent<BubbleEle>().newGridX == firstOrder)
                        {
                            set_fall_t = 0f;
                            bubble.GetComponent<BubbleEle>().state = BubbleState.Fall;
                        }
                        else if (firstOrder == -1)
                        {
                            firstOrder = bubble.GetComponent<BubbleEle>().newGridX;
                            set_fall_t = 0f;
                            bubble.GetComponent<BubbleEle>().state = BubbleState.Fall;
                            break;
                        }
                    }
                }

                // Any inactive entry is removed here whatever its state, and its object is
                // destroyed after one second.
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

        #endregion

        #region 炸弹消除一条线

        //炸弹消除-从外向里消除--六个角+中心点
        private List<GameObject> RemoveNearBombBubble(GameObject bombSprite)
        {
            // This local list shadows the field of the same name, so the result is separate from
            // the list RemoveDisBubble works through.
            List<GameObject> RemoveList = new List<GameObject>();

            //判断边界
            int GridX = bombSprite.GetComponent<BubbleEle>().newGridX;
            int GridY = bombSprite.GetComponent<BubbleEle>().gridY;
            // newGridX is the first index of ExsitBubble and is bounded by GRID_Y_SIZE. gridY is
            // the second index and is bounded by GRID_X_SIZE. Row 0, the last row and column 0 get
            // their own branches, so no index outside the grid is read.
            if (bombSprite.GetComponent<BubbleEle>().newGridX > 0 && bombSprite.GetComponent<BubbleEle>().newGridX < GRID_Y_SIZE - 1)
            {
                // Interior cell: rows on both sides and columns to the left exist. The tests that
                // follow only guard the right edge and the second ring.
                if (bombSprite.GetComponent<BubbleEle>().gridY > 0 && bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE)
                {
                    // Neighbours depend on row parity. Even rows see columns Y-1 and Y in the rows
                    // next to them, while odd rows see Y and Y+1. For example, a bomb at row 4,
                    // column 3 takes (3,2), (3,3), (4,2), (4,4), (5,2) and (5,3) as its first
                    // ring.
                    if (bombSprite.GetComponent<BubbleEle>().newGridX % 2 == 0)
                    {
                        RemoveList.Add(ExsitBubble[GridX - 1][GridY - 1]);
                        RemoveList.Add(ExsitBubble[GridX - 1][GridY]);
                        RemoveList.Add(ExsitBubble[GridX][GridY - 1]);
                        //最靠右的一组特殊处理
                        if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                        {
                            RemoveList.Add(ExsitBubble[GridX][GridY + 1]);
                        }

                        RemoveList.Add(ExsitBubble[GridX + 1][GridY - 1]);
                        RemoveList.Add(ExsitBubble[GridX + 1][GridY]);


                        //第二圈
                        if (bombSprite.GetComponent<BubbleEle>().newGridX > 1)
                        {
                            RemoveList.Add(ExsitBubble[GridX - 2][GridY - 1]);
                            RemoveList.Add(ExsitBubble[GridX - 2][GridY]);
                            if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                            {
                                RemoveList.Add(ExsitBubble[GridX - 2][GridY + 1]);
                            }
                        }
                        if (bombSprite.GetComponent<BubbleEle>().newGridX < GRID_Y_SIZE - 2)
                        {

                            RemoveList.Add(ExsitBubble[GridX + 2][GridY - 1]);
                            RemoveList.Add(ExsitBubble[GridX + 2][GridY]);
                            if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                            {
                                RemoveList.Add(ExsitBubble[GridX + 2][GridY + 1]);
                            }
                        }
                        if (bombSprite.GetComponent<BubbleEle>().gridY > 1)
                        {
                            RemoveList.Add(ExsitBubble[GridX - 1][GridY - 2]);
                            RemoveList.Add(ExsitBubble[GridX][GridY - 2]);

                        }
                        if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 2)
                        {
                            RemoveList.Add(ExsitBubble[GridX - 1][GridY + 2]);
                            RemoveList.Add(ExsitBubble[GridX][GridY + 2]);
                        }
                        if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                        {
                            RemoveList.Add(ExsitBubble[GridX - 1][GridY + 1]);
                            RemoveList.Add(ExsitBubble[GridX + 1][GridY + 1]);
                        }
                    }
                    else
                    {
                        //奇数列的问题
                        if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                        {
                            RemoveList.Add(ExsitBubble[GridX - 1][GridY]);
                            RemoveList.Add(ExsitBubble[GridX - 1][GridY + 1]);
                            RemoveList.Add(ExsitBubble[GridX][GridY - 1]);
                            RemoveList.Add(ExsitBubble[GridX][GridY + 1]);
                            RemoveList.Add(ExsitBubble[GridX + 1][GridY]);
                            RemoveList.Add(ExsitBubble[GridX + 1][GridY + 1]);
                            if (bombSprite.GetComponent<BubbleEle>().newGridX > 1)
                            {
                                RemoveList.Add(ExsitBubble[GridX - 2][GridY - 1]);
                                RemoveList.Add(ExsitBubble[GridX - 2][GridY]);
                                RemoveList.Add(ExsitBubble[GridX - 2][GridY + 1]);
                            }
                            if (bombSprite.GetComponent<BubbleEle>().newGridX < GRID_Y_SIZE - 2)
                            {
                                RemoveList.Add(ExsitBubble[GridX + 2][GridY - 1]);
                                RemoveList.Add(ExsitBubble[GridX + 2][GridY]);
                                RemoveList.Add(ExsitBubble[GridX + 2][GridY + 1]);
                            }
                            RemoveList.Add(ExsitBubble[GridX - 1][GridY - 1]);
                            RemoveList.Add(ExsitBubble[GridX + 1][GridY - 1]);
                            if (bombSprite.GetComponent<BubbleEle>().gridY > 1)
                            {
                                RemoveList.Add(ExsitBubble[GridX][GridY - 2]);
                            }
                            if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 2)
                            {
                                RemoveList.Add(ExsitBubble[GridX - 1][GridY + 2]);
                                RemoveList.Add(ExsitBubble[GridX][GridY + 2]);
                                RemoveList.Add(ExsitBubble[GridX + 1][GridY + 2]);
                            }
                        }
                        else
                        {
                            //奇数列的问题
                            RemoveList.Add(ExsitBubble[GridX - 1][GridY]);
                            RemoveList.Add(ExsitBubble[GridX - 1][GridY + 1]);
                            RemoveList.Add(ExsitBubble[GridX][GridY - 1]);
                            RemoveList.Add(ExsitBubble[GridX + 1][GridY]);
                            RemoveList.Add(ExsitBubble[GridX + 1][GridY + 1]);
                            if (bombSprite.GetComponent<BubbleEle>().newGridX > 1)
                            {
                                RemoveList.Add(ExsitBubble[GridX - 2][GridY - 1]);
                                RemoveList.Add(ExsitBubble[GridX - 2][GridY]);
                            }
                            if (bombSprite.GetComponent<BubbleEle>().newGridX < GRID_Y_SIZE - 2)
                            {
                                RemoveList.Add(ExsitBubble[GridX + 2][GridY - 1]);
                                RemoveList.Add(ExsitBubble[GridX + 2][GridY]);
                            }
                            RemoveList.Add(ExsitBubble[GridX][GridY - 2]);
                            RemoveList.Add(ExsitBubble[GridX - 1][GridY - 1]);
                            RemoveList.Add(ExsitBubble[GridX + 1][GridY - 1]);
                        }
                    }
                }
                else if (bombSprite.GetComponent<BubbleEle>().gridY == 0)
                {
                    if (bombSprite.GetComponent<BubbleEle>().newGridX % 2 == 0)
                    {
                        RemoveList.Add(ExsitBubble[GridX - 1][GridY]);
                        RemoveList.Add(ExsitBubble[GridX][GridY + 1]);
                        RemoveList.Add(ExsitBubble[GridX + 1][GridY]);
                        //第二圈
                        if (bombSprite.GetComponent<BubbleEle>().newGridX > 1)
                        {
                            RemoveList.Add(ExsitBubble[GridX - 2][GridY]);
                            RemoveList.Add(ExsitBubble[GridX - 2][GridY + 1]);
                        }
                        if (bombSprite.GetComponent<BubbleEle>().newGridX < GRID_Y_SIZE - 2)
                        {
                            RemoveList.Add(ExsitBubble[GridX + 2][GridY]);
                            RemoveList.Add(ExsitBubble[GridX + 2][GridY + 1]);
                        }
                        RemoveList.Add(ExsitBubble[GridX][GridY + 2]);
                        RemoveList.Add(ExsitBubble[GridX - 1][GridY + 1]);
                        RemoveList.Add(ExsitBubble[GridX + 1][GridY + 1]);
                    }
                    else
                    {
                        RemoveList.Add(ExsitBubble[GridX - 1][GridY]);
                        RemoveList.Add(ExsitBubble[GridX - 1][GridY + 1]);
                        RemoveList.Add(ExsitBubble[GridX][GridY + 1]);
                        RemoveList.Add(ExsitBubble[GridX + 1][GridY]);
                        RemoveList.Add(ExsitBubble[GridX + 1][GridY + 1]);
                        //第二圈
                        if (bombSprite.GetComponent<BubbleEle>().newGridX > 1)
                        {
                            RemoveList.Add(ExsitBubble[GridX - 2][GridY]);
                            RemoveList.Add(ExsitBubble[GridX - 2][GridY + 1]);
                        }
                        if (bombSprite.GetComponent<BubbleEle>().newGridX < GRID_Y_SIZE - 2)
                        {
                            RemoveList.Add(ExsitBubble[GridX + 2][GridY]);
                            RemoveList.Add(ExsitBubble[GridX + 2][GridY + 1]);
                        }
                        RemoveList.Add(ExsitBubble[GridX][GridY + 2]);
                        RemoveList.Add(ExsitBubble[GridX - 1][GridY + 2]);
                        RemoveList.Add(ExsitBubble[GridX + 1][GridY + 2]);
                    }
                }
            }
            else if (bombSprite.GetComponent<BubbleEle>().newGridX == 0)
            {
                if (bombSprite.GetComponent<BubbleEle>().gridY > 0 && bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE)
                {
                    RemoveList.Add(ExsitBubble[GridX][GridY - 1]);
                    if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                    {
                        RemoveList.Add(ExsitBubble[GridX][GridY + 1]);
                    }

                    RemoveList.Add(ExsitBubble[GridX + 1][GridY - 1]);
                    RemoveList.Add(ExsitBubble[GridX + 1][GridY]);
                    RemoveList.Add(ExsitBubble[GridX + 2][GridY - 1]);
                    RemoveList.Add(ExsitBubble[GridX + 2][GridY]);
                    if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                    {
                        RemoveList.Add(ExsitBubble[GridX + 2][GridY + 1]);
                    }
                    if (bombSprite.GetComponent<BubbleEle>().gridY > 1)
                    {
                        RemoveList.Add(ExsitBubble[GridX][GridY - 2]);
                        RemoveList.Add(ExsitBubble[GridX + 1][GridY - 2]);
                    }
                    if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 2)
                    {
                        RemoveList.Add(ExsitBubble[GridX][GridY + 2]);
                    }
                    //这一组少一个元素
                    if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                    {
                        RemoveList.Add(ExsitBubble[GridX + 1][GridY + 1]);
                    }
                }
                else
                {
                    RemoveList.Add(ExsitBubble[GridX][GridY + 1]);
                    RemoveList.Add(ExsitBubble[GridX + 1][GridY]);
                    RemoveList.Add(ExsitBubble[GridX][GridY + 2]);
                    RemoveList.Add(ExsitBubble[GridX + 1][GridY + 1]);
                    RemoveList.Add(ExsitBubble[GridX + 2][GridY]);
                    RemoveList.Add(ExsitBubble[GridX + 2][GridY + 1]);
                }
            }
            else if (bombSprite.GetComponent<BubbleEle>().gridY > 0 && bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE)
            {
                RemoveList.Add(ExsitBubble[GridX][GridY - 1]);
                if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                {
                    RemoveList.Add(ExsitBubble[GridX][GridY + 1]);
                }

                RemoveList.Add(ExsitBubble[GridX - 1][GridY - 1]);
                RemoveList.Add(ExsitBubble[GridX - 1][GridY]);
                RemoveList.Add(ExsitBubble[GridX - 2][GridY - 1]);
                RemoveList.Add(ExsitBubble[GridX - 2][GridY]);
                if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                {
                    RemoveList.Add(ExsitBubble[GridX - 2][GridY + 1]);
                }
                if (bombSprite.GetComponent<BubbleEle>().gridY > 1)
                {
                    RemoveList.Add(ExsitBubble[GridX][GridY - 2]);
                    RemoveList.Add(ExsitBubble[GridX - 1][GridY - 2]);
                }
                if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 2)
                {
                    RemoveList.Add(ExsitBubble[GridX][GridY + 2]);
                }
                //这一组少一个元素
                if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                {
                    RemoveList.Add(ExsitBubble[GridX - 1][GridY + 1]);
                }
            }
            else
            {
                RemoveList.Add(ExsitBubble[GridX][GridY + 1]);
                RemoveList.Add(ExsitBubble[GridX - 1][GridY]);
                RemoveList.Add(ExsitBubble[GridX][GridY + 2]);
                RemoveList.Add(ExsitBubble[GridX - 1][GridY + 1]);
                RemoveList.Add(ExsitBubble[GridX - 2][GridY]);
                RemoveList.Add(ExsitBubble[GridX - 2][GridY + 1]);
            }
            // The bomb's own cell is added last, in every branch.
            RemoveList.Add(ExsitBubble[GridX][GridY]);
            return RemoveList;
        }

        #endregion

        #region Bubble初始化--ReadyGo--AddBubbleEffect
        /// <summary>
        /// Guarded by isReadyGoPlay, so a call during the animation does nothing. The banner grows
        /// from 0 to 1.2 over 0.4 seconds, shrinks to 0.9 over the next 0.1 seconds, and holds
        /// until about one second has passed before ReadyGoPlayComplete runs.
        /// </summary>
        public void ReadyGoPlay()
        {
            if (this.isReadyGoPlay)
                return;
            this.ReadyGo.transform.localScale = new Vector3(0, 0, 1);
            this.ReadyGo.transform.DOScale(1.2f, 0.4f);
            this.ReadyGo.transform.DOScale(0.9f, 0.1f).SetDelay(0.4f);
            this.ReadyGo.transform.DOScale(0.9f, 0.5f).SetDelay(0.5f).OnComplete(ReadyGoPlayComplete);
            this.isReadyGoPlay = true;
        }

        /// <summary>
        /// Hides the banner and moves the game into the Playing state. It also clears the guard, so
        /// the banner can be played again.
        /// </summary>
        private void ReadyGoPlayComplete()
        {
            this.isReadyGoPlay = false;
            ReadyGo.gameObject.SetActive(false);
            EndlessGameConfig.gameState = GameState.Playing;
        }

        /// <summary>
        /// Repeated calls move the queued bubble, nextSprite, into the launcher. The first call of
        /// a cycle, gated by hasPlayOnce, starts the throw animation and the bubble's effect. Later
        /// calls wait until the effect is over or the bubble is Idle, then create the launcher
        /// bubble and reset the flags.
        /// </summary>
        private void AddBubbleEffect()
        {
            if (!addBubble)
            {
                addBubble = true;
            }
            if (!playAddEffect)
            {
                playAddEffect = true;
            }
            if (!this.hasPlayOnce)
            {
                this.hasPlayOnce = true;

                // Idle leads to Throw and Nervous leads to NervousThrow. In any other state the
                // character's animation is left unchanged.
                if (this.rolePlayEle.CurrentState == RoundyState.Idle && (this.rolePlayEle.CurrentState != RoundyState.Throw) && (this.rolePlayEle.CurrentState != RoundyState.NervousThrow))
                {
                    this.rolePlayEle.ChangeStyle(RoundyState.Throw);
                }
                else if (this.rolePlayEle.CurrentState == RoundyState.Nervous && (this.rolePlayEle.CurrentState != RoundyState.Throw) && (this.rolePlayEle.CurrentState != RoundyState.NervousThrow))
                {
                    this.rolePlayEle.ChangeStyle(RoundyState.NervousThrow);
                }

                // hasPlayedEffect makes sure the Effect state is started once per cycle, even if
                // the bubble has not entered it yet.
                if (!nextSprite.GetComponent<BubbleEle>().effectPlayOver && nextSprite.GetComponent<BubbleEle>().state != BubbleState.Effect && (!hasPlayedEffect))
                {
                    hasPlayedEffect = true;
                    nextSprite.GetComponent<BubbleEle>().ChangeState(BubbleState.Effect);
                }
            }
            if (playAddEffect)
            {
                // The swap waits for the effect to finish. A bubble that is Idle is swapped at
                // once.
                if (nextSprite.GetComponent<BubbleEle>().effectPlayOver || nextSprite.GetComponent<BubbleEle>().state == BubbleState.Idle)
                {
                    playerSprite = (GameObject)GameObject.Instantiate(Res.GameObjects["Bubble"]);
                    var eleComponent = playerSprite.GetComponent<BubbleEle>();
                    // Grid coordinates of -1 mark a bubble that is in the launcher and not yet on
                    // the grid. It copies the queued bubble's kind and takes the current aim
                    // angle.
                    eleComponent.Initialize(-1, -1, nextSprite.GetComponent<BubbleEle>().kind, false, false, false);
                    playerSprite.GetComponent<BubbleEle>().MoveAngle = angle;

                    this.gameContainer.gameObject.AddGo(playerSprite, "Bubble_Cur", string.Empty);

                    playerSprite.transform.localPosition = BubbleEle.curBublePosition;
                    if (drawLineOfSight)
                    {
                        this.batteryPlayLineVEle.SetColor(playerSprite.GetComponent<BubbleEle>().kind);
                    }
                    //播完特效后死亡
                    nextSprite.gameObject.SetActive(false);
                    Destroy(nextSprite);

                    // All cycle flags are cleared so the next call starts over. Because nextSprite
                    // is set to null here, it must be assigned again before the next call reads
                    // it.
                    addFirstRow = false;
                    nextSprite = null;
                    hasPlayedEffect = false;
                    playAddEffect = false;
                    addBubble = false;
                    hasPlayOnce = false;
                    this.batteryVGo.SetActive(true);

                    // The launcher indicator is shown again and recoloured to match the new
                    // bubble's kind.
                    this.batteryVGo.GetComponent<BatteryPlayVEle>().SetColor(eleComponent.kind);
                }
            }
        }

        #endregion
    }
}
