/*
 * Drives one frame of the endless mode. It scrolls the bubble board, keeps the queue of current,
 * next and optional third bubbles stocked, launches a shot when fire is set, and resolves the
 * shot's collision by the kinds of the shot and of the bubble it hit. The grid ExsitBubble is the
 * shared state: each resolving branch empties cells by moving their objects into RemoveList
 * (popped, flagged with effect) or FallList (reported detached by CheckFallBobble), nulling each
 * cell after the move. CheckList caches the grid's bubbles for collision tests and is rebuilt
 * whenever it is empty, so resolved hits clear it. fire and setAngle latch a shot: the first frame
 * builds checkBubble from playerSprite, and later frames move and test it until a branch destroys
 * it, though iron balls and money or air hits leave it flying. Each Playing frame that does not
 * return early ends with RemoveDisBubble, the display targets and CheckGameOver, and the GameOver
 * state drains FallList before opening the end page.
 */
using Assets.Scripts.Component.Element;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Component.Page
{
    public partial class EndlessGamePage : BaseGamePage
    {
        /// <summary>
        /// Runs once per frame as a small state machine on EndlessGameConfig.gameState. Start starts
        /// the round, Playing scrolls the board and resolves shots, and GameOver drops the
        /// remaining bubbles and then opens the end page. The three checks are separate ifs, not
        /// else-ifs, so a state change made inside one block is acted on by a later block in the
        /// same frame.
        /// </summary>
        protected override void GameUpdate()
        {
            // base.GameUpdate runs before any state is examined, so if it changes gameState the
            // checks below act on the new value in this same frame.
            base.GameUpdate();
            if (EndlessGameConfig.gameState == GameState.Start)
            {
                // ReadyGoPlay is called on every frame while the state stays Start; nothing here
                // limits it to one call, so the block relies on the state leaving Start for the
                // calls to stop.
                this.ReadyGoPlay();
            }
            if (EndlessGameConfig.gameState == GameState.Playing)
            {
                // While no step-down is running the board drifts downward continuously.
                // localPosition.y drops by downSpeed units per second, scaled by Time.deltaTime so
                // the speed does not depend on frame rate; with downSpeed 30 at 60 frames per
                // second the board falls 0.5 units per frame.
                if (!this.moveDown)
                {
                    this.gameObjContainer.transform.localPosition -= new Vector3(0f, this.downSpeed * Time.deltaTime, 0f);
                }
                if (this.moveDown)
                {
                    // A step-down moves the board a fixed 2 units per frame, not scaled by time,
                    // until it would reach nowPositionY - 120. With nowPositionY 0: at y -100 the
                    // test -102 > -120 holds and y becomes -102; at y -118 the test -120 > -120
                    // fails, so the else branch snaps y to exactly -120 instead of overshooting.
                    if (this.gameObjContainer.transform.localPosition.y - 2f > this.nowPositionY - 120f)
                    {
                        // The two-argument Vector3 constructor sets z to 0 and x is written as 0,
                        // so any x or z offset the container had is dropped on every step frame.
                        this.gameObjContainer.transform.localPosition = new Vector3(0f, this.gameObjContainer.transform.localPosition.y - 2f);
                    }
                    else
                    {
                        // Ending the step clears moveDown; the drift test above has already run
                        // this frame, so the continuous drift resumes on the next frame.
                        // nowPositionY returns to 0 and each completed step adds 1000 to the
                        // score.
                        this.moveDown = false;
                        this.gameObjContainer.transform.localPosition = new Vector3(0f, this.nowPositionY - 120f);
                        this.nowPositionY = 0f;
                        PlayerData.Instance.Score += 1000;
                    }
                }
                // ResetExsitBubble is called on every Playing frame for as long as restCheck stays
                // false; this method never sets restCheck itself.
                if (!this.restCheck)
                {
                    this.ResetExsitBubble();
                }
                // Both queue slots empty means a fresh current bubble is built. Its kind is
                // currentKind, which the assignment below copies from nextKind on every frame, so
                // the current bubble takes the kind last chosen as next.
                if (this.playerSprite == null && this.nextSprite == null)
                {
                    this.playerSprite = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                    // Queue bubbles pass -1, -2 and -3 as both grid arguments, values outside the
                    // grid's index range; the shot built from this bubble reuses -1, -1 and is
                    // added under the name B_-1_-1.
                    this.playerSprite.GetComponent<BubbleEle>().Initialize(-1, -1, this.currentKind, false, false, false);
                    this.gameContainer.gameObject.AddGo(this.playerSprite, "Bubble_Cur", string.Empty);
                    this.playerSprite.transform.localPosition = BubbleEle.curBublePosition;
                    // The battery is tinted to the kind of the new current bubble, and the aim
                    // line as well when drawLineOfSight is on.
                    this.batteryVGo.GetComponent<BatteryPlayVEle>().SetColor(this.playerSprite.GetComponent<BubbleEle>().kind);
                    if (this.drawLineOfSight)
                    {
                        this.batteryPlayLineVEle.SetColor(this.playerSprite.GetComponent<BubbleEle>().kind);
                    }
                }
                else if (this.playerSprite == null && this.nextSprite != null)
                {
                    // This branch runs on each frame after a shot has taken playerSprite away
                    // while nextSprite still exists: the battery is hidden and AddBubbleEffect is
                    // called on every such frame, not just once.
                    this.batteryVGo.SetActive(false);
                    this.AddBubbleEffect();
                }
                // currentKind is copied from nextKind on every Playing frame, before nextKind may
                // be refreshed below, so currentKind trails nextKind by one assignment.
                this.currentKind = this.nextKind;
                // A BubbleKind.Null result from GetBubbleKind leaves the third and next slots
                // unfilled this frame; they are retried on the next frame. GetBubbleKind is called
                // again at each use instead of being stored once.
                if (this.GetBubbleKind() != BubbleKind.Null)
                {
                    // In three-bubble mode the third slot is filled before the next slot, because
                    // refilling next reads the kind of thirdSprite and needs it to exist.
                    if (this.is3BubbleSwap && this.thirdSprite == null)
                    {
                        this.thirdSprite = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                        this.thirdSprite.GetComponent<BubbleEle>().Initialize(-3, -3, this.GetBubbleKind(), false, false, false);
                        this.gameContainer.gameObject.AddGo(this.thirdSprite, "Bubble_Thi", string.Empty);
                        this.thirdSprite.transform.localPosition = BubbleEle.thirdBublePosition;
                    }
                    if (this.nextSprite == null)
                    {
                        // nextKind is refreshed here only when the next slot is empty, so it
                        // changes once per refill rather than every frame; the resolving branches
                        // below also refresh it after some shots.
                        this.nextKind = this.GetBubbleKind();
                        if (!this.is3BubbleSwap)
                        {
                            // Without three-bubble mode the next bubble gets its own GetBubbleKind
                            // call and sits at secBublePosition.
                            this.nextSprite = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                            this.nextSprite.GetComponent<BubbleEle>().Initialize(-2, -2, this.GetBubbleKind(), false, false, false);
                            this.gameContainer.gameObject.AddGo(this.nextSprite, "Bubble_Sec", string.Empty);
                            this.nextSprite.transform.localPosition = BubbleEle.secBublePosition;
                        }
                        else
                        {
                            // In three-bubble mode the queue shifts forward: the new next bubble
                            // takes the old third bubble's kind, then the third is rebuilt with
                            // nextKind. Worked case: the third shows kind A and GetBubbleKind
                            // returns kind B; next becomes A and the new third becomes B, so in
                            // this mode nextKind holds the third bubble's kind, not the visible
                            // next bubble's.
                            this.nextSprite = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                            this.nextSprite.GetComponent<BubbleEle>().Initialize(-2, -2, this.thirdSprite.GetComponent<BubbleEle>().kind, false, false, false);
                            this.gameContainer.gameObject.AddGo(this.nextSprite, "Bubble_Sec", string.Empty);
                            this.nextSprite.transform.localPosition = BubbleEle.secBublePosition;
                            // SetActive(false) hides the object at once, while Object.Destroy only
                            // takes effect at the end of the frame; the same pair is used for
                            // every object this method destroys directly.
                            this.thirdSprite.gameObject.SetActive(false);
                            UnityEngine.Object.Destroy(this.thirdSprite);
                            this.thirdSprite = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                            this.thirdSprite.GetComponent<BubbleEle>().Initialize(-3, -3, this.nextKind, false, false, false);
                            this.gameContainer.gameObject.AddGo(this.thirdSprite, "Bubble_Thi", string.Empty);
                            this.thirdSprite.transform.localPosition = BubbleEle.thirdBublePosition;
                        }
                    }
                }
                if (this.fire)
                {
                    // setAngle latches the launch. This block runs once per shot, on the first
                    // frame fire is seen; later frames go straight to the flight and collision
                    // tests until setAngle is cleared after a resolved hit or when an iron ball
                    // leaves the board.
                    if (!this.setAngle)
                    {
                        this.setAngle = true;
                        // A checkBubble left over from an earlier shot is destroyed first, so only
                        // one shot object exists at a time.
                        if (this.checkBubble != null)
                        {
                            this.checkBubble.gameObject.SetActive(false);
                            UnityEngine.Object.Destroy(this.checkBubble);
                            this.checkBubble = null;
                        }
                        this.checkBubble = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
                        BubbleEle checkBubbleEle = this.checkBubble.GetComponent<BubbleEle>();
                        // The shot copies the kind of playerSprite, so playerSprite must exist
                        // when fire is first seen; it is destroyed a few steps later.
                        checkBubbleEle.Initialize(-1, -1, this.playerSprite.GetComponent<BubbleEle>().kind, false, false, false);
                        // The shot gets the Move state, the aim angle and the IsFire flag before
                        // it is parented; an iron ball also plays its launch sound and gets
                        // SetIronBallFire with the same angle.
                        checkBubbleEle.ChangeState(BubbleState.Move);
                        checkBubbleEle.MoveAngle = this.angle;
                        checkBubbleEle.IsFire = true;
                        if (checkBubbleEle.kind == BubbleKind.IronBall)
                        {
                            if (CommonSetting.Instance.IsSound)
                            {
                                AudioSource.PlayClipAtPoint(Res.AudioClips["ironball_fire"], this.gameContainer.transform.position);
                            }
                            checkBubbleEle.SetIronBallFire(this.angle);
                        }
                        // The shot is parented to gameObjContainer, the board that scrolls, not to
                        // gameContainer where the queue bubbles live, so its local coordinates are
                        // board coordinates. Its world position is then copied from playerSprite
                        // so it starts exactly where the current bubble was drawn despite the
                        // different parent.
                        this.gameObjContainer.gameObject.AddGo(this.checkBubble, "B_-1_-1", string.Empty);
                        this.checkBubble.transform.position = this.playerSprite.transform.position;
                        // Destroying and nulling playerSprite empties the current slot; on later
                        // frames the queue logic above sees it null and either rebuilds it or,
                        // while nextSprite exists, runs AddBubbleEffect.
                        this.playerSprite.SetActive(false);
                        UnityEngine.Object.Destroy(this.playerSprite);
                        this.playerSprite = null;
                    }
                    if (this.checkBubble != null)
                    {
                        // CheckShootBubble runs on every frame the shot exists, before the
                        // collision test.
                        this.CheckShootBubble();
                        // CheckList is rebuilt from every non-null grid cell whenever it is empty.
                        // The outer index runs from GRID_Y_SIZE - 1 down to 0 and the inner from 0
                        // up, so the list starts at the highest first index. Each resolved hit
                        // clears the list, so the next test works from the grid as it then stands.
                        if (this.CheckList.Count == 0)
                        {
                            for (int i = this.GRID_Y_SIZE - 1; i >= 0; i--)
                            {
                                for (int j = 0; j < this.GRID_X_SIZE; j++)
                                {
                                    if (this.ExsitBubble[i][j] != null)
                                    {
                                        // Only the object references are collected; a cell nulled
                                        // later does not remove its object from CheckList until
                                        // the list is cleared.
                                        this.CheckList.Add(this.ExsitBubble[i][j]);
                                    }
                                }
                            }
                        }
                        if (this.checkBubble != null)
                        {
                            BubbleEle checkBubbleEle = this.checkBubble.GetComponent<BubbleEle>();
                            // An iron ball never sticks to the grid. fireIronball is raised on
                            // each frame one is in flight, and the ball is only removed here, when
                            // it leaves the play area.
                            if (checkBubbleEle.kind == BubbleKind.IronBall)
                            {
                                this.fireIronball = true;
                                // The ball is out when its local y plus the container's y reaches
                                // 400, or its local x passes 240 either way. Worked case: local y
                                // 520 with the container at -100 gives 420 and ends the shot; with
                                // the container at -130 it gives 390 and the ball keeps flying.
                                if (checkBubbleEle.transform.localPosition.y + this.gameObjContainer.transform.localPosition.y >= 400f || checkBubbleEle.transform.localPosition.x > 240f || checkBubbleEle.transform.localPosition.x < -240f)
                                {
                                    // Clearing fire, setAngle and addFirstRow returns the launcher
                                    // to idle, so the next fire starts a fresh shot.
                                    this.fire = false;
                                    this.setAngle = false;
                                    this.addFirstRow = false;
                                    this.checkBubble.gameObject.SetActive(false);
                                    UnityEngine.Object.Destroy(this.checkBubble);
                                    this.checkBubble = null;
                                }
                            }
                        }
                        // CheckSpriteCollision tests the shot against CheckList, and the branches
                        // below treat collisionBubbleSprite as the bubble hit. The toxic penalty
                        // is checked first and does not end the chain; then exactly one of these
                        // runs: iron ball, electric hit, money, bomb shot, air, special, electric
                        // shot, or an ordinary bubble.
                        if (this.CheckSpriteCollision(this.checkBubble, this.CheckList))
                        {
                            // Hitting a toxic bubble with anything but an iron ball costs 1000
                            // points, clamped at zero: a score of 600 becomes -400 and then 0.
                            if (this.collisionBubbleSprite.GetComponent<BubbleEle>().IsToxic && this.checkBubble.GetComponent<BubbleEle>().kind != BubbleKind.IronBall)
                            {
                                PlayerData.Instance.Score -= 1000;
                                if (PlayerData.Instance.Score < 0)
                                {
                                    PlayerData.Instance.Score = 0;
                                }
                                if (CommonSetting.Instance.IsSound)
                                {
                                    AudioSource.PlayClipAtPoint(Res.AudioClips["hit_toxic_bubble"], this.collisionBubbleSprite.transform.position);
                                }
                                // A floating "-1000" label is spawned at the toxic bubble's
                                // position.
                                ScoreUpEle scoreUpEle = this.gameContainer.gameObject.AddGo("toxic", string.Empty).AddComponent<ScoreUpEle>();
                                scoreUpEle.Initialize_ToxicScore("-" + 1000.ToString(), this.collisionBubbleSprite.transform.position, 0f);
                            }
                            // An iron ball destroys what it touches and keeps flying. The shot is
                            // neither destroyed nor stopped here, fire stays set, and the test at
                            // the end keeps setAngle. CheckList is cleared so the next frame tests
                            // against the grid without the removed bubbles.
                            if (this.checkBubble.GetComponent<BubbleEle>().kind == BubbleKind.IronBall)
                            {
                                if (CommonSetting.Instance.IsSound)
                                {
                                    AudioSource.PlayClipAtPoint(Res.AudioClips["ironball_hit"], this.gameContainer.transform.position);
                                }
                                // An iron ball touching an electric bubble clears that bubble's
                                // whole line: every non-null cell ExsitBubble[hitGridX][k] for k
                                // below GRID_X_SIZE.
                                if (this.collisionBubbleSprite.GetComponent<BubbleEle>().kind == BubbleKind.ElectricEffect)
                                {
                                    if (CommonSetting.Instance.IsSound)
                                    {
                                        AudioSource.PlayClipAtPoint(Res.AudioClips["ele"], this.gameContainer.transform.position);
                                    }
                                    int hitGridX = this.collisionBubbleSprite.GetComponent<BubbleEle>().newGridX;
                                    for (int k = 0; k < this.GRID_X_SIZE; k++)
                                    {
                                        // Each object is flagged effect and added to RemoveList
                                        // before its cell is nulled; in the other order the list
                                        // would receive null.
                                        if (this.ExsitBubble[hitGridX][k] != null)
                                        {
                                            this.ExsitBubble[hitGridX][k].GetComponent<BubbleEle>().effect = true;
                                            this.RemoveList.Add(this.ExsitBubble[hitGridX][k]);
                                            this.ExsitBubble[hitGridX][k] = null;
                                        }
                                    }
                                    // CheckFallBobble runs after the removals, so it sees the
                                    // emptied cells. totalFallCount grows by the full count
                                    // returned, including entries whose cell was already empty,
                                    // while the bomb and matching branches assign it instead of
                                    // adding.
                                    this.fallKindNeighbors = this.CheckFallBobble();
                                    if (this.fallKindNeighbors != null)
                                    {
                                        for (int l = 0; l < this.fallKindNeighbors.Count; l++)
                                        {
                                            int newGridX = this.fallKindNeighbors[l].GetComponent<BubbleEle>().newGridX;
                                            int gridY = this.fallKindNeighbors[l].GetComponent<BubbleEle>().gridY;
                                            // The cell test skips objects whose cell is already
                                            // empty, so an object is moved to FallList at most
                                            // once.
                                            if (this.ExsitBubble[newGridX][gridY] != null)
                                            {
                                                this.FallList.Add(this.ExsitBubble[newGridX][gridY]);
                                                this.ExsitBubble[newGridX][gridY] = null;
                                            }
                                        }
                                        this.totalFallCount += this.fallKindNeighbors.Count;
                                    }
                                }
                                else
                                {
                                    // Any other bubble touched by an iron ball is removed alone,
                                    // through RemoveList, and collisionBubbleSprite is cleared
                                    // before the detached-bubble check.
                                    int hitGridX = this.collisionBubbleSprite.GetComponent<BubbleEle>().newGridX;
                                    int hitGridY = this.collisionBubbleSprite.GetComponent<BubbleEle>().gridY;
                                    if (this.ExsitBubble[hitGridX][hitGridY] != null)
                                    {
                                        this.ExsitBubble[hitGridX][hitGridY].GetComponent<BubbleEle>().effect = true;
                                        this.RemoveList.Add(this.ExsitBubble[hitGridX][hitGridY]);
                                        this.ExsitBubble[hitGridX][hitGridY] = null;
                                    }
                                    this.collisionBubbleSprite = null;
                                    this.fallKindNeighbors = this.CheckFallBobble();
                                    if (this.fallKindNeighbors != null)
                                    {
                                        for (int m = 0; m < this.fallKindNeighbors.Count; m++)
                                        {
                                            int newGridX = this.fallKindNeighbors[m].GetComponent<BubbleEle>().newGridX;
                                            int gridY = this.fallKindNeighbors[m].GetComponent<BubbleEle>().gridY;
                                            if (this.ExsitBubble[newGridX][gridY] != null)
                                            {
                                                this.FallList.Add(this.ExsitBubble[newGridX][gridY]);
                                                this.ExsitBubble[newGridX][gridY] = null;
                                            }
                                        }
                                        this.totalFallCount += this.fallKindNeighbors.Count;
                                    }
                                }
                                this.CheckList.Clear();
                            }
                            else if (this.collisionBubbleSprite.GetComponent<BubbleEle>().kind == BubbleKind.ElectricEffect)
                            {
                                // An ordinary shot hitting an electric bubble clears that bubble's
                                // line with the same fall handling as the iron ball case. Here the
                                // shot ends: fire is cleared and the flying object destroyed.
                                if (CommonSetting.Instance.IsSound)
                                {
                                    AudioSource.PlayClipAtPoint(Res.AudioClips["ele"], this.gameContainer.transform.position);
                                }
                                int hitGridX = this.collisionBubbleSprite.GetComponent<BubbleEle>().newGridX;
                                for (int n = 0; n < this.GRID_X_SIZE; n++)
                                {
                                    if (this.ExsitBubble[hitGridX][n] != null)
                                    {
                                        this.ExsitBubble[hitGridX][n].GetComponent<BubbleEle>().effect = true;
                                        this.RemoveList.Add(this.ExsitBubble[hitGridX][n]);
                                        this.ExsitBubble[hitGridX][n] = null;
                                    }
                                }
                                this.fallKindNeighbors = this.CheckFallBobble();
                                if (this.fallKindNeighbors != null)
                                {
                                    for (int i = 0; i < this.fallKindNeighbors.Count; i++)
                                    {
                                        int newGridX = this.fallKindNeighbors[i].GetComponent<BubbleEle>().newGridX;
                                        int gridY = this.fallKindNeighbors[i].GetComponent<BubbleEle>().gridY;
                                        if (this.ExsitBubble[newGridX][gridY] != null)
                                        {
                                            this.FallList.Add(this.ExsitBubble[newGridX][gridY]);
                                            this.ExsitBubble[newGridX][gridY] = null;
                                        }
                                    }
                                    this.totalFallCount += this.fallKindNeighbors.Count;
                                }
                                this.CheckList.Clear();
                                this.fire = false;
                                this.checkBubble.gameObject.SetActive(false);
                                UnityEngine.Object.Destroy(this.checkBubble);
                                this.checkBubble = null;
                            }
                            else
                            {
                                // A money bubble pays out instead of blocking the shot. A
                                // GoldCoinEle flies from the bubble toward a fixed point and calls
                                // GetCoin when it finishes.
                                if (this.collisionBubbleSprite.GetComponent<BubbleEle>().kind == BubbleKind.Money)
                                {
                                    if (CommonSetting.Instance.IsSound)
                                    {
                                        AudioSource.PlayClipAtPoint(Res.AudioClips["get_money"], this.collisionBubbleSprite.transform.position);
                                    }
                                    GoldCoinEle goldCoinEle = this.frontContainer.gameObject.AddGo("GoldCoin", string.Empty).AddComponent<GoldCoinEle>();
                                    goldCoinEle.Initialize(this.collisionBubbleSprite.transform.position, new Vector3(-211f, 373f, 0f));
                                    goldCoinEle.CompleteAction = new Action(this.GetCoin);
                                    // The money bubble is destroyed directly rather than through
                                    // RemoveList, and no detached-bubble check follows.
                                    this.ExsitBubble[this.collisionBubbleSprite.GetComponent<BubbleEle>().newGridX][this.collisionBubbleSprite.GetComponent<BubbleEle>().gridY].GetComponent<BubbleEle>().effect = true;
                                    this.ExsitBubble[this.collisionBubbleSprite.GetComponent<BubbleEle>().newGridX][this.collisionBubbleSprite.GetComponent<BubbleEle>().gridY].SetActive(false);
                                    UnityEngine.Object.Destroy(this.ExsitBubble[this.collisionBubbleSprite.GetComponent<BubbleEle>().newGridX][this.collisionBubbleSprite.GetComponent<BubbleEle>().gridY]);
                                    this.ExsitBubble[this.collisionBubbleSprite.GetComponent<BubbleEle>().newGridX][this.collisionBubbleSprite.GetComponent<BubbleEle>().gridY] = null;
                                    this.CheckList.Clear();
                                    this.collisionBubbleSprite = null;
                                    // Returning leaves the shot alive with fire and setAngle still
                                    // set, so it keeps moving and meets its next bubble on a later
                                    // frame. It also skips RemoveDisBubble, the score and coin
                                    // display updates and CheckGameOver for this frame.
                                    return;
                                }
                                // A bomb shot explodes on contact unless the hit bubble was
                                // electric or money, which were handled above. A nine-frame
                                // animation built from sprites bz_0 to bz_8 plays at the shot's
                                // position.
                                if (this.checkBubble.GetComponent<BubbleEle>().kind == BubbleKind.Bomb)
                                {
                                    if (CommonSetting.Instance.IsSound)
                                    {
                                        AudioSource.PlayClipAtPoint(Res.AudioClips["bombo"], this.gameContainer.transform.position);
                                    }
                                    List<Sprite> list = new List<Sprite>();
                                    for (int i = 0; i < 9; i++)
                                    {
                                        list.Add(Res.SpriteGet("PlayScreen", "bz_" + i, false));
                                    }
                                    FrameEle frameEle = this.gameContainer.gameObject.AddGo("baoza", string.Empty).AddComponent<FrameEle>();
                                    frameEle.transform.position = this.checkBubble.transform.position;
                                    // The blast sprite is scaled twice in x and y; z scale is 0.
                                    frameEle.transform.localScale = new Vector3(2f, 2f, 0f);
                                    frameEle.Initialize(120, list, false);
                                    // The list is emptied and then replaced by
                                    // RemoveNearBombBubble's result for the hit bubble; only that
                                    // result is read below.
                                    this.nearBombNeighbors.Clear();
                                    this.nearBombNeighbors = this.RemoveNearBombBubble(this.collisionBubbleSprite);
                                    if (this.nearBombNeighbors.Count > 0)
                                    {
                                        // Null entries are removed in place. i-- steps back so
                                        // that the element shifted into the freed index is still
                                        // checked.
                                        for (int i = 0; i < this.nearBombNeighbors.Count; i++)
                                        {
                                            if (this.nearBombNeighbors[i] == null)
                                            {
                                                this.nearBombNeighbors.Remove(this.nearBombNeighbors[i]);
                                                i--;
                                            }
                                        }
                                        // A combo is counted only when at least one non-null
                                        // neighbour survives the filter.
                                        if (this.nearBombNeighbors.Count > 0)
                                        {
                                            this.isCombo = true;
                                            EndlessGameConfig.Combo++;
                                        }
                                        // Each bomb neighbour is marked WillFall and effect and
                                        // moved into RemoveList. Its cell is used without a null
                                        // test, so the code relies on every listed neighbour still
                                        // occupying its cell.
                                        for (int i = 0; i < this.nearBombNeighbors.Count; i++)
                                        {
                                            if (this.nearBombNeighbors[i] != null)
                                            {
                                                int newGridX = this.nearBombNeighbors[i].GetComponent<BubbleEle>().newGridX;
                                                int gridY = this.nearBombNeighbors[i].GetComponent<BubbleEle>().gridY;
                                                this.ExsitBubble[newGridX][gridY].GetComponent<BubbleEle>().state = BubbleState.WillFall;
                                                this.ExsitBubble[newGridX][gridY].GetComponent<BubbleEle>().effect = true;
                                                this.RemoveList.Add(this.ExsitBubble[newGridX][gridY]);
                                                this.ExsitBubble[newGridX][gridY] = null;
                                            }
                                        }
                                        // Bubbles left detached by the blast are marked WillFall
                                        // and moved to FallList; here totalFallCount is set to the
                                        // count, replacing any earlier total.
                                        this.fallKindNeighbors = this.CheckFallBobble();
                                        if (this.fallKindNeighbors != null)
                                        {
                                            for (int i = 0; i < this.fallKindNeighbors.Count; i++)
                                            {
                                                if (this.fallKindNeighbors[i] != null)
                                                {
                                                    int newGridX = this.fallKindNeighbors[i].GetComponent<BubbleEle>().newGridX;
                                                    int gridY = this.fallKindNeighbors[i].GetComponent<BubbleEle>().gridY;
                                                    if (this.ExsitBubble[newGridX][gridY] != null)
                                                    {
                                                        this.ExsitBubble[newGridX][gridY].GetComponent<BubbleEle>().state = BubbleState.WillFall;
                                                        this.FallList.Add(this.ExsitBubble[newGridX][gridY]);
                                                        this.ExsitBubble[newGridX][gridY] = null;
                                                    }
                                                }
                                            }
                                            this.totalFallCount = this.fallKindNeighbors.Count;
                                        }
                                        // nextKind is refreshed only when the blast had neighbours
                                        // to process.
                                        this.nextKind = this.GetBubbleKind();
                                    }
                                    // The bomb never joins the grid: the shot is destroyed, fire
                                    // cleared and the collision reference dropped, whether or not
                                    // anything was blown up.
                                    this.CheckList.Clear();
                                    this.collisionBubbleSprite = null;
                                    this.fire = false;
                                    this.checkBubble.gameObject.SetActive(false);
                                    UnityEngine.Object.Destroy(this.checkBubble);
                                    this.checkBubble = null;
                                }
                                else
                                {
                                    // An air bubble is popped on contact and, like money, does not
                                    // stop the shot. It is destroyed directly, CheckList is
                                    // cleared, and the method returns with the shot still flying
                                    // and the end-of-frame updates skipped.
                                    if (this.collisionBubbleSprite.GetComponent<BubbleEle>().kind == BubbleKind.Air)
                                    {
                                        this.ExsitBubble[this.collisionBubbleSprite.GetComponent<BubbleEle>().newGridX][this.collisionBubbleSprite.GetComponent<BubbleEle>().gridY].GetComponent<BubbleEle>().effect = true;
                                        this.ExsitBubble[this.collisionBubbleSprite.GetComponent<BubbleEle>().newGridX][this.collisionBubbleSprite.GetComponent<BubbleEle>().gridY].SetActive(false);
                                        UnityEngine.Object.Destroy(this.ExsitBubble[this.collisionBubbleSprite.GetComponent<BubbleEle>().newGridX][this.collisionBubbleSprite.GetComponent<BubbleEle>().gridY]);
                                        this.ExsitBubble[this.collisionBubbleSprite.GetComponent<BubbleEle>().newGridX][this.collisionBubbleSprite.GetComponent<BubbleEle>().gridY] = null;
                                        this.CheckList.Clear();
                                        this.collisionBubbleSprite = null;
                                        return;
                                    }
                                    // The special path is taken when the shot is special or the
                                    // hit bubble is special.
                                    if ((this.checkBubble.GetComponent<BubbleEle>().kind == BubbleKind.Special && this.collisionBubbleSprite.GetComponent<BubbleEle>().kind != BubbleKind.Air) || this.collisionBubbleSprite.GetComponent<BubbleEle>().kind == BubbleKind.Special)
                                    {
                                        this.CheckList.Clear();
                                        // Correctionbits derives a value from the shot and the hit
                                        // bubble, and AddNewBubble receives it unless addFirstRow
                                        // is set. The code after reads newBubble and skips
                                        // matching when it is null.
                                        int bits = this.Correctionbits(this.checkBubble.GetComponent<BubbleEle>(), this.collisionBubbleSprite.GetComponent<BubbleEle>());
                                        if (!this.addFirstRow)
                                        {
                                            this.AddNewBubble(bits);
                                        }
                                        // Matching through special bubbles scans the placed
                                        // bubble's neighbours and stops at the first neighbour
                                        // whose group has more than two members. Groups are merged
                                        // into the fresh sameKindNeighbors list without
                                        // duplicates.
                                        this.sameKindNeighbors = new List<GameObject>();
                                        if (this.newBubble != null)
                                        {
                                            List<GameObject> neighbors = this.GetNeighbors(this.newBubble.GetComponent<BubbleEle>().newGridX, this.newBubble.GetComponent<BubbleEle>().gridY);
                                            for (int i = 0; i < neighbors.Count; i++)
                                            {
                                                GameObject bubble = neighbors[i];
                                                if (bubble.GetComponent<BubbleEle>().kind == BubbleKind.Special)
                                                {
                                                    if (this.newBubble.GetComponent<BubbleEle>().kind != BubbleKind.Special)
                                                    {
                                                        // A non-special placed bubble next to a special one
                                                        // looks for a group of its own kind reached through
                                                        // that special bubble, using the two-argument
                                                        // GetSameKindNeighbors.
                                                        List<GameObject> sameKindNeighbors = this.GetSameKindNeighbors(bubble, this.newBubble.GetComponent<BubbleEle>().kind);
                                                        if (sameKindNeighbors.Count > 2)
                                                        {
                                                            for (int j = 0; j < sameKindNeighbors.Count; j++)
                                                            {
                                                                GameObject sameBubble = sameKindNeighbors[j];
                                                                if (!this.sameKindNeighbors.Contains(sameBubble))
                                                                {
                                                                    this.sameKindNeighbors.Add(sameBubble);
                                                                }
                                                            }
                                                            break;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Two special bubbles side by side need a kind to
                                                        // match on. Up to three searches take the first
                                                        // non-special neighbour, each later find overwriting
                                                        // bubbleKind: the special neighbour's neighbours,
                                                        // the same list again when it has more than one
                                                        // entry, then the placed bubble's neighbours when
                                                        // there are more than one. A non-special neighbour
                                                        // of the placed bubble therefore wins; if none is
                                                        // found bubbleKind stays Null.
                                                        BubbleKind bubbleKind = BubbleKind.Null;
                                                        List<GameObject> specialNeighbors = this.GetNeighbors(bubble.GetComponent<BubbleEle>().newGridX, bubble.GetComponent<BubbleEle>().gridY);
                                                        for (int j = 0; j < specialNeighbors.Count; j++)
                                                        {
                                                            GameObject neighbor = specialNeighbors[j];
                                                            if (neighbor.GetComponent<BubbleEle>().kind != BubbleKind.Special)
                                                            {
                                                                bubbleKind = neighbor.GetComponent<BubbleEle>().kind;
                                                                break;
                                                            }
                                                        }
                                                        specialNeighbors = this.GetNeighbors(bubble.GetComponent<BubbleEle>().newGridX, bubble.GetComponent<BubbleEle>().gridY);
                                                        if (specialNeighbors.Count > 1)
                                                        {
                                                            for (int j = 0; j < specialNeighbors.Count; j++)
                                                            {
                                                                GameObject neighbor = specialNeighbors[j];
                                                                if (neighbor.GetComponent<BubbleEle>().kind != BubbleKind.Special)
                                                                {
                                                                    bubbleKind = neighbor.GetComponent<BubbleEle>().kind;
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                        specialNeighbors = this.GetNeighbors(this.newBubble.GetComponent<BubbleEle>().newGridX, this.newBubble.GetComponent<BubbleEle>().gridY);
                                                        if (specialNeighbors.Count > 1)
                                                        {
                                                            for (int j = 0; j < specialNeighbors.Count; j++)
                                                            {
                                                                GameObject neighbor = specialNeighbors[j];
                                                                if (neighbor.GetComponent<BubbleEle>().kind != BubbleKind.Special)
                                                                {
                                                                    bubbleKind = neighbor.GetComponent<BubbleEle>().kind;
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                        // The group of the chosen kind is grown from the
                                                        // special neighbour; as elsewhere, more than two
                                                        // members counts as a match.
                                                        specialNeighbors = this.GetSameKindNeighbors(bubble, bubbleKind);
                                                        if (specialNeighbors.Count > 2)
                                                        {
                                                            for (int j = 0; j < specialNeighbors.Count; j++)
                                                            {
                                                                GameObject sameBubble = specialNeighbors[j];
                                                                if (!this.sameKindNeighbors.Contains(sameBubble))
                                                                {
                                                                    this.sameKindNeighbors.Add(sameBubble);
                                                                }
                                                            }
                                                            break;
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // An ordinary neighbour uses the one-argument
                                                    // GetSameKindNeighbors, which works from that
                                                    // neighbour alone.
                                                    List<GameObject> neighborMatches = this.GetSameKindNeighbors(bubble);
                                                    if (neighborMatches.Count > 2)
                                                    {
                                                        for (int j = 0; j < neighborMatches.Count; j++)
                                                        {
                                                            GameObject sameBubble = neighborMatches[j];
                                                            if (!this.sameKindNeighbors.Contains(sameBubble))
                                                            {
                                                                this.sameKindNeighbors.Add(sameBubble);
                                                            }
                                                        }
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        // Three or more collected bubbles pop. The combo grows,
                                        // and each bubble still in its cell is marked WillFall and
                                        // effect, added to RemoveList and cleared from the grid.
                                        if (this.sameKindNeighbors.Count >= 3)
                                        {
                                            this.isCombo = true;
                                            EndlessGameConfig.Combo++;
                                            if (CommonSetting.Instance.IsSound)
                                            {
                                                AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_dis"], this.gameContainer.gameObject.transform.position);
                                            }
                                            for (int i = 0; i < this.sameKindNeighbors.Count; i++)
                                            {
                                                int newGridX = this.sameKindNeighbors[i].GetComponent<BubbleEle>().newGridX;
                                                int gridY = this.sameKindNeighbors[i].GetComponent<BubbleEle>().gridY;
                                                if (this.ExsitBubble[newGridX][gridY] != null)
                                                {
                                                    this.ExsitBubble[newGridX][gridY].GetComponent<BubbleEle>().state = BubbleState.WillFall;
                                                    this.ExsitBubble[newGridX][gridY].GetComponent<BubbleEle>().effect = true;
                                                    this.RemoveList.Add(this.ExsitBubble[newGridX][gridY]);
                                                    this.ExsitBubble[newGridX][gridY] = null;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (CommonSetting.Instance.IsSound)
                                            {
                                                AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_no_dis"], this.gameContainer.gameObject.transform.position);
                                            }
                                            // A miss sets Combo to -1 rather than 0, so the next
                                            // pop brings it to 0 and the one after to 1.
                                            this.isCombo = false;
                                            EndlessGameConfig.Combo = -1;
                                        }
                                        // The detached-bubble check runs after a pop or a miss, so
                                        // it sees the cells just cleared; totalFallCount is
                                        // assigned here.
                                        this.fallKindNeighbors = this.CheckFallBobble();
                                        if (this.fallKindNeighbors != null)
                                        {
                                            for (int i = 0; i < this.fallKindNeighbors.Count; i++)
                                            {
                                                int newGridX = this.fallKindNeighbors[i].GetComponent<BubbleEle>().newGridX;
                                                int gridY = this.fallKindNeighbors[i].GetComponent<BubbleEle>().gridY;
                                                if (this.ExsitBubble[newGridX][gridY] != null)
                                                {
                                                    this.ExsitBubble[newGridX][gridY].GetComponent<BubbleEle>().state = BubbleState.WillFall;
                                                    this.FallList.Add(this.ExsitBubble[newGridX][gridY]);
                                                    this.ExsitBubble[newGridX][gridY] = null;
                                                }
                                            }
                                            this.totalFallCount = this.fallKindNeighbors.Count;
                                        }
                                        // After every special placement BrethEffects is called
                                        // with 6 and 0.05f, the flying shot object is destroyed,
                                        // fire is cleared and nextKind is refreshed.
                                        this.BrethEffects(6, 0.05f);
                                        this.fire = false;
                                        this.checkBubble.gameObject.SetActive(false);
                                        UnityEngine.Object.Destroy(this.checkBubble);
                                        this.checkBubble = null;
                                        this.nextKind = this.GetBubbleKind();
                                    }
                                    else if (this.checkBubble.GetComponent<BubbleEle>().kind == BubbleKind.ElectricEffect)
                                    {
                                        // An electric shot clears the whole line of the bubble it
                                        // hit, the same way as when an electric bubble is hit, and
                                        // never joins the grid.
                                        if (CommonSetting.Instance.IsSound)
                                        {
                                            AudioSource.PlayClipAtPoint(Res.AudioClips["ele"], this.gameContainer.transform.position);
                                        }
                                        int hitGridX = this.collisionBubbleSprite.GetComponent<BubbleEle>().newGridX;
                                        for (int i = 0; i < this.GRID_X_SIZE; i++)
                                        {
                                            if (this.ExsitBubble[hitGridX][i] != null)
                                            {
                                                this.ExsitBubble[hitGridX][i].GetComponent<BubbleEle>().effect = true;
                                                this.RemoveList.Add(this.ExsitBubble[hitGridX][i]);
                                                this.ExsitBubble[hitGridX][i] = null;
                                            }
                                        }
                                        this.fallKindNeighbors = this.CheckFallBobble();
                                        if (this.fallKindNeighbors != null)
                                        {
                                            for (int i = 0; i < this.fallKindNeighbors.Count; i++)
                                            {
                                                int newGridX = this.fallKindNeighbors[i].GetComponent<BubbleEle>().newGridX;
                                                int gridY = this.fallKindNeighbors[i].GetComponent<BubbleEle>().gridY;
                                                if (this.ExsitBubble[newGridX][gridY] != null)
                                                {
                                                    this.FallList.Add(this.ExsitBubble[newGridX][gridY]);
                                                    this.ExsitBubble[newGridX][gridY] = null;
                                                }
                                            }
                                            this.totalFallCount += this.fallKindNeighbors.Count;
                                        }
                                        this.CheckList.Clear();
                                        this.fire = false;
                                        this.checkBubble.gameObject.SetActive(false);
                                        UnityEngine.Object.Destroy(this.checkBubble);
                                        this.checkBubble = null;
                                    }
                                    else
                                    {
                                        // Ordinary placement: the shot goes into the grid as in
                                        // the special path. Then the placed bubble's neighbours
                                        // are scanned once.
                                        int bits = this.Correctionbits(this.checkBubble.GetComponent<BubbleEle>(), this.collisionBubbleSprite.GetComponent<BubbleEle>());
                                        if (!this.addFirstRow)
                                        {
                                            this.AddNewBubble(bits);
                                        }
                                        bool hitElectric = false;
                                        bool hitToxic = false;
                                        if (this.newBubble != null)
                                        {
                                            List<GameObject> neighbors = this.GetNeighbors(this.newBubble.GetComponent<BubbleEle>().newGridX, this.newBubble.GetComponent<BubbleEle>().gridY);
                                            for (int i = 0; i < neighbors.Count; i++)
                                            {
                                                GameObject neighbor = neighbors[i];
                                                if (neighbor != null && neighbor.GetComponent<BubbleEle>().kind == BubbleKind.ElectricEffect)
                                                {
                                                    // The first electric neighbour turns the outcome
                                                    // into a line clear and becomes
                                                    // collisionBubbleSprite. The scan stops there, so
                                                    // toxic neighbours later in the list are not
                                                    // charged.
                                                    hitElectric = true;
                                                    this.collisionBubbleSprite = neighbor;
                                                    break;
                                                }
                                                // Landing next to a toxic bubble costs 1000 points,
                                                // clamped at zero. It is charged at most once per
                                                // shot through hitToxic. It is skipped when the bubble
                                                // hit was itself toxic, because that hit was already
                                                // charged above.
                                                if (neighbor.GetComponent<BubbleEle>().IsToxic && !this.collisionBubbleSprite.GetComponent<BubbleEle>().IsToxic && !hitToxic)
                                                {
                                                    hitToxic = true;
                                                    PlayerData.Instance.Score -= 1000;
                                                    if (PlayerData.Instance.Score < 0)
                                                    {
                                                        PlayerData.Instance.Score = 0;
                                                    }
                                                    if (CommonSetting.Instance.IsSound)
                                                    {
                                                        AudioSource.PlayClipAtPoint(Res.AudioClips["hit_toxic_bubble"], neighbor.gameObject.transform.position);
                                                    }
                                                    ScoreUpEle scoreUpEle = this.gameContainer.gameObject.AddGo("ScoreUpEle", string.Empty).AddComponent<ScoreUpEle>();
                                                    scoreUpEle.Initialize_ToxicScore("-" + 1000.ToString(), neighbor.transform.position, 0f);
                                                }
                                            }
                                        }
                                        // Without an electric neighbour, the placed bubble's
                                        // same-kind group is looked up; three or more members pop.
                                        if (!hitElectric)
                                        {
                                            if (this.newBubble != null)
                                            {
                                                this.sameKindNeighbors = this.GetSameKindNeighbors(this.newBubble);
                                            }
                                            if (this.sameKindNeighbors != null)
                                            {
                                                if (this.sameKindNeighbors.Count >= 3)
                                                {
                                                    this.isCombo = true;
                                                    EndlessGameConfig.Combo++;
                                                    if (CommonSetting.Instance.IsSound)
                                                    {
                                                        AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_dis"], this.gameContainer.gameObject.transform.position);
                                                    }
                                                    for (int i = 0; i < this.sameKindNeighbors.Count; i++)
                                                    {
                                                        int newGridX = this.sameKindNeighbors[i].GetComponent<BubbleEle>().newGridX;
                                                        int gridY = this.sameKindNeighbors[i].GetComponent<BubbleEle>().gridY;
                                                        if (this.ExsitBubble[newGridX][gridY] != null)
                                                        {
                                                            // Before a matched bubble leaves the grid its Ice
                                                            // neighbours thaw. Each takes the matched bubble's
                                                            // kind, SetBubble refreshes it, and an ice particle
                                                            // burst built from three sprites plays at its
                                                            // position. The thawed bubble stays in the grid; it
                                                            // is only converted.
                                                            List<GameObject> neighbors = this.GetNeighbors(newGridX, gridY);
                                                            for (int j = 0; j < neighbors.Count; j++)
                                                            {
                                                                GameObject neighbor = neighbors[j];
                                                                if (neighbor.GetComponent<BubbleEle>().kind == BubbleKind.Ice)
                                                                {
                                                                    neighbor.GetComponent<BubbleEle>().kind = this.sameKindNeighbors[i].GetComponent<BubbleEle>().kind;
                                                                    neighbor.GetComponent<BubbleEle>().SetBubble();
                                                                    if (CommonSetting.Instance.IsSound)
                                                                    {
                                                                        AudioSource.PlayClipAtPoint(Res.AudioClips["ice_breaking"], neighbor.gameObject.transform.position);
                                                                    }
                                                                    List<Sprite> iceSprites = new List<Sprite>();
                                                                    iceSprites.Add(Res.SpriteGet("PlayScreen", "lizi_ice_01", false));
                                                                    iceSprites.Add(Res.SpriteGet("PlayScreen", "lizi_ice_02", false));
                                                                    iceSprites.Add(Res.SpriteGet("PlayScreen", "lizi_ice_03", false));
                                                                    ParticleEleContainer particleEleContainer = this.gameContainer.gameObject.AddGo("ParticleEleContainer", string.Empty).AddComponent<ParticleEleContainer>();
                                                                    particleEleContainer.gameObject.transform.position = neighbor.transform.position;
                                                                    particleEleContainer.Initialize(ParticleEleContainerData.ParticleEleContainerDatas["Ice"], iceSprites);
                                                                    particleEleContainer.AddParticles(new Vector3(0f, 0f), false);
                                                                }
                                                            }
                                                            // The matched bubble is marked WillFall and effect,
                                                            // added to RemoveList and cleared from its cell
                                                            // after its Ice neighbours are handled.
                                                            this.ExsitBubble[newGridX][gridY].GetComponent<BubbleEle>().state = BubbleState.WillFall;
                                                            this.ExsitBubble[newGridX][gridY].GetComponent<BubbleEle>().effect = true;
                                                            this.RemoveList.Add(this.ExsitBubble[newGridX][gridY]);
                                                            this.ExsitBubble[newGridX][gridY] = null;
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // A miss is handled as in the special path: the
                                                    // no-match sound plays and Combo drops to -1.
                                                    if (CommonSetting.Instance.IsSound)
                                                    {
                                                        AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_no_dis"], this.gameContainer.gameObject.transform.position);
                                                    }
                                                    this.isCombo = false;
                                                    EndlessGameConfig.Combo = -1;
                                                }
                                                // After a pop or a miss, falls are checked with
                                                // totalFallCount assigned, BrethEffects runs and
                                                // nextKind is refreshed.
                                                this.fallKindNeighbors = this.CheckFallBobble();
                                                if (this.fallKindNeighbors != null)
                                                {
                                                    for (int i = 0; i < this.fallKindNeighbors.Count; i++)
                                                    {
                                                        int newGridX = this.fallKindNeighbors[i].GetComponent<BubbleEle>().newGridX;
                                                        int gridY = this.fallKindNeighbors[i].GetComponent<BubbleEle>().gridY;
                                                        if (this.ExsitBubble[newGridX][gridY] != null)
                                                        {
                                                            this.ExsitBubble[newGridX][gridY].GetComponent<BubbleEle>().state = BubbleState.WillFall;
                                                            this.FallList.Add(this.ExsitBubble[newGridX][gridY]);
                                                            this.ExsitBubble[newGridX][gridY] = null;
                                                        }
                                                    }
                                                    this.totalFallCount = this.fallKindNeighbors.Count;
                                                }
                                                this.BrethEffects(6, 0.05f);
                                                this.nextKind = this.GetBubbleKind();
                                            }
                                        }
                                        else
                                        {
                                            // With an electric neighbour, that neighbour's whole
                                            // line is cleared, using the row of the
                                            // collisionBubbleSprite that was reassigned during the
                                            // scan; no match check runs.
                                            if (CommonSetting.Instance.IsSound)
                                            {
                                                AudioSource.PlayClipAtPoint(Res.AudioClips["ele"], this.gameContainer.transform.position);
                                            }
                                            int hitGridX = this.collisionBubbleSprite.GetComponent<BubbleEle>().newGridX;
                                            for (int i = 0; i < this.GRID_X_SIZE; i++)
                                            {
                                                if (this.ExsitBubble[hitGridX][i] != null)
                                                {
                                                    this.ExsitBubble[hitGridX][i].GetComponent<BubbleEle>().effect = true;
                                                    this.RemoveList.Add(this.ExsitBubble[hitGridX][i]);
                                                    this.ExsitBubble[hitGridX][i] = null;
                                                }
                                            }
                                            this.fallKindNeighbors = this.CheckFallBobble();
                                            if (this.fallKindNeighbors != null)
                                            {
                                                for (int i = 0; i < this.fallKindNeighbors.Count; i++)
                                                {
                                                    int newGridX = this.fallKindNeighbors[i].GetComponent<BubbleEle>().newGridX;
                                                    int gridY = this.fallKindNeighbors[i].GetComponent<BubbleEle>().gridY;
                                                    if (this.ExsitBubble[newGridX][gridY] != null)
                                                    {
                                                        this.FallList.Add(this.ExsitBubble[newGridX][gridY]);
                                                        this.ExsitBubble[newGridX][gridY] = null;
                                                    }
                                                }
                                                this.totalFallCount += this.fallKindNeighbors.Count;
                                            }
                                        }
                                        // The ordinary shot ends here in either case: CheckList is
                                        // cleared for a rebuild, fire drops and the flying object
                                        // is destroyed.
                                        this.CheckList.Clear();
                                        this.fire = false;
                                        this.checkBubble.gameObject.SetActive(false);
                                        UnityEngine.Object.Destroy(this.checkBubble);
                                        this.checkBubble = null;
                                    }
                                }
                            }
                            // After a resolved hit, the launch latch and addFirstRow are cleared
                            // so the next fire starts a new shot. The one exception is an iron
                            // ball still flying, whose latch is cleared only when it leaves the
                            // play area.
                            if (this.checkBubble == null || this.checkBubble.GetComponent<BubbleEle>().kind != BubbleKind.IronBall)
                            {
                                this.setAngle = false;
                                this.addFirstRow = false;
                            }
                        }
                    }
                }
                // These run on every Playing frame that did not return early, whether or not a
                // shot resolved; the coin and score displays take their targets from PlayerData.
                this.RemoveDisBubble();
                this.moneyEle.tarNumber = PlayerData.Instance.Coins;
                this.scoreEle.tarNumber = PlayerData.Instance.Score;
                // CheckGameOver runs last, so a switch to GameOver here is picked up by the block
                // below in this frame.
                this.CheckGameOver();
            }
            if (EndlessGameConfig.gameState == GameState.GameOver)
            {
                // setGameOverEffect makes the collection run once. The grid is scanned from the
                // highest first index down, and bubbles whose local y plus the board's y is at
                // most 400 are queued in FallList.
                if (this.setGameOverEffect)
                {
                    this.setGameOverEffect = false;
                    bool highBubbleFound = false;
                    for (int i = this.GRID_Y_SIZE - 1; i >= 0; i--)
                    {
                        for (int j = 0; j < this.GRID_X_SIZE; j++)
                        {
                            if (this.ExsitBubble[i][j] != null && this.ExsitBubble[i][j].transform.localPosition.y + this.gameObjContainer.transform.localPosition.y <= 400f)
                            {
                                this.FallList.Add(this.ExsitBubble[i][j]);
                            }
                            else if (this.ExsitBubble[i][j] != null && this.ExsitBubble[i][j].transform.localPosition.y + this.gameObjContainer.transform.localPosition.y > 400f)
                            {
                                // The first bubble above 400 ends the whole scan, so later cells
                                // are not queued. Worked case: with the board at -300, a bubble at
                                // local y 650 gives 350 and is queued; one at 720 gives 420 and
                                // stops the scan. The queued cells are not nulled in ExsitBubble.
                                highBubbleFound = true;
                                break;
                            }
                        }
                        if (highBubbleFound)
                        {
                            break;
                        }
                    }
                    // SetData runs once, right after the collection.
                    this.SetData();
                }
                // RemoveFallBubble runs on every GameOver frame. The end page opens once FallList
                // is empty, and IsToEndPage keeps Show from being called again on later frames.
                this.RemoveFallBubble();
                if (this.FallList.Count == 0 && !this.IsToEndPage)
                {
                    this.IsToEndPage = true;
                    GameOverPage.Instance.Show(true);
                }
            }
        }
    }
}
