/*
 * Drives the per-frame removal of matched and detached bubbles on the classic save-game board, and
 * awards the score for them. RemoveDisBubble drains RemoveList and FallList a little each call, on
 * 0.04-second timers, and marks bubbles Disappar or Fall. It deletes them from the lists once
 * their objects go inactive, and shows score popups, combo popups and sounds. Flag and counter
 * fields carry scoring state across frames, and the lists being empty is what resets them. Bubbles
 * carrying a roundy go through RoundySave, whose landing callback adds a flat bonus.
 * RemoveNearBombBubble collects the cells around a bomb, and the sponge helpers lower the water
 * target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Component.Page
{
    //经典的bubbles游戏界面
    public partial class ClassicSaveGamePage : BaseGamePage
    {
        /// <summary>
        /// Call once per frame, because it accumulates Time.deltaTime into set_t and set_fall_t, so
        /// a group takes several calls to play out. Removal is handled first, then the combo bonus,
        /// then falling bubbles. Each section resets its own flags and counters only on a call
        /// where its list is empty.
        /// </summary>
        private void RemoveDisBubble()
        {
            // These start at (0, 1), so the combo popup appears at that point when no removed
            // bubble lies below y = 1.
            var newPositionX = 0f;
            var lastPositionY = 1f;
            if (RemoveList.Count > 0)
            {
                // Without the iron ball, the shoot score for the whole batch is granted once, and
                // getRemoveScore blocks repeats until RemoveList empties. Money bubbles and roundy
                // carriers are excluded from the count.
                if (fireIronball == false && !getRemoveScore)
                {
                    getRemoveScore = true;
                    var score = CurSceneLevelData.Score;
                    var addScore = getscore.GetShootScore(RemoveList.Where(b => b.GetComponent<BubbleEle>().kind != BubbleKind.Money && b.GetComponent<BubbleEle>().IsHaveRoundy == false).Count());
                    CurSceneLevelData.Score = score + addScore;
                    bgScore += addScore;
                }
                // Keeps the x and y of the lowest removed bubble, used later to place the combo
                // popup.
                foreach (var go in RemoveList)
                {
                    if (go.transform.position.y < lastPositionY)
                    {
                        newPositionX = go.transform.position.x;
                        lastPositionY = go.transform.position.y;
                    }
                }
                // Every 0.04 s this pops one group: money bubbles met on the way vanish at once,
                // and the first bubble not yet Disappar, together with all later entries sharing
                // its orderIndex, is popped before the loop breaks.
                set_t += Time.deltaTime;
                if (set_t >= 0.04f)
                {
                    for (var i = 0; i < RemoveList.Count; i++)
                    {
                        if (RemoveList[i] != null && RemoveList[i].GetComponent<BubbleEle>().kind == BubbleKind.Money)
                        {
                            RemoveList[i].GetComponent<BubbleEle>().state = BubbleState.Disappar;
                        }
                        else if (RemoveList[i].GetComponent<BubbleEle>().state != BubbleState.Disappar)
                        {
                            // Partners with the same orderIndex disappear in the same tick. Each
                            // non-roundy partner bumps removeCountOnFire, so its popup shows the
                            // score for that running count. For example, the third bubble popped
                            // in a shot shows GetRemoveScoreByCount(3).
                            for (var j = i + 1; j < RemoveList.Count; j++)
                            {
                                if (RemoveList[i].GetComponent<BubbleEle>().orderIndex ==
                                    RemoveList[j].GetComponent<BubbleEle>().orderIndex)
                                {
                                    RemoveList[j].GetComponent<BubbleEle>().state = BubbleState.Disappar;
                                    // A roundy carrier spawns a saved-roundy effect instead of a
                                    // score popup and is not counted in removeCountOnFire.
                                    if (RemoveList[j].GetComponent<BubbleEle>().IsHaveRoundy)
                                        RoundySave(RemoveList[j].transform.position);
                                    if (RemoveList[j].GetComponent<BubbleEle>().IsHaveRoundy == false)
                                    {
                                        removeCountOnFire++;
                                        var popUp = gameContainer.gameObject.AddGo("score")
                                            .AddComponent(typeof(ScoreUpEle)) as ScoreUpEle;
                                        popUp.Initialize_BubbleScore(
                                            getscore.GetRemoveScoreByCount(removeCountOnFire).ToString(),
                                            RemoveList[j].transform.position);
                                    }
                                }
                            }
                            // The leading bubble is counted after its partners, so its popup shows
                            // the highest count of the group.
                            if (RemoveList[i].GetComponent<BubbleEle>().IsHaveRoundy == false)
                            {
                                removeCountOnFire++;
                                var popUp = gameContainer.gameObject.AddGo("score")
                                    .AddComponent(typeof(ScoreUpEle)) as ScoreUpEle;
                                popUp.Initialize_BubbleScore(
                                    getscore.GetRemoveScoreByCount(removeCountOnFire).ToString(),
                                    RemoveList[i].transform.position);
                            }
                            // Resetting the timer here, and not after money-only ticks, means the
                            // next group waits a full 0.04 s after this one.
                            set_t = 0f;
                            RemoveList[i].GetComponent<BubbleEle>().state = BubbleState.Disappar;
                            if (RemoveList[i].GetComponent<BubbleEle>().IsHaveRoundy)
                                RoundySave(RemoveList[i].transform.position);
                            break;
                        }
                    }
                }
                // Only entries that are Disappar and whose object has already gone inactive are
                // dropped and destroyed, so the list keeps a bubble until its disappear animation
                // has turned it off.
                for (var i = 0; i < RemoveList.Count; i++)
                {
                    var go = RemoveList[i];
                    if (go.GetComponent<BubbleEle>().state == BubbleState.Disappar && go.activeSelf == false)
                    {
                        RemoveList.RemoveAt(i);
                        Destroy(go);
                    }
                }
                // With the iron ball, score is granted as the count grows. GetShootScore receives
                // the new total and the amount already paid, and removeCountHaveGotScore then
                // catches up so the same removals are not paid twice.
                if (fireIronball && removeCountHaveGotScore < removeCountOnFire)
                {
                    var score = getscore.GetShootScore(removeCountOnFire, removeCountHaveGotScore);
                    CurSceneLevelData.Score = CurSceneLevelData.Score + score;
                    bgScore += score;
                    removeCountHaveGotScore = removeCountOnFire;
                }
            }
            else
            {
                // Once RemoveList is empty, an iron-ball shot is paid once more from its counters,
                // and then all removal counters and the one-shot flag are cleared for the next
                // shot.
                if (fireIronball && removeCountOnFire > 0)
                {
                    var score = getscore.GetShootScore(removeCountOnFire, removeCountHaveGotScore);
                    CurSceneLevelData.Score = CurSceneLevelData.Score + score;
                    bgScore += score;
                }
                removeCountHaveGotScore = 0;
                removeCountOnFire = 0;
                getRemoveScore = false;
            }
            // isCombo is consumed here, so each set of the flag produces one combo award. The
            // combo count is copied from SaveGameConfig into getscore before GetComboScore reads
            // it.
            if (isCombo)
            {
                isCombo = false;
                var score = CurSceneLevelData.Score;

                getscore.Combo = SaveGameConfig.Combo;
                var addScore = getscore.GetComboScore();
                CurSceneLevelData.Score = score + addScore;
                bgScore += addScore;
                // The score is added even at zero combo, but the popup and sound appear only for a
                // positive combo.
                if (SaveGameConfig.Combo > 0)
                {
                    var popup = frontContainer.gameObject.AddGo("ComboUp").AddComponent(typeof(ComboUpEle)) as ComboUpEle;
                    // Uses the lowest removed bubble found above, or (0, 1) when RemoveList was
                    // empty on this call.
                    popup.Initialize(new Vector3(newPositionX, lastPositionY));
                    popup.Set(SaveGameConfig.Combo, addScore);
                    if (CommonSetting.Instance.IsSound)
                        AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_combo"], gameContainer.gameObject.transform.position);
                }
            }
            // Falling bubbles follow the same pattern as removals: a one-shot score without the
            // iron ball, then a timed release and a cleanup pass.
            if (FallList.Count > 0)
            {
                if (fireIronball == false && !getFallScore)
                {
                    getFallScore = true;
                    var score = CurSceneLevelData.Score;
                    // Only bubbles without a roundy count toward the fall score.
                    var addScore = getscore.GetFallScore(FallList.Where(b => b.GetComponent<BubbleEle>().IsHaveRoundy == false).Count());
                    CurSceneLevelData.Score = score + addScore;
                    bgScore += addScore;
                }
                set_fall_t += Time.deltaTime;
                // The scan runs from the end of FallList. The first bubble not yet falling sets
                // startX and starts falling, and the loop then breaks, so each 0.04 s tick
                // releases one bubble.
                if (set_fall_t >= 0.04)
                {
                    var startX = -1f;
                    for (var i = FallList.Count - 1; i >= 0; i--)
                    {
                        if (FallList[i].GetComponent<BubbleEle>().state != BubbleState.Fall)
                            if (startX != -1f && FallList[i].GetComponent<BubbleEle>().newGridX == startX)
                            {
                                set_fall_t = 0f;
                                FallList[i].GetComponent<BubbleEle>().state = BubbleState.Fall;
                                // Sponges are switched to their water-dropping mode here. Roundy
                                // carriers spawn a saved roundy, and are then hidden, destroyed
                                // and taken out of the list straight away.
                                EspecialFallBubble(FallList[i]);
                                if (FallList[i].GetComponent<BubbleEle>().IsHaveRoundy)
                                {
                                    FallList[i].gameObject.SetActive(false);
                                    Destroy(FallList[i]);
                                    FallList[i] = null;
                                    FallList.RemoveAt(i);
                                }
                            }
                            else if (startX == -1f)
                            {
                                // startX holds the grid row index newGridX of the released bubble,
                                // and -1 marks that none has been chosen yet.
                                startX = FallList[i].GetComponent<BubbleEle>().newGridX;
                                set_fall_t = 0f;
                                FallList[i].GetComponent<BubbleEle>().state = BubbleState.Fall;
                                EspecialFallBubble(FallList[i]);
                                if (FallList[i].GetComponent<BubbleEle>().IsHaveRoundy)
                                {
                                    FallList[i].gameObject.SetActive(false);
                                    Destroy(FallList[i]);
                                    FallList[i] = null;
                                    FallList.RemoveAt(i);
                                }
                                break;
                            }
                    }
                }
                // Walks backwards, so RemoveAt(i) does not shift entries that are still to be
                // visited.
                for (var i = FallList.Count - 1; i >= 0; i--)
                {
                    if (FallList[i].GetComponent<BubbleEle>().state == BubbleState.Fall)
                        if (!FallList[i].gameObject.activeSelf)
                        {
                            if (CommonSetting.Instance.IsSound)
                                AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_fall"], FallList[i].transform.position);
                            var popUp = gameContainer.gameObject.AddGo("score")
                                .AddComponent(typeof(ScoreUpEle)) as ScoreUpEle;
                            // The popup value depends on the position in the list. With
                            // totalFallCount = 5, the entry at index 4 shows 100 and the one at
                            // index 0 shows 500.
                            popUp.Initialize_BubbleScore((100 * (totalFallCount - i)).ToString(),
                                FallList[i].transform.position);
                            // Destruction is delayed by 1 second, while the entry leaves the list
                            // at once.
                            Destroy(FallList[i], 1f);
                            FallList.RemoveAt(i);
                        }
                        else if (FallList[i].gameObject.GetComponent<BubbleEle>().IsSpongeFall
                            && FallList[i].gameObject.GetComponent<BubbleEle>().IsSpongeUnderWater)
                        {
                            // A sponge that has reached the water is scored and taken off the
                            // list, but not destroyed here.
                            var popUp = gameContainer.gameObject.AddGo("score")
                                .AddComponent(typeof(ScoreUpEle)) as ScoreUpEle;
                            popUp.Initialize_BubbleScore((100 * (totalFallCount - i)).ToString(),
                                FallList[i].transform.position);
                            FallList.RemoveAt(i);
                        }
                }
                // With the iron ball, fall score is paid on the difference between totalFallCount
                // and the amount already paid, the same way as for removals.
                if (fireIronball && fallCountHaveGotScore < totalFallCount)
                {
                    var score = getscore.GetFallScore(totalFallCount, fallCountHaveGotScore);
                    CurSceneLevelData.Score = CurSceneLevelData.Score + score;
                    bgScore += score;
                    fallCountHaveGotScore = totalFallCount;
                }
            }
            else
            {
                // When FallList empties, any unpaid iron-ball fall score is settled, and the fall
                // counters and the one-shot flag are reset.
                if (fireIronball && fallCountHaveGotScore < totalFallCount)
                {
                    var score = CurSceneLevelData.Score;
                    var addScore = getscore.GetFallScore(totalFallCount, fallCountHaveGotScore);
                    CurSceneLevelData.Score = score + addScore;
                    bgScore += addScore;
                }
                fallCountHaveGotScore = 0;
                totalFallCount = 0;
                getFallScore = false;
            }
        }

        /// <summary>
        /// Null input does nothing. A sponge bonus is granted only once per bubble because
        /// HasGetBonus is set here.
        /// </summary>
        private void EspecialFallBubble(GameObject bubble)
        {
            if (bubble != null)
            {
                // A roundy is rescued here only if the bubble did not take the sponge branch.
                if (bubble.GetComponent<BubbleEle>().HasGetBonus == false
                    && bubble.GetComponent<BubbleEle>().ObstacleEnabled
                    && bubble.GetComponent<BubbleEle>().kind == BubbleKind.Sponge)
                {
                    bubble.GetComponent<BubbleEle>().HasGetBonus = true;
                    bubble.GetComponent<BubbleEle>().IsSpongeFall = true;
                    bubble.GetComponent<BubbleEle>().IsSpongeUnderWater = false;
                    // The sponge gets DownWaterAction as its callback and moves to frontContainer
                    // at depth 101, so it is drawn over the board while it falls.
                    bubble.GetComponent<BubbleEle>().SpongeFallWaterAction = DownWaterAction;
                    bubble.transform.parent = this.frontContainer.transform;
                    bubble.GetComponent<BubbleEle>().BubbleSprite.depth = 101;
                }
                else if (bubble.GetComponent<BubbleEle>().IsHaveRoundy)
                {
                    RoundySave(bubble.transform.position);
                }
            }
        }

        /// <summary>
        /// Moves the water target height by the sponge adjustment's y.
        /// </summary>
        public void DownWaterAction()
        {
            var tarHeight = SaveGameConfig.SR_WaterTarHeight + SaveGameConfig.SR_SpongeAdjustPosition.y;
            // If the result would fall below -308, the method returns without writing, so the
            // stored target stays where it was. For example, a target of -300 with an adjustment
            // of -10 gives -310, and nothing changes.
            if (tarHeight < -308)
            {
                tarHeight = -308;
                return;
            }
            SaveGameConfig.SR_WaterTarHeight = tarHeight;
        }


        /// <summary>
        /// The game-over version of the fall pass has no scoring, sound or timer check. Each call
        /// starts the first bubble in the list that is not yet falling.
        /// </summary>
        private void RemoveGameOverFallBubble()
        {
            if (FallList.Count > 0)
            {
                set_fall_t += Time.deltaTime;
                var startX = -1f;
                // The scan runs forward and breaks right after startX is set, so one bubble is
                // released per call.
                for (var i = 0; i < FallList.Count; i++)
                {
                    if (FallList[i].GetComponent<BubbleEle>().state != BubbleState.Fall)
                        if (startX != -1f && FallList[i].GetComponent<BubbleEle>().newGridX == startX)
                        {
                            set_fall_t = 0f;
                            FallList[i].GetComponent<BubbleEle>().state = BubbleState.Fall;
                        }
                        else if (startX == -1f)
                        {
                            startX = FallList[i].GetComponent<BubbleEle>().newGridX;
                            set_fall_t = 0f;
                            FallList[i].GetComponent<BubbleEle>().state = BubbleState.Fall;
                            break;
                        }
                }
                // Inactive entries are destroyed after a 1-second delay and dropped from the list.
                for (var i = 0; i < FallList.Count; i++)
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
        /// Returns the ExsitBubble entries in a two-ring area around the bomb, followed by the
        /// bomb's own cell. The first index is the row newGridX, bounded by GRID_Y_SIZE, and the
        /// second is the column gridY, bounded by GRID_X_SIZE. Cells are read without any check of
        /// their contents.
        /// </summary>
        private List<GameObject> RemoveNearBombBubble(GameObject bombSprite)
        {
            var list = new List<GameObject>();
            int gridX = bombSprite.GetComponent<BubbleEle>().newGridX, gridY = bombSprite.GetComponent<BubbleEle>().gridY;
            // This branch handles an interior row. The first row is handled by the newGridX == 0
            // branch, and the last row by the final else.
            if (bombSprite.GetComponent<BubbleEle>().newGridX > 0
                && bombSprite.GetComponent<BubbleEle>().newGridX < GRID_Y_SIZE - 1)
            {
                // A column outside 0 to GRID_X_SIZE - 1 adds no neighbours, only the bomb's own
                // cell at the end.
                if (bombSprite.GetComponent<BubbleEle>().gridY > 0
                    && bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE)
                {
                    // Rows are offset by parity: an even row touches columns gridY - 1 and gridY
                    // in the rows next to it, while an odd row touches gridY and gridY + 1. Each
                    // entry beyond the first ring is added only when its row or column bound check
                    // passes.
                    if (bombSprite.GetComponent<BubbleEle>().newGridX % 2 == 0)
                    {
                        list.Add(ExsitBubble[gridX - 1][gridY - 1]);
                        list.Add(ExsitBubble[gridX - 1][gridY]);
                        list.Add(ExsitBubble[gridX][gridY - 1]);
                        if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                        {
                            list.Add(ExsitBubble[gridX][gridY + 1]);
                        }
                        list.Add(ExsitBubble[gridX + 1][gridY - 1]);
                        list.Add(ExsitBubble[gridX + 1][gridY]);
                        if (bombSprite.GetComponent<BubbleEle>().newGridX > 1)
                        {
                            list.Add(ExsitBubble[gridX - 2][gridY - 1]);
                            list.Add(ExsitBubble[gridX - 2][gridY]);
                            if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                            {
                                list.Add(ExsitBubble[gridX - 2][gridY + 1]);
                            }
                        }
                        if (bombSprite.GetComponent<BubbleEle>().newGridX < GRID_Y_SIZE - 2)
                        {
                            list.Add(ExsitBubble[gridX + 2][gridY - 1]);
                            list.Add(ExsitBubble[gridX + 2][gridY]);
                            if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                            {
                                list.Add(ExsitBubble[gridX + 2][gridY + 1]);
                            }
                        }
                        if (bombSprite.GetComponent<BubbleEle>().gridY > 1)
                        {
                            list.Add(ExsitBubble[gridX - 1][gridY - 2]);
                            list.Add(ExsitBubble[gridX][gridY - 2]);
                        }
                        if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 2)
                        {
                            list.Add(ExsitBubble[gridX - 1][gridY + 2]);
                            list.Add(ExsitBubble[gridX][gridY + 2]);
                        }
                        if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                        {
                            list.Add(ExsitBubble[gridX - 1][gridY + 1]);
                            list.Add(ExsitBubble[gridX + 1][gridY + 1]);
                        }
                    }
                    else if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                    {
                        // This is the odd row, and gridY < GRID_X_SIZE - 1 holds here, so column
                        // gridY + 1 is in range.
                        list.Add(ExsitBubble[gridX - 1][gridY]);
                        list.Add(ExsitBubble[gridX - 1][gridY + 1]);
                        list.Add(ExsitBubble[gridX][gridY - 1]);
                        list.Add(ExsitBubble[gridX][gridY + 1]);
                        list.Add(ExsitBubble[gridX + 1][gridY]);
                        list.Add(ExsitBubble[gridX + 1][gridY + 1]);
                        if (bombSprite.GetComponent<BubbleEle>().newGridX > 1)
                        {
                            list.Add(ExsitBubble[gridX - 2][gridY - 1]);
                            list.Add(ExsitBubble[gridX - 2][gridY]);
                            list.Add(ExsitBubble[gridX - 2][gridY + 1]);
                        }
                        if (bombSprite.GetComponent<BubbleEle>().newGridX < GRID_Y_SIZE - 2)
                        {
                            list.Add(ExsitBubble[gridX + 2][gridY - 1]);
                            list.Add(ExsitBubble[gridX + 2][gridY]);
                            list.Add(ExsitBubble[gridX + 2][gridY + 1]);
                        }
                        list.Add(ExsitBubble[gridX - 1][gridY - 1]);
                        list.Add(ExsitBubble[gridX + 1][gridY - 1]);
                        if (bombSprite.GetComponent<BubbleEle>().gridY > 1)
                        {
                            list.Add(ExsitBubble[gridX][gridY - 2]);
                        }
                        if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 2)
                        {
                            list.Add(ExsitBubble[gridX - 1][gridY + 2]);
                            list.Add(ExsitBubble[gridX][gridY + 2]);
                            list.Add(ExsitBubble[gridX + 1][gridY + 2]);
                        }
                    }
                    else
                    {
                        // This is the odd row in the last column, so no gridY + 1 or gridY + 2
                        // cells are read.
                        list.Add(ExsitBubble[gridX - 1][gridY]);
                        list.Add(ExsitBubble[gridX - 1][gridY + 1]);
                        list.Add(ExsitBubble[gridX][gridY - 1]);
                        list.Add(ExsitBubble[gridX + 1][gridY]);
                        list.Add(ExsitBubble[gridX + 1][gridY + 1]);
                        if (bombSprite.GetComponent<BubbleEle>().newGridX > 1)
                        {
                            list.Add(ExsitBubble[gridX - 2][gridY - 1]);
                            list.Add(ExsitBubble[gridX - 2][gridY]);
                        }
                        if (bombSprite.GetComponent<BubbleEle>().newGridX < GRID_Y_SIZE - 2)
                        {
                            list.Add(ExsitBubble[gridX + 2][gridY - 1]);
                            list.Add(ExsitBubble[gridX + 2][gridY]);
                        }
                        list.Add(ExsitBubble[gridX][gridY - 2]);
                        list.Add(ExsitBubble[gridX - 1][gridY - 1]);
                        list.Add(ExsitBubble[gridX + 1][gridY - 1]);
                    }
                }
                else if (bombSprite.GetComponent<BubbleEle>().gridY == 0)
                {
                    // This is the first column, so only cells at gridY and to its right are read.
                    if (bombSprite.GetComponent<BubbleEle>().newGridX % 2 == 0)
                    {
                        list.Add(ExsitBubble[gridX - 1][gridY]);
                        list.Add(ExsitBubble[gridX][gridY + 1]);
                        list.Add(ExsitBubble[gridX + 1][gridY]);
                        if (bombSprite.GetComponent<BubbleEle>().newGridX > 1)
                        {
                            list.Add(ExsitBubble[gridX - 2][gridY]);
                            list.Add(ExsitBubble[gridX - 2][gridY + 1]);
                        }
                        if (bombSprite.GetComponent<BubbleEle>().newGridX < GRID_Y_SIZE - 2)
                        {
                            list.Add(ExsitBubble[gridX + 2][gridY]);
                            list.Add(ExsitBubble[gridX + 2][gridY + 1]);
                        }
                        list.Add(ExsitBubble[gridX][gridY + 2]);
                        list.Add(ExsitBubble[gridX - 1][gridY + 1]);
                        list.Add(ExsitBubble[gridX + 1][gridY + 1]);
                    }
                    else
                    {
                        list.Add(ExsitBubble[gridX - 1][gridY]);
                        list.Add(ExsitBubble[gridX - 1][gridY + 1]);
                        list.Add(ExsitBubble[gridX][gridY + 1]);
                        list.Add(ExsitBubble[gridX + 1][gridY]);
                        list.Add(ExsitBubble[gridX + 1][gridY + 1]);
                        if (bombSprite.GetComponent<BubbleEle>().newGridX > 1)
                        {
                            list.Add(ExsitBubble[gridX - 2][gridY]);
                            list.Add(ExsitBubble[gridX - 2][gridY + 1]);
                        }
                        if (bombSprite.GetComponent<BubbleEle>().newGridX < GRID_Y_SIZE - 2)
                        {
                            list.Add(ExsitBubble[gridX + 2][gridY]);
                            list.Add(ExsitBubble[gridX + 2][gridY + 1]);
                        }
                        list.Add(ExsitBubble[gridX][gridY + 2]);
                        list.Add(ExsitBubble[gridX - 1][gridY + 2]);
                        list.Add(ExsitBubble[gridX + 1][gridY + 2]);
                    }
                }
            }
            else if (bombSprite.GetComponent<BubbleEle>().newGridX == 0)
            {
                // The top row has neighbours only below it, in rows 1 and 2. Column checks guard
                // the gridY - 2 to gridY + 2 reads.
                if (bombSprite.GetComponent<BubbleEle>().gridY > 0
                    && bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE)
                {
                    list.Add(ExsitBubble[gridX][gridY - 1]);
                    if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                        list.Add(ExsitBubble[gridX][gridY + 1]);
                    list.Add(ExsitBubble[gridX + 1][gridY - 1]);
                    list.Add(ExsitBubble[gridX + 1][gridY]);
                    list.Add(ExsitBubble[gridX + 2][gridY - 1]);
                    list.Add(ExsitBubble[gridX + 2][gridY]);
                    if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                        list.Add(ExsitBubble[gridX + 2][gridY + 1]);
                    if (bombSprite.GetComponent<BubbleEle>().gridY > 1)
                    {
                        list.Add(ExsitBubble[gridX][gridY - 2]);
                        list.Add(ExsitBubble[gridX + 1][gridY - 2]);
                    }
                    if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 2)
                        list.Add(ExsitBubble[gridX][gridY + 2]);
                    if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                        list.Add(ExsitBubble[gridX + 1][gridY + 1]);
                }
                else
                {
                    // The top row in column 0 reads cells only below and to the right.
                    list.Add(ExsitBubble[gridX][gridY + 1]);
                    list.Add(ExsitBubble[gridX + 1][gridY]);
                    list.Add(ExsitBubble[gridX][gridY + 2]);
                    list.Add(ExsitBubble[gridX + 1][gridY + 1]);
                    list.Add(ExsitBubble[gridX + 2][gridY]);
                    list.Add(ExsitBubble[gridX + 2][gridY + 1]);
                }
            }
            else
            {
                // The last row mirrors the top-row case, reading rows gridX - 1 and gridX - 2.
                if (bombSprite.GetComponent<BubbleEle>().gridY > 0
                    && bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE)
                {
                    list.Add(ExsitBubble[gridX][gridY - 1]);
                    if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                        list.Add(ExsitBubble[gridX][gridY + 1]);
                    list.Add(ExsitBubble[gridX - 1][gridY - 1]);
                    list.Add(ExsitBubble[gridX - 1][gridY]);
                    list.Add(ExsitBubble[gridX - 2][gridY - 1]);
                    list.Add(ExsitBubble[gridX - 2][gridY]);
                    if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                        list.Add(ExsitBubble[gridX - 2][gridY + 1]);
                    if (bombSprite.GetComponent<BubbleEle>().gridY > 1)
                    {
                        list.Add(ExsitBubble[gridX][gridY - 2]);
                        list.Add(ExsitBubble[gridX - 1][gridY - 2]);
                    }
                    if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 2)
                        list.Add(ExsitBubble[gridX][gridY + 2]);
                    if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                        list.Add(ExsitBubble[gridX - 1][gridY + 1]);
                }
                else
                {
                    // The last row in column 0 reads cells only above and to the right.
                    list.Add(ExsitBubble[gridX][gridY + 1]);
                    list.Add(ExsitBubble[gridX - 1][gridY]);
                    list.Add(ExsitBubble[gridX][gridY + 2]);
                    list.Add(ExsitBubble[gridX - 1][gridY + 1]);
                    list.Add(ExsitBubble[gridX - 2][gridY]);
                    list.Add(ExsitBubble[gridX - 2][gridY + 1]);
                }
            }
            // The bomb's own cell is always added last, whichever branch ran.
            list.Add(ExsitBubble[gridX][gridY]);
            return list;
        }

        /// <summary>
        /// Spawns the saved-roundy effect at the given world position on frontContainer and plays
        /// its sound if sound is on. The landing callback does the scoring.
        /// </summary>
        private void RoundySave(Vector3 inWorldPosition)
        {
            if (CommonSetting.Instance.IsSound)
                AudioSource.PlayClipAtPoint(Res.AudioClips["roundy_saved"], this.gameContainer.gameObject.transform.position);
            var go = frontContainer.gameObject.AddGo((GameObject)Instantiate(Res.GameObjects["BubbleSavedRoundy"]), "BubbleSavedRoundyGo");
            var ele = go.GetComponent<BubbleSavedRoundyEle>();
            ele.Intial(inWorldPosition);
            ele.LandAction = this.RoundySaveLandAction;
            // RoundySaveDepth is post-incremented, so each effect spawned gets the next depth
            // value.
            ele.SetDepth(RoundySaveDepth++);
        }

        /// <summary>
        /// When a saved roundy lands, it is moved to backContainer and 500 points go straight into
        /// the level score and the score display target. bgScore is left untouched.
        /// </summary>
        private void RoundySaveLandAction(GameObject RoundySave)
        {
            RoundySave.transform.parent = this.backContainer.gameObject.transform;
            CurSceneLevelData.Score += 500;
            scoreEle.tarNumber = CurSceneLevelData.Score;
            // Levels are grouped in cycles of 40 and split into four stages of ten. For example,
            // LevelSerial 57 gives 56 % 40 = 16, which is stage 2, and LevelSerial 40 gives 39,
            // which is stage 4.
            var stageidx = (CurSceneLevelData.LevelSerial - 1) % 40;
            if (stageidx < 10)
                stageidx = 1;
            else if (stageidx < 20)
                stageidx = 2;
            else if (stageidx < 30)
                stageidx = 3;
            else stageidx = 4;

            var popUp = frontContainer.gameObject.AddGo("score")
                                       .AddComponent(typeof(ScoreUpEle)) as ScoreUpEle;
            // The popup appears 60 units above the landed roundy's local position, with the stage
            // index passed along.
            popUp.Initialize_RoundySaveScore(RoundySave.transform.localPosition + new Vector3(0, 60), stageidx);
        }
    }
}
