/*
 * Gives the classic page's grid its auto-shoot behaviour, along with the hand-off of the waiting
 * bubble to the launcher and a check for breathing bubbles. ProcessAutoShoot gathers the active
 * AutoShoot bubbles and asks GetAutoShootGridPosition for a target cell next to each one. For each
 * cell it finds, it spawns a new bubble there that moves in from the shooter. isDoingAutoShoot and
 * DoingAutoShootCount record how many of these moves are still running, and AutoShootComplete
 * counts them down. The search uses each BubbleEle's fallChecked flag as a visited marker, so the
 * wrapper overload must clear those flags before each search.
 */
using Assets.Scripts;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Util;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Component.Page
{
    public partial class ClassicSaveGamePage : BaseGamePage
    {
        /// <summary>
        /// Spawns one bubble per qualifying AutoShoot bubble. Cells already claimed in this pass
        /// are kept in hasGetPoints so that two shooters cannot pick the same cell.
        /// </summary>
        private void ProcessAutoShoot()
        {
            List<GameObject> autoShootGameObjs = new List<GameObject>();
            for (int i = 0; i < GRID_Y_SIZE; i++)
            {
                for (int j = 0; j < GRID_X_SIZE; j++)
                {
                    // A cell qualifies only when it holds a bubble whose kind is AutoShoot and
                    // whose ObstacleEnabled flag is set.
                    if (ExsitBubble[i][j] != null && ExsitBubble[i][j].GetComponent<BubbleEle>().kind == BubbleKind.AutoShoot && ExsitBubble[i][j].GetComponent<BubbleEle>().ObstacleEnabled)
                    {
                        // Adding the container's offset turns the bubble's local y into a position
                        // on the page. Only bubbles at or below y 350 on that scale fire. For
                        // example, a bubble at local y 500 inside a container at -200 gives 300
                        // and fires.
                        if (ExsitBubble[i][j].transform.localPosition.y + gameObjContainer.transform.localPosition.y <= 350f)
                        {
                            autoShootGameObjs.Add(ExsitBubble[i][j]);
                        }
                    }
                }
            }

            if (autoShootGameObjs.Count > 0)
            {
                Dictionary<GameObject, bool> dic = new Dictionary<GameObject, bool>();
                List<Point> hasGetPoints = new List<Point>();
                for (int i = 0; i < autoShootGameObjs.Count; i++)
                {
                    GameObject obj = autoShootGameObjs[i];
                    Point point = GetAutoShootGridPosition(obj, hasGetPoints);
                }
                // Each shooter searches again after the earlier shooters in this loop have already
                // placed their bubbles, so it sees those cells as occupied.
                for (int i = 0; i < autoShootGameObjs.Count; i++)
                {
                    GameObject obj = autoShootGameObjs[i];
                    Point point = GetAutoShootGridPosition(obj, hasGetPoints);
                    if (point != null)
                    {
                        // The cell is recorded before the new bubble is stored there, so the
                        // searches that follow treat it as taken.
                        hasGetPoints.Add(point);
                        obj.GetComponent<BubbleEle>().bubbleAutoShootEle.Play();
                        dic.Add(obj, false);
                        // The flag stays set until every spawned bubble has reported back through
                        // AutoShootComplete.
                        isDoingAutoShoot = true;
                        DoingAutoShootCount++;
                        // The new bubble goes into ExsitBubble right away, before its move
                        // animation runs, so the grid counts the cell as occupied from this point
                        // on.
                        ExsitBubble[point.X][point.Y] = (GameObject)Instantiate(Res.GameObjects["Bubble"]);
                        // The child is registered under the name "row_column", for example "3_5"
                        // for point (3, 5).
                        gameObjContainer.AddGo(ExsitBubble[point.X][point.Y], point.X + "_" + point.Y);
                        ExsitBubble[point.X][point.Y].GetComponent<BubbleEle>().Initialize(point.X, point.Y, RandomAutoShootKind(), false);
                        ExsitBubble[point.X][point.Y].GetComponent<BubbleEle>().AutoShootMoveCompleteAction = AutoShootComplete;
                        // The move starts from the shooter's local position, and AutoShootComplete
                        // is called when the move finishes.
                        ExsitBubble[point.X][point.Y].GetComponent<BubbleEle>().SetAutoShootMove(obj.transform.localPosition);
                    }

                }
            }

        }
        /// <summary>
        /// Callback attached to every spawned auto-shoot bubble. The busy flag is cleared only when
        /// the count reaches zero or below, so if three moves are running, the third completion
        /// clears it.
        /// </summary>
        private void AutoShootComplete()
        {
            DoingAutoShootCount--;
            if (DoingAutoShootCount <= 0)
            {
                isDoingAutoShoot = false;
            }
        }

        /// <summary>
        /// Clears fallChecked on every bubble in the grid, then starts the recursive search from
        /// the shooter's own cell. Without the reset, flags left over from an earlier search would
        /// block cells from being visited.
        /// </summary>
        private Point GetAutoShootGridPosition(GameObject bubble, List<Point> hasGetPoints)
        {
            for (int i = 0; i < GRID_Y_SIZE; i++)
            {
                for (int j = 0; j < GRID_X_SIZE; j++)
                {
                    if (ExsitBubble[i][j] != null)
                    {
                        ExsitBubble[i][j].GetComponent<BubbleEle>().fallChecked = false;
                    }
                }
            }
            // The first grid index is taken from gridX and the second from gridY, matching how
            // ExsitBubble is indexed as [row][column].
            return GetAutoShootGridPosition(bubble.GetComponent<BubbleEle>().gridX, bubble.GetComponent<BubbleEle>().gridY, hasGetPoints);
        }

        /// <summary>
        /// Depth-first search that returns an empty cell next to (gridX, gridY) when there is one.
        /// Otherwise it moves through occupied neighbours it has not yet visited and returns the
        /// first empty cell found beyond them, or null when nothing can be reached.
        /// </summary>
        private Point GetAutoShootGridPosition(int gridX, int gridY, List<Point> hasGetPoints)
        {
            List<Point> pointList = new List<Point>();
            List<Point> noPointList = new List<Point>();
            // Marks this cell as visited so the recursion cannot return to it and loop forever.
            ExsitBubble[gridX][gridY].GetComponent<BubbleEle>().fallChecked = true;
            // Row parity decides which diagonal cells count as neighbours. Empty neighbours go
            // into pointList and occupied ones into noPointList.
            if (gridX % 2 == 0)
            {
                // On even rows, the three neighbours on the lower-column side are checked only
                // when a column gridY - 1 exists.
                if (gridY > 0)
                {
                    if (ExsitBubble[gridX][gridY - 1] == null)
                    {
                        pointList.Add(new Point(gridX, gridY - 1));
                    }
                    else
                    {
                        noPointList.Add(new Point(gridX, gridY - 1));
                    }
                    if (gridX > 0)
                    {
                        if (ExsitBubble[gridX - 1][gridY - 1] == null)
                        {
                            pointList.Add(new Point(gridX - 1, gridY - 1));
                        }
                        else
                        {
                            noPointList.Add(new Point(gridX - 1, gridY - 1));
                        }
                    }
                    // The row bound is GRID_Y_SIZE because the first index runs over rows.
                    if (gridX < GRID_Y_SIZE - 1)
                    {
                        if (ExsitBubble[gridX + 1][gridY - 1] == null)
                        {
                            pointList.Add(new Point(gridX + 1, gridY - 1));
                        }
                        else
                        {
                            noPointList.Add(new Point(gridX + 1, gridY - 1));
                        }
                    }
                }
                // On even rows, the same-column neighbours in the rows above and below are checked
                // only inside this block, together with the next column.
                if (gridY < GRID_X_SIZE - 1)
                {
                    if (ExsitBubble[gridX][gridY + 1] == null)
                    {
                        pointList.Add(new Point(gridX, gridY + 1));
                    }
                    else
                    {
                        noPointList.Add(new Point(gridX, gridY + 1));
                    }
                    if (gridX > 0)
                    {
                        if (ExsitBubble[gridX - 1][gridY] == null)
                        {
                            pointList.Add(new Point(gridX - 1, gridY));
                        }
                        else
                        {
                            noPointList.Add(new Point(gridX - 1, gridY));
                        }
                    }
                    if (gridX < GRID_Y_SIZE - 1)
                    {
                        if (ExsitBubble[gridX + 1][gridY] == null)
                        {
                            pointList.Add(new Point(gridX + 1, gridY));
                        }
                        else
                        {
                            noPointList.Add(new Point(gridX + 1, gridY));
                        }
                    }
                }
            }
            else
            {
                // On odd rows, the row above is read without a bounds check, at both gridY and
                // gridY + 1.
                if (ExsitBubble[gridX - 1][gridY] == null)
                {
                    pointList.Add(new Point(gridX - 1, gridY));
                }
                else
                {
                    noPointList.Add(new Point(gridX - 1, gridY));
                }
                if (ExsitBubble[gridX - 1][gridY + 1] == null)
                {
                    pointList.Add(new Point(gridX - 1, gridY + 1));
                }
                else
                {
                    noPointList.Add(new Point(gridX - 1, gridY + 1));
                }
                if (gridX < GRID_Y_SIZE - 1)
                {
                    if (ExsitBubble[gridX + 1][gridY] == null)
                    {
                        pointList.Add(new Point(gridX + 1, gridY));
                    }
                    else
                    {
                        noPointList.Add(new Point(gridX + 1, gridY));
                    }
                    if (ExsitBubble[gridX + 1][gridY + 1] == null)
                    {
                        pointList.Add(new Point(gridX + 1, gridY + 1));
                    }
                    else
                    {
                        noPointList.Add(new Point(gridX + 1, gridY + 1));
                    }
                }
                if (gridY > 0)
                {
                    if (ExsitBubble[gridX][gridY - 1] == null)
                    {
                        pointList.Add(new Point(gridX, gridY - 1));
                    }
                    else
                    {
                        noPointList.Add(new Point(gridX, gridY - 1));
                    }
                }
                // On odd rows, the next column is added only when gridY < GRID_X_SIZE - 2. For
                // example, with GRID_X_SIZE 10, a bubble at column 8 gets no same-row neighbour at
                // column 9.
                if (gridY < GRID_X_SIZE - 2)
                {
                    if (ExsitBubble[gridX][gridY + 1] == null)
                    {
                        pointList.Add(new Point(gridX, gridY + 1));
                    }
                    else
                    {
                        noPointList.Add(new Point(gridX, gridY + 1));
                    }
                }
            }

            // Cells already claimed by earlier shooters are moved out of the free list and into
            // the occupied list. The loop runs backwards so that RemoveAt does not shift entries
            // it has not checked yet.
            if (pointList.Count > 0)
            {
                for (int i = 0; i < hasGetPoints.Count; i++)
                {
                    Point hasGetPoint = hasGetPoints[i];
                    int tempCount = pointList.Count;
                    for (int j = tempCount - 1; j >= 0; j--)
                    {
                        Point point = pointList[j];
                        if (point.X == hasGetPoint.X && point.Y == hasGetPoint.Y)
                        {
                            pointList.RemoveAt(j);
                            noPointList.Add(point);
                        }
                    }
                }
            }

            // When there is a free neighbour, one of them is picked at random.
            if (pointList.Count > 0)
            {
                return pointList[Random.Range(0, pointList.Count)];
            }
            else
            {
                // Starts at a random occupied neighbour and wraps around using modulo. For
                // example, with 4 entries and index 2, the order is 2, 3, 0, 1. If the list is
                // empty, the loop body never runs.
                int index = Random.Range(0, noPointList.Count);
                for (int i = index; i < index + noPointList.Count; i++)
                {
                    Point point = noPointList[i % noPointList.Count];
                    // Skips cells that have already been visited in this search. Because of this,
                    // each occupied cell is explored at most once per top-level call.
                    if (!ExsitBubble[point.X][point.Y].GetComponent<BubbleEle>().fallChecked)
                    {
                        Point resultPoint = GetAutoShootGridPosition(point.X, point.Y, hasGetPoints);
                        if (resultPoint != null)
                        {
                            return resultPoint;
                        }
                    }
                }
                // Reached when no occupied neighbour leads to an empty cell. ProcessAutoShoot then
                // spawns nothing for this shooter.
                return null;
            }
        }

        /// <summary>
        /// Uses the page's usual kind picker, but falls back to Green when it returns Null or a
        /// kind that BubbleKindHelper does not count as normal.
        /// </summary>
        private BubbleKind RandomAutoShootKind()
        {
            BubbleKind kind = GetBubbleKind();
            if (kind == BubbleKind.Null || !BubbleKindHelper.IsNormal(kind))
            {
                kind = BubbleKind.Green;
            }

            return kind;
        }


        /// <summary>
        /// Moves the waiting bubble into the launcher in two stages, controlled by flags. The first
        /// call plays the throw animation and the next bubble's effect once. Later calls only wait
        /// until the effect has finished before swapping the bubbles.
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
            // hasPlayOnce stops the animation changes from repeating on later calls. It is cleared
            // only after the swap below completes.
            if (!hasPlayOnce)
            {
                hasPlayOnce = true;
                // Normal switches to Throw and Nervous switches to NervousThrow. In any other
                // state the character is left as it is.
                if (rolePlayEle.CurrentState == RoundyState.Normal && rolePlayEle.CurrentState != RoundyState.Throw && rolePlayEle.CurrentState != RoundyState.NervousThrow)
                {
                    rolePlayEle.ChangeStyle(RoundyState.Throw);
                }
                else if (rolePlayEle.CurrentState == RoundyState.Nervous && rolePlayEle.CurrentState != RoundyState.Throw && rolePlayEle.CurrentState != RoundyState.NervousThrow)
                {
                    rolePlayEle.ChangeStyle(RoundyState.NervousThrow);
                }

                // hasPlayedEffect stops the next bubble from being sent into its Effect state a
                // second time.
                if (!nextSprite.GetComponent<BubbleEle>().effectPlayOver && nextSprite.GetComponent<BubbleEle>().state != BubbleState.Effect && !hasPlayedEffect)
                {
                    hasPlayedEffect = true;
                    nextSprite.GetComponent<BubbleEle>().ChangeState(BubbleState.Effect);
                }
            }
            if (playAddEffect)
            {
                // The swap happens when the effect has finished, or when the next bubble is back
                // in its Normal state.
                if (nextSprite.GetComponent<BubbleEle>().effectPlayOver || nextSprite.GetComponent<BubbleEle>().state == BubbleState.Normal)
                {
                    playerSprite = (GameObject)Instantiate(Res.GameObjects["Bubble"]);
                    BubbleEle bubbleEle = playerSprite.GetComponent<BubbleEle>();
                    // A grid position of (-1, -1) marks the bubble as not placed in the grid. It
                    // keeps the kind of the bubble that was waiting.
                    bubbleEle.Initialize(-1, -1, nextSprite.GetComponent<BubbleEle>().kind, false);
                    playerSprite.GetComponent<BubbleEle>().MoveAngle = angle;
                    batteryAndBubbleGo.gameObject.AddGo(playerSprite, "Bubble_Cur");
                    playerSprite.transform.localPosition = BubbleEle.curBublePosition;
                    nextSprite.gameObject.SetActive(false);
                    Destroy(nextSprite);
                    // Clearing the field after Destroy keeps other code from using the destroyed
                    // next bubble.
                    nextSprite = null;
                    // Resetting all four flags lets the next call to this method start a new
                    // hand-off from the beginning.
                    hasPlayedEffect = false;
                    playAddEffect = false;
                    addBubble = false;
                    hasPlayOnce = false;
                    // The launcher visuals, and the aiming line when it is drawn, are recoloured
                    // to the new bubble's kind.
                    batteryVGo.SetActive(true);
                    batteryVGo.GetComponent<BatteryPlayVEle>().SetColor(bubbleEle.kind);
                    if (isDrawLineOfSight)
                    {
                        batteryPlayLineVEle.SetColor(playerSprite.GetComponent<BubbleEle>().kind);
                    }
                }
            }

        }

        /// <summary>
        /// Scans the grid in row order and returns true as soon as any bubble is in the Breth
        /// state. An empty grid returns false.
        /// </summary>
        private bool CheckBubbleBreath()
        {
            for (int i = 0; i < GRID_Y_SIZE; i++)
            {
                for (int j = 0; j < GRID_X_SIZE; j++)
                {
                    if (ExsitBubble[i][j] != null)
                    {
                        BubbleEle bubbleEle = ExsitBubble[i][j].GetComponent<BubbleEle>();
                        if (bubbleEle.state == BubbleState.Breth)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }



    }
}
