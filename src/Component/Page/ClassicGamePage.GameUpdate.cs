/*
 * Drives one frame of the classic bubble-shooter board. It scrolls the bubble container down after
 * a run of shots or when bubbles sit too high, keeps the launcher's current, next and optional
 * third bubbles filled with kinds still present on the board, and flies the fired bubble and
 * resolves what it reaches. It then updates score, stars and the end-of-level states. All branches
 * share the ExsitBubble grid and the RemoveList, FallList and CheckList queues, and a shot is
 * tracked by the fire and setAngle flags with checkBubble as the moving object. Grid cells are
 * cleared before CheckFallBobble runs, so hanging bubbles are found against the updated board.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Popup;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using UnityEngine;

namespace Assets.Scripts.Component.Page
{
    public partial class ClassicGamePage : BaseGamePage
    {
        /// <summary>
        /// Runs as the page's per-frame game step. Its blocks are keyed on
        /// ClassicGameConfig.gameState and LevelUp, and an earlier block can change that state, so
        /// a later block can run in the same frame. For example, the play block sets LevelUp and
        /// the level-up block then runs, and the level-up block sets GameOver and the game-over
        /// block then runs.
        /// </summary>
        protected override void GameUpdate()
        {
            // The base update runs first, so anything it changes this frame is already visible to
            // the classic-mode checks below.
            base.GameUpdate();

            // The main play block is skipped once LevelUp is set; the level-up block further down
            // takes over while gameState is still Playing.
            if (ClassicGameConfig.gameState == GameState.Playing && !ClassicGameConfig.LevelUp)
            {
                // While a save-me restore is pending, the slow creeping step is neither started
                // nor advanced; the restore block near the end of this method clears
                // usingProtoSave, startLineEffect and shootNum before raising the board.
                if (usingProtoSave == false)
                {
                    // The creeping step is held back while either the 120-unit moveDown slide or
                    // the tweened layer push-down is in progress, so only one of them moves
                    // gameObjContainer at a time.
                    if (moveDown == false && !bubbleLyrNeedDown)
                    {
                        // Starts a 40-unit creep once eight or more shots have been counted and
                        // CheckBubbleBreath returns false. shootNum resets at once, so the next
                        // creep needs another eight shots. For example, with the container at y =
                        // 500 the target becomes 460.
                        if (shootNum >= 8 && CheckBubbleBreath() == false && !startLineEffect)
                        {
                            shootNum = 0;
                            startLineEffect = true;
                            lastStartPositionY = gameObjContainer.transform.localPosition.y - 40;
                        }

                        // The creep moves the container down by 3 units per second, so a 40-unit
                        // step takes about 13.3 seconds. The comparison looks one frame ahead,
                        // which stops the movement before it could pass the target.
                        if (startLineEffect)
                        {
                            float rePosition = gameObjContainer.transform.localPosition.y;
                            if (rePosition - 3f * Time.deltaTime > lastStartPositionY)
                            {
                                gameObjContainer.transform.localPosition -=
                                    new Vector3(0f, 3.0f, 0f) * Time.deltaTime;
                            }
                            else
                            {
                                // On the last frame the container is snapped exactly onto
                                // lastStartPositionY, with x and z set to 0, so any remainder left
                                // by the per-frame steps is absorbed here.
                                startLineEffect = false;
                                rePosition = lastStartPositionY;
                                gameObjContainer.transform.localPosition = new Vector3(0f, lastStartPositionY, 0f);
                            }
                        }
                    }
                }

                // moveDown slides the container toward nowPositionY minus 120 at 60 units per
                // second, about two seconds for the full drop. For example, with nowPositionY =
                // 600 the slide stops at 480, moving 1 unit per frame at 60 frames per second.
                if (moveDown)
                {
                    if (gameObjContainer.transform.localPosition.y - 60f * Time.deltaTime >
                        nowPositionY - 120)
                    {
                        gameObjContainer.transform.localPosition -=
                            new Vector3(0f, 60.0f, 0f) * Time.deltaTime;
                    }
                    else
                    {
                        // On arrival the slide also cancels any pending creep and zeroes the shot
                        // count, so the eight-shot counter restarts from the new position.
                        // nowPositionY is reset to 0 after the snap, so a later moveDown aims at
                        // -120 unless nowPositionY is given a new value first.
                        moveDown = false;
                        shootNum = 0;
                        startLineEffect = false;
                        gameObjContainer.transform.localPosition = new Vector3(0, nowPositionY - 120, 0);
                        nowPositionY = 0;
                    }
                }

                // The push-down check runs only when no push-down is pending, no bubble is queued
                // in RemoveList and no moveDown slide is running. The scan starts at the last row
                // (index GRID_Y_SIZE - 1) and stops at the first occupied cell it meets, so that
                // one bubble alone decides whether the layer moves.
                if (bubbleLyrNeedDown == false && RemoveList.Count == 0 && !moveDown)
                {
                    bool isCheck = false;
                    for (int i = GRID_Y_SIZE - 1; i >= 0; i--)
                    {
                        for (int j = 0; j < GRID_X_SIZE; j++)
                        {
                            if (ExsitBubble[i] != null && ExsitBubble[i][j] != null)
                            {
                                // The layer is pushed down when the found bubble's y in the
                                // container's parent space (container y plus bubble local y) is
                                // above 284 and the container itself is above 322. Example:
                                // container 330 and bubble -40 give 290, so both tests pass;
                                // container 320 fails the second test whatever the bubble.
                                bubbleLyrNeedDown = gameObjContainer.transform.localPosition.y +
                                                    ExsitBubble[i][j].transform.localPosition.y > 284f
                                    && gameObjContainer.transform.localPosition.y > 322f;
                                if (bubbleLyrNeedDown)
                                {
                                    // With no creep running, the container is first clamped so the
                                    // found bubble sits no higher than 365, then tweened 120 units
                                    // down over 0.5 seconds. Example: bubble local y -30 and
                                    // container 400 give 370, so the container is set to 395 and
                                    // then tweens to 275.
                                    if (startLineEffect == false)
                                    {
                                        if (ExsitBubble[i][j].transform.localPosition.y +
                                            gameObjContainer.transform.localPosition.y > 365f)
                                        {
                                            gameObjContainer.transform.localPosition = new Vector3(0,
                                                365f -
                                                ExsitBubble[i][j].transform.localPosition.y, 0);
                                        }
                                        gameObjContainer.transform
                                            .DOLocalMoveY(gameObjContainer.transform.localPosition.y - 120, 0.5f)
                                            .OnComplete(bubbleLyrDownComplete);
                                    }
                                    else
                                    {
                                        // If a creep was running, it is cancelled and the
                                        // container tweens to that creep's target in 0.3 seconds
                                        // instead. The push-down then covers only what remains of
                                        // the 40-unit step rather than a full 120 units.
                                        startLineEffect = false;
                                        gameObjContainer.transform.DOLocalMoveY(lastStartPositionY, 0.3f)
                                                .OnComplete(bubbleLyrDownComplete);
                                    }
                                }

                                // Set whether or not a push-down started, so the scan always ends
                                // at the first occupied cell; the outer loop stops through this
                                // flag.
                                isCheck = true;
                                break;
                            }
                        }

                        if (isCheck)
                        {
                            break;
                        }
                    }
                }

                // When both launcher slots are empty, a current bubble is created with
                // currentKind, attached as "Bubble_Cur" at curBublePosition, and its kind tints
                // the battery and, when the aiming line is drawn, the line as well.
                if (playerSprite == null && nextSprite == null)//创建当前泡泡
                {
                    playerSprite = (GameObject)Instantiate(Res.GameObjects["Bubble"]);
                    playerSprite.GetComponent<BubbleEle>().Initialize(-1, -1, currentKind,false, false, false);
                    batteryAndBubbleGo.gameObject.AddGo(playerSprite, "Bubble_Cur");
                    playerSprite.transform.localPosition = BubbleEle.curBublePosition;
                    batteryVGo.GetComponent<BatteryPlayVEle>().SetColor(playerSprite.GetComponent<BubbleEle>().kind);
                    if(isDrawLineOfSight)
                    {
                        batteryPlayLineVEle.SetColor(playerSprite.GetComponent<BubbleEle>().kind);
                    }
                }
                else if (playerSprite == null && nextSprite != null)
                {
                    // After a shot the current slot is null while the next bubble still exists.
                    // The battery view is hidden and AddBubbleEffect is called on every frame this
                    // state lasts.
                    batteryVGo.SetActive(false);
                    AddBubbleEffect();
                }
                else
                {
                    // A queued bubble whose colour no longer appears on the board is replaced with
                    // a fresh roll from GetBubbleKind. Special, Bomb, ElectricEffect and IronBall
                    // are exempt because they match no colour. SameRemove is also
                    // exempt.
                    if (CountBoardBubbles().Contains(playerSprite.GetComponent<BubbleEle>().kind) == false &&
                    playerSprite.GetComponent<BubbleEle>().kind !=
                    BubbleKind.Special
                    && playerSprite.GetComponent<BubbleEle>().kind !=
                    BubbleKind.Bomb
                    && playerSprite.GetComponent<BubbleEle>().kind !=
                    BubbleKind.ElectricEffect
                    && playerSprite.GetComponent<BubbleEle>().kind !=
                    BubbleKind.IronBall
                    && playerSprite.GetComponent<BubbleEle>().kind !=
                    BubbleKind.SameRemove)
                    {
                        // Deactivating first hides the stale bubble at once, because Unity's
                        // Destroy removes the object only after the current update loop.
                        playerSprite.gameObject.SetActive(false);
                        Destroy(playerSprite.gameObject);
                        
                        // The replacement is built like a fresh current bubble but with a kind
                        // from GetBubbleKind, and the battery and aiming line are recoloured to
                        // match it.
                        playerSprite = (GameObject)Instantiate(Res.GameObjects["Bubble"]);
                        playerSprite.GetComponent<BubbleEle>().Initialize(-1, -1, GetBubbleKind(), false, false, false);
                        batteryAndBubbleGo.gameObject.AddGo(playerSprite, "Bubble_Cur");
                        playerSprite.transform.localPosition = BubbleEle.curBublePosition;
                        batteryVGo.GetComponent<BatteryPlayVEle>().SetColor(playerSprite.GetComponent<BubbleEle>().kind);
                        if(isDrawLineOfSight)
                        {
                            batteryPlayLineVEle.SetColor(playerSprite.GetComponent<BubbleEle>().kind);
                        }
                    }

                    // The same replacement rule applies to the next slot, but only its own object
                    // is rebuilt, because the battery colour follows the current slot alone. Each
                    // slot calls CountBoardBubbles again, so every check sees the board as it is
                    // at that moment.
                    if (CountBoardBubbles().Contains(nextSprite.GetComponent<BubbleEle>().kind) == false &&
                    nextSprite.GetComponent<BubbleEle>().kind !=
                    BubbleKind.Special
                    && nextSprite.GetComponent<BubbleEle>().kind !=
                    BubbleKind.Bomb
                    && nextSprite.GetComponent<BubbleEle>().kind !=
                    BubbleKind.ElectricEffect
                    && nextSprite.GetComponent<BubbleEle>().kind !=
                    BubbleKind.IronBall
                    && nextSprite.GetComponent<BubbleEle>().kind !=
                    BubbleKind.SameRemove)
                    {
                        nextSprite.gameObject.SetActive(false);
                        Destroy(nextSprite.gameObject);
                       
                        // The fresh next bubble is attached as "Bubble_Sec" at secBublePosition,
                        // the same name and place the refill path below uses.
                        nextSprite = (GameObject)Instantiate(Res.GameObjects["Bubble"]);
                        
                        nextSprite.GetComponent<BubbleEle>().Initialize(-1, -1, GetBubbleKind(), false, false, false);
                        batteryAndBubbleGo.gameObject.AddGo(nextSprite, "Bubble_Sec");
                        nextSprite.transform.localPosition = BubbleEle.secBublePosition;
                    }

                    // The third slot is checked only in 3-bubble mode. SameRemove is exempt
                    // there too, as in the first check.
                    if (is3BubbleSwap && CountBoardBubbles().Contains(thirdSprite.GetComponent<BubbleEle>().kind) ==
                    false &&
                    thirdSprite.GetComponent<BubbleEle>().kind !=
                    BubbleKind.Special
                    && thirdSprite.GetComponent<BubbleEle>().kind !=
                    BubbleKind.Bomb
                    && thirdSprite.GetComponent<BubbleEle>().kind !=
                    BubbleKind.ElectricEffect
                    && thirdSprite.GetComponent<BubbleEle>().kind !=
                    BubbleKind.IronBall
                    && thirdSprite.GetComponent<BubbleEle>().kind !=
                    BubbleKind.SameRemove)
                    {
                        // The stale third bubble is hidden and destroyed before its replacement is
                        // attached as "Bubble_Thi" at thirdBublePosition.
                        thirdSprite.gameObject.SetActive(false);
                        Destroy(thirdSprite.gameObject);

                        thirdSprite = (GameObject)Instantiate(Res.GameObjects["Bubble"]);

                        thirdSprite.GetComponent<BubbleEle>().Initialize(-1, -1, GetBubbleKind(), false, false, false);
                        batteryAndBubbleGo.gameObject.AddGo(thirdSprite, "Bubble_Thi");
                        thirdSprite.transform.localPosition = BubbleEle.thirdBublePosition;
                    }
                }

                // currentKind is copied from nextKind on every playing frame, after the slot
                // checks above. Within this method it is read only when a fresh current bubble is
                // created at the top of the slot logic, so a bubble created in one frame uses the
                // value copied in the frame before.
                currentKind = nextKind;

                // When GetBubbleKind yields BubbleKind.Null, nothing is refilled this frame. Each
                // call below is a separate call, so the kind tested here need not be the kind the
                // new bubbles receive.
                if (GetBubbleKind() != BubbleKind.Null)
                {
                    if (is3BubbleSwap)
                    {
                        // In three-bubble mode the third slot is filled first, because the
                        // next-slot refill below copies the third bubble's kind and needs
                        // thirdSprite to exist.
                        if (thirdSprite == null)
                        {
                            thirdSprite = (GameObject)Instantiate(Res.GameObjects["Bubble"]);
                            BubbleEle thirdBubbleEle = thirdSprite.GetComponent<BubbleEle>();
                            
                            thirdBubbleEle.Initialize(-3,-3, GetBubbleKind(), false, false, false);
                            batteryAndBubbleGo.gameObject.AddGo(thirdSprite, "Bubble_Thi");
                            thirdSprite.transform.localPosition = BubbleEle.thirdBublePosition;
                        }
                    }

                    // nextKind is drawn before the slot is rebuilt. Because currentKind copies
                    // nextKind each frame, this draw sets currentKind from the following frame on.
                    if (nextSprite == null)//创建预备泡泡
                    {
                        nextKind = GetBubbleKind();
                        if (is3BubbleSwap == false)
                        {
                            // In two-slot mode the new next bubble gets its own GetBubbleKind
                            // call, separate from the nextKind drawn just above.
                            nextSprite = (GameObject)Instantiate(Res.GameObjects["Bubble"]);
                            BubbleEle nextBubbleEle = nextSprite.GetComponent<BubbleEle>();
                            nextBubbleEle.Initialize(-2, -2, GetBubbleKind(), false, false, false);
                            batteryAndBubbleGo.gameObject.AddGo(nextSprite, "Bubble_Sec");
                            nextSprite.transform.localPosition = BubbleEle.secBublePosition;
                        }
                        else
                        {
                            // Three-slot mode shifts the queue: the next bubble takes the third
                            // bubble's kind, then the third slot is rebuilt with nextKind.
                            // Example: the third slot holds Red and nextKind is drawn as Blue, so
                            // next becomes Red and the new third bubble is Blue.
                            nextSprite = (GameObject)Instantiate(Res.GameObjects["Bubble"]);
                            BubbleEle nextBubbleEle = nextSprite.GetComponent<BubbleEle>();
                            nextBubbleEle.Initialize(-2, -2, thirdSprite.GetComponent<BubbleEle>().kind, false, false, false);
                            batteryAndBubbleGo.gameObject.AddGo(nextSprite, "Bubble_Sec");
                            nextSprite.transform.localPosition = BubbleEle.secBublePosition;

                            // The old third object is hidden and destroyed before its replacement
                            // is created under the same name "Bubble_Thi".
                            thirdSprite.gameObject.SetActive(false);
                            Destroy(thirdSprite);

                            thirdSprite = (GameObject)Instantiate(Res.GameObjects["Bubble"]);
                            BubbleEle thirdBubbleEle = thirdSprite.GetComponent<BubbleEle>();
                            
                            thirdBubbleEle.Initialize(-3,-3, nextKind, false, false, false);
                            batteryAndBubbleGo.gameObject.AddGo(thirdSprite, "Bubble_Thi");
                            thirdSprite.transform.localPosition = BubbleEle.thirdBublePosition;
                        }
                    }
                }

                // A shot is in progress. On its first frame (setAngle false) the flying bubble is
                // built from the current bubble. On every later frame it is advanced and resolved
                // below until a branch clears fire and setAngle.
                if (fire)
                {
                    if (setAngle == false)
                    {
                        setAngle = true;

                        // Any flying bubble left from an earlier shot is removed first, so only
                        // one checkBubble exists at a time.
                        if (checkBubble != null)
                        {
                            checkBubble.gameObject.SetActive(false);
                            Destroy(checkBubble);
                            checkBubble = null;
                        }

                        // The flying bubble copies the current bubble's kind, enters the Move
                        // state with the aim angle and is marked as fired. It reads playerSprite
                        // here, before the current bubble is destroyed a few steps below.
                        checkBubble = (GameObject)Instantiate(Res.GameObjects["Bubble"]);
                        BubbleEle checkBubbleEle = checkBubble.GetComponent<BubbleEle>();

                        checkBubbleEle.Initialize(-1, -1, playerSprite.GetComponent<BubbleEle>().kind, false, false,
                            false);
                        checkBubbleEle.ChangeState(BubbleState.Move);
                        checkBubbleEle.MoveAngle = angle;
                        checkBubbleEle.IsFire = true;
                        // An iron ball also plays its launch sound when sound is on and receives
                        // the same angle through SetIronBallFire.
                        if (checkBubbleEle.kind == BubbleKind.IronBall)
                        {
                            if (CommonSetting.Instance.IsSound)
                            {
                                AudioSource.PlayClipAtPoint(Res.AudioClips["ironball_fire"],
                                    gameContainer.transform.position);
                            }

                            checkBubbleEle.SetIronBallFire(angle);
                        }

                        // The flying bubble is parented to gameObjContainer as "B_-1_-1" and set
                        // to the current bubble's world position. It starts at the launcher and
                        // then moves along with any scrolling of the container.
                        gameObjContainer.gameObject.AddGo(checkBubble, "B_-1_-1");
                        checkBubble.transform.position = playerSprite.transform.position;
                       
                        // The current slot is emptied here, so from the next frame the slot logic
                        // takes the branch that hides the battery and calls AddBubbleEffect.
                        playerSprite.SetActive(false);
                        Destroy(playerSprite);
                        playerSprite = null;
                    }

                    if (checkBubble != null)
                    {
                        localPositionNext = Vector3.zero;
                        // The bubble's next local position is fetched before CheckShootBubble
                        // runs. Its y then decides between top contact (0 or more) and a collision
                        // test against the board. Every later step tests checkBubble for null
                        // again after this call.
                        localPositionNext = checkBubble.GetComponent<BubbleEle>().GetNextMoveLocalPosition();

                        CheckShootBubble();

                        // An iron ball is never attached to the board. It flies until its y in the
                        // container's parent space reaches 400 or its local x leaves the range
                        // -240 to 240, then the shot ends and the ball is destroyed. Example: a
                        // local x of 245 ends the shot at once.
                        if (checkBubble != null && checkBubble.GetComponent<BubbleEle>().kind == BubbleKind.IronBall)
                        {
                            fireIronball = true;

                            if (checkBubble.GetComponent<BubbleEle>().transform.localPosition.y + gameObjContainer.transform.localPosition.y >= 400 ||
                                checkBubble.GetComponent<BubbleEle>().transform.localPosition.x > 240 ||
                                checkBubble.GetComponent<BubbleEle>().transform.localPosition.x < -240)
                            {
                                fire = false;
                                fireIronball = false;
                                setAngle = false;

                                checkBubble.gameObject.SetActive(false);
                                Destroy(checkBubble);
                                checkBubble = null;
                            }
                        }

                        // Top contact means the bubble's next local y is 0 or more. An iron ball
                        // at the top matches none of the inner branches and keeps flying, so only
                        // its bounds test above can end its shot.
                        if (checkBubble != null && localPositionNext.y >= 0)
                        {
                            if (checkBubble.GetComponent<BubbleEle>().kind != BubbleKind.IronBall)
                            {
                                // Speed is zeroed so the bubble stops moving once it is attached
                                // at the top.
                                checkBubble.GetComponent<BubbleEle>().minSpeed = 0f;
                                checkBubble.GetComponent<BubbleEle>().moveSpeed = 0f;
                                // For a Special bubble at the top, newBubble is read after
                                // AddLeaveBubble as the attached bubble, and its neighbours are
                                // searched for a group to clear.
                                if (checkBubble.GetComponent<BubbleEle>().kind == BubbleKind.Special)
                                {
                                    AddLeaveBubble();
                                    
                                    // A new list is made for each shot, so groups found in an
                                    // earlier shot never carry over.
                                    sameKindNeighbors = new List<GameObject>();
                                    if (newBubble != null)
                                    {
                                        // Neighbours are tried in the order GetNeighbors returns
                                        // them. The loop stops at the first neighbour whose group
                                        // has more than two bubbles, and that group alone is
                                        // merged into sameKindNeighbors.
                                        List<GameObject> nearbyBubbleEles =
                                            GetNeighbors(newBubble.GetComponent<BubbleEle>().newGridX,
                                                newBubble.GetComponent<BubbleEle>().gridY);
                                        for (int m = 0; m < nearbyBubbleEles.Count; m++)
                                        {
                                            GameObject oneBubble = nearbyBubbleEles[m];
                                            // A Special neighbour of a non-Special attached bubble
                                            // is grouped by the attached bubble's kind, so the
                                            // Special bubble counts as that colour.
                                            if (oneBubble.GetComponent<BubbleEle>().kind == BubbleKind.Special)
                                            {
                                                if (newBubble.GetComponent<BubbleEle>().kind != BubbleKind.Special)
                                                {
                                                    List<GameObject> newSameKindNeighbors =
                                                        GetSameKindNeighbors(oneBubble,
                                                            newBubble.GetComponent<BubbleEle>().kind);
                                                    if (newSameKindNeighbors.Count > 2)
                                                    {
                                                        for (int i = 0; i < newSameKindNeighbors.Count; i++)
                                                        {
                                                            GameObject tepSameBubbleEle = newSameKindNeighbors[i];
                                                            // Contains keeps each bubble in sameKindNeighbors
                                                            // only once.
                                                            if (!sameKindNeighbors.Contains(tepSameBubbleEle))
                                                            {
                                                                sameKindNeighbors.Add(tepSameBubbleEle);
                                                            }
                                                        }

                                                        break;
                                                    }
                                                }
                                                else
                                                {
                                                    // Both bubbles are Special, so a colour is taken
                                                    // from the surroundings. The code first takes the
                                                    // first non-Special kind among the neighbour's
                                                    // neighbours, repeats that scan when there is more
                                                    // than one neighbour, then scans the attached
                                                    // bubble's neighbours when there is more than one.
                                                    // Each later find overwrites the kind. Example:
                                                    // neighbour's neighbours Special, Red and attached
                                                    // bubble's neighbours Special, Blue, Red end with
                                                    // Blue. If no non-Special kind is found, the kind
                                                    // stays BubbleKind.Null.
                                                    BubbleKind newFindBubbleKind = BubbleKind.Null;
                                                    List<GameObject> newNearbyBubbleEles =
                                                        GetNeighbors(oneBubble.GetComponent<BubbleEle>().newGridX,
                                                            oneBubble.GetComponent<BubbleEle>().gridY);
                                                    for (int i = 0; i < newNearbyBubbleEles.Count; i++)
                                                    {
                                                        GameObject bubbleEle = newNearbyBubbleEles[i];
                                                        if (bubbleEle.GetComponent<BubbleEle>().kind !=
                                                           BubbleKind.Special)
                                                        {
                                                            newFindBubbleKind =
                                                                bubbleEle.GetComponent<BubbleEle>().kind;
                                                            break;
                                                        }
                                                    }

                                                    newNearbyBubbleEles =
                                                        GetNeighbors(oneBubble.GetComponent<BubbleEle>().newGridX,
                                                            oneBubble.GetComponent<BubbleEle>().gridY);
                                                    if (newNearbyBubbleEles.Count > 1)
                                                    {
                                                        for (int i = 0; i < newNearbyBubbleEles.Count; i++)
                                                        {
                                                            GameObject bubbleEle = newNearbyBubbleEles[i];
                                                            if (bubbleEle.GetComponent<BubbleEle>().kind !=
                                                                BubbleKind.Special)
                                                            {
                                                                newFindBubbleKind =
                                                                    bubbleEle.GetComponent<BubbleEle>().kind;
                                                                break;
                                                            }
                                                        }
                                                    }

                                                    newNearbyBubbleEles =
                                                        GetNeighbors(newBubble.GetComponent<BubbleEle>().newGridX,
                                                            newBubble.GetComponent<BubbleEle>().gridY);
                                                    if (newNearbyBubbleEles.Count > 1)
                                                    {
                                                        for (int i = 0; i < newNearbyBubbleEles.Count; i++)
                                                        {
                                                            GameObject bubbleEle = newNearbyBubbleEles[i];
                                                            if (bubbleEle.GetComponent<BubbleEle>().kind !=
                                                                BubbleKind.Special)
                                                            {
                                                                newFindBubbleKind =
                                                                    bubbleEle.GetComponent<BubbleEle>().kind;
                                                                break;
                                                            }
                                                        }
                                                    }

                                                    // The Special neighbour's group is then gathered for
                                                    // the chosen kind. A group of more than two bubbles
                                                    // is merged and ends the search.
                                                    newNearbyBubbleEles =
                                                        GetSameKindNeighbors(oneBubble, newFindBubbleKind);
                                                    if (newNearbyBubbleEles.Count > 2)
                                                    {
                                                        for (int i = 0; i < newNearbyBubbleEles.Count; i++)
                                                        {
                                                            GameObject tepSameBubbleEle = newNearbyBubbleEles[i];
                                                            if (!sameKindNeighbors.Contains(tepSameBubbleEle))
                                                            {
                                                                sameKindNeighbors.Add(tepSameBubbleEle);
                                                            }
                                                        }

                                                        break;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // An ordinary neighbour contributes its own
                                                // same-kind group, again only when that group holds
                                                // three or more bubbles.
                                                List<GameObject> newSameKindNeighbors =
                                                    GetSameKindNeighbors(oneBubble);
                                                if (newSameKindNeighbors.Count > 2)
                                                {
                                                    for (int i = 0; i < newSameKindNeighbors.Count; i++)
                                                    {
                                                        GameObject tepSameBubbleEle = newSameKindNeighbors[i];
                                                        if (!sameKindNeighbors.Contains(tepSameBubbleEle))
                                                        {
                                                            sameKindNeighbors.Add(tepSameBubbleEle);
                                                        }
                                                    }

                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    // Three or more collected bubbles clear: the combo counter
                                    // rises and the match sound plays. Otherwise the combo is set
                                    // to -1, so the next clearing shot's increment brings it to 0.
                                    if (sameKindNeighbors.Count >= 3)
                                    {
                                        isCombo = true;
                                        ClassicGameConfig.Combo++;
                                        
                                        if (CommonSetting.Instance.IsSound)
                                        {
                                            AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_dis"],
                                                gameContainer.gameObject.transform.position);
                                        }

                                        // Each matched bubble is marked WillFall with effect on,
                                        // queued in RemoveList and its grid cell cleared. The cell
                                        // is looked up by the bubble's newGridX and gridY, and a
                                        // cell already cleared is skipped.
                                        for (int i = 0; i < sameKindNeighbors.Count; i++)
                                        {
                                            int gridX = sameKindNeighbors[i].gameObject.GetComponent<BubbleEle>()
                                                .newGridX;
                                            int gridY = sameKindNeighbors[i].gameObject.GetComponent<BubbleEle>()
                                                .gridY;

                                            if (ExsitBubble[gridX][gridY] != null)
                                            {
                                                ExsitBubble[gridX][gridY].GetComponent<BubbleEle>().state =
                                                    BubbleState.WillFall;
                                                ExsitBubble[gridX][gridY].GetComponent<BubbleEle>().effect = true;
                                                RemoveList.Add(ExsitBubble[gridX][gridY]);
                                                ExsitBubble[gridX][gridY] = null;
                                            }
                                        } 
                                    }
                                    else
                                    {
                                        if (CommonSetting.Instance.IsSound)
                                        {
                                            AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_no_dis"],
                                                gameContainer.gameObject.transform.position);
                                        }
                                        isCombo = false;
                                        ClassicGameConfig.Combo = -1;
                                    }

                                    // CheckFallBobble runs after the matched cells are cleared, so
                                    // bubbles left without support are found against the updated
                                    // grid. Each one is moved from its cell into FallList.
                                    fallKindNeighbors = CheckFallBobble();
                                    if (fallKindNeighbors != null)
                                    {
                                        for (int i = 0; i < fallKindNeighbors.Count; i++)
                                        {
                                            {
                                                int newGridX =
                                                    fallKindNeighbors[i].GetComponent<BubbleEle>().gridX;
                                                int gridY = fallKindNeighbors[i].GetComponent<BubbleEle>().gridY;
                                                if (ExsitBubble[newGridX][gridY] != null)
                                                {
                                                    FallList.Add(ExsitBubble[newGridX][gridY]);
                                                    ExsitBubble[newGridX][gridY] = null;
                                                }
                                            }
                                        }

                                        // Here totalFallCount is replaced by this shot's fall
                                        // count, while the electric paths add to it.
                                        totalFallCount = fallKindNeighbors.Count;
                                    }

                                    BrethEffects(6, 0.05f);

                                    // The shot ends here. The flags are reset so the next fire
                                    // starts a new flying bubble, the flying object is destroyed
                                    // and a new nextKind is drawn.
                                    fire = false;
                                    setAngle = false;

                                    checkBubble.gameObject.SetActive(false);
                                    Destroy(checkBubble);
                                    checkBubble = null;
                                    nextKind = GetBubbleKind();
                                }
                                else if (checkBubble.GetComponent<BubbleEle>().kind == BubbleKind.Bomb)
                                {

                                    // A Bomb at the top is attached and plays a nine-frame
                                    // explosion (sprites bz_0 to bz_8) at double scale on the
                                    // bomb's position. RemoveNearBombBubble is then asked which
                                    // bubbles around the attached bomb are cleared.
                                    AddLeaveBubble();
                                    if (CommonSetting.Instance.IsSound)
                                    {
                                        AudioSource.PlayClipAtPoint(Res.AudioClips["bombo"], gameContainer.transform.position);
                                    }
                                    List<Sprite> spriteList = new List<Sprite>();
                                    for (int i = 0; i < 9; i++)
                                    {
                                        spriteList.Add(Res.SpriteGet("PlayScreen", "bz_" + i));
                                    }

                                    FrameEle ele =
                                        gameContainer.gameObject.AddGo("baoza").AddComponent<FrameEle>();
                                    ele.transform.position = checkBubble.transform.position;
                                    ele.transform.localScale = new Vector3(2, 2, 0);
                                    
                                    ele.Initialize(120, spriteList, false);

                                    nearBombNeighbors.Clear();
                                    nearBombNeighbors = RemoveNearBombBubble(newBubble);

                                    if (nearBombNeighbors.Count > 0)
                                    {
                                        // Null entries are dropped in place, and stepping i back
                                        // re-examines the element that moved into slot i. Example:
                                        // [A, null, B] removes the null at index 1, i returns to 0
                                        // and then index 1 reads B. Remove takes the first null in
                                        // the list, which is the one at i because earlier nulls
                                        // are already gone.
                                        for (int i = 0; i < nearBombNeighbors.Count; i++)
                                        {
                                            if (nearBombNeighbors[i] == null)
                                            {
                                                nearBombNeighbors.Remove(nearBombNeighbors[i]);
                                                i--;
                                            }
                                        }

                                        // In this top-contact path the combo rises only when two
                                        // or more bubbles remain after filtering.
                                        if (nearBombNeighbors.Count > 1)
                                        {
                                            isCombo = true;
                                            ClassicGameConfig.Combo++;
                                        }

                                        // Each bomb-hit bubble is marked WillFall with effect on,
                                        // queued for removal and cleared from the grid before
                                        // CheckFallBobble looks for unsupported bubbles.
                                        for (int m = 0; m < nearBombNeighbors.Count; m++)
                                        {
                                            if (nearBombNeighbors[m] != null)
                                            {
                                                int newGridX = nearBombNeighbors[m].GetComponent<BubbleEle>().newGridX;
                                                int gridY= nearBombNeighbors[m].GetComponent<BubbleEle>().gridY;

                                                ExsitBubble[newGridX][gridY].GetComponent<BubbleEle>().state =
                                                    BubbleState.WillFall;
                                                ExsitBubble[newGridX][gridY].GetComponent<BubbleEle>().effect = true;
                                                RemoveList.Add(ExsitBubble[newGridX][gridY]);
                                                ExsitBubble[newGridX][gridY] = null;
                                            }
                                        }

                                        fallKindNeighbors = CheckFallBobble();
                                        if (fallKindNeighbors != null)
                                        {
                                            for (int i = 0; i < fallKindNeighbors.Count; i++)
                                            {
                                                if (fallKindNeighbors[i] != null)
                                                {
                                                    int newGridX =
                                                        fallKindNeighbors[i].GetComponent<BubbleEle>().newGridX;
                                                    int gridY = fallKindNeighbors[i].GetComponent<BubbleEle>().gridY;
                                                    if(ExsitBubble[newGridX][gridY] != null)
                                                    {
                                                        ExsitBubble[newGridX][gridY].GetComponent<BubbleEle>().state =
                                                            BubbleState.WillFall;
                                                        FallList.Add(ExsitBubble[newGridX][gridY]);
                                                        ExsitBubble[newGridX][gridY] = null;
                                                    }
                                                }
                                            }

                                            totalFallCount = fallKindNeighbors.Count;
                                        }

                                        // A new nextKind is drawn only when the bomb had bubbles
                                        // around it.
                                        nextKind = GetBubbleKind();
                                    }

                                    // Whether or not anything was hit, CheckList and
                                    // collisionBubbleSprite are reset and the shot ends. CheckList
                                    // is refilled from the grid when the next shot starts testing
                                    // collisions.
                                    CheckList.Clear();
                                    collisionBubbleSprite = null;
                                    
                                    fire = false;
                                    setAngle = false;

                                    checkBubble.gameObject.SetActive(false);
                                    Destroy(checkBubble);
                                    checkBubble = null;
                                }
                                else
                                {
                                    // An ordinary bubble at the top is attached and grouped with
                                    // GetSameKindNeighbors from the attached bubble; three or more
                                    // bubbles clear as a match.
                                    AddLeaveBubble();
                                    
                                    sameKindNeighbors = GetSameKindNeighbors(newBubble);
                                    // The match, the fall handling, the end of the shot and the
                                    // new nextKind below all run only when a list was returned.
                                    if (sameKindNeighbors != null)
                                    {
                                        if (sameKindNeighbors.Count >= 3)
                                        {
                                            isCombo = true;
                                            ClassicGameConfig.Combo++;
                                            if (CommonSetting.Instance.IsSound)
                                            {
                                                AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_dis"],
                                                    gameContainer.gameObject.transform.position);
                                            }

                                            for (int i = 0; i < sameKindNeighbors.Count; i++)
                                            {
                                                int gridX = sameKindNeighbors[i].gameObject.GetComponent<BubbleEle>()
                                                    .newGridX;
                                                int gridY = sameKindNeighbors[i].gameObject.GetComponent<BubbleEle>()
                                                    .gridY;

                                                if (ExsitBubble[gridX][gridY] != null)
                                                {
                                                    ExsitBubble[gridX][gridY].GetComponent<BubbleEle>().state =
                                                        BubbleState.WillFall;
                                                    ExsitBubble[gridX][gridY].GetComponent<BubbleEle>().effect = true;
                                                    RemoveList.Add(ExsitBubble[gridX][gridY]);
                                                    ExsitBubble[gridX][gridY] = null;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (CommonSetting.Instance.IsSound)
                                            {
                                                AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_no_dis"],
                                                    gameContainer.gameObject.transform.position);
                                            }

                                            isCombo = false;
                                            ClassicGameConfig.Combo = -1;
                                        }

                                        // Unsupported bubbles are marked WillFall, moved to
                                        // FallList and cleared from the grid, and totalFallCount
                                        // is set to their count.
                                        fallKindNeighbors = CheckFallBobble();
                                        if (fallKindNeighbors != null)
                                        {
                                            for (int i = 0; i < fallKindNeighbors.Count; i++)
                                            {
                                                int newGridX = fallKindNeighbors[i].GetComponent<BubbleEle>().newGridX;
                                                int gridY = fallKindNeighbors[i].GetComponent<BubbleEle>().gridY;
                                                if (ExsitBubble[newGridX][gridY] != null)
                                                {
                                                    ExsitBubble[newGridX][gridY].GetComponent<BubbleEle>().state =
                                                        BubbleState.WillFall;
                                                    FallList.Add(ExsitBubble[newGridX][gridY]);
                                                    ExsitBubble[newGridX][gridY] = null;
                                                }
                                            }

                                            totalFallCount = fallKindNeighbors.Count;
                                        }

                                        BrethEffects(6, 0.05f);

                                        fire = false;
                                        setAngle = false;

                                        checkBubble.gameObject.SetActive(false);
                                        Destroy(checkBubble);
                                        checkBubble = null;
                                        nextKind = GetBubbleKind();
                                    }
                                }
                            }
                        }
                        else if(checkBubble != null)
                        {
                            // The bubble has not reached the top, so it is tested against the
                            // bubbles already on the board. CheckList is filled with every
                            // occupied cell, from the last row down to row 0, whenever it is
                            // empty. Branches that change the grid while the shot is still flying
                            // clear it, so the next frame tests against the current board.
                            if (CheckList.Count == 0)
                            {
                                for (int i = GRID_Y_SIZE - 1; i >= 0; i--)
                                {
                                    for (int j = 0; j < GRID_X_SIZE; j++)
                                    {
                                        if (ExsitBubble[i][j] != null)
                                        {
                                            CheckList.Add(ExsitBubble[i][j]);
                                        }
                                    }
                                }
                            }

                            // When CheckSpriteCollision reports a hit, collisionBubbleSprite is
                            // read as the board bubble that was struck.
                            if (CheckSpriteCollision(checkBubble, CheckList))
                            {
                                // Hitting a toxic bubble with anything but an iron ball costs 1000
                                // points, floored at 0, and shows a "-1000" label at the struck
                                // bubble. Example: a score of 600 would become -400 and is clamped
                                // to 0.
                                if (collisionBubbleSprite.GetComponent<BubbleEle>().IsToxic 
                                    && checkBubble.GetComponent<BubbleEle>().kind != BubbleKind.IronBall)
                                {
                                    CurSceneLevelData.Score =
                                        CurSceneLevelData.Score - 1000;
                                    if (CurSceneLevelData.Score < 0)
                                    {
                                        CurSceneLevelData.Score = 0;
                                    }

                                    if (CommonSetting.Instance.IsSound)
                                    {
                                        AudioSource.PlayClipAtPoint(Res.AudioClips["hit_toxic_bubble"],
                                            collisionBubbleSprite.transform.position);
                                    }

                                    ScoreUpEle singleScoreEle = gameContainer.gameObject.AddGo("toxic").AddComponent<ScoreUpEle>();
                                    singleScoreEle.Initialize_ToxicScore("-" + 1000.ToString(), collisionBubbleSprite.transform.position, 0f);
                                }

                                // An iron ball keeps flying after a hit. This branch removes what
                                // it struck but leaves fire, setAngle and checkBubble alone, so
                                // the ball is tested again next frame against a refilled
                                // CheckList.
                                if (checkBubble.GetComponent<BubbleEle>().kind == BubbleKind.IronBall)
                                {
                                    if (CommonSetting.Instance.IsSound)
                                    {
                                        AudioSource.PlayClipAtPoint(Res.AudioClips["ironball_hit"],
                                           gameContainer.transform.position);
                                    }

                                    // Hitting an ElectricEffect bubble clears every occupied cell
                                    // of the inner array of ExsitBubble indexed by the struck
                                    // bubble's newGridX, across all GRID_X_SIZE positions. Bubbles
                                    // left unsupported then fall.
                                    if (collisionBubbleSprite.GetComponent<BubbleEle>().kind ==
                                        BubbleKind.ElectricEffect)
                                    {
                                        if (CommonSetting.Instance.IsSound)
                                        {
                                            AudioSource.PlayClipAtPoint(Res.AudioClips["ele"],
                                                gameContainer.transform.position);
                                        }

                                        int newGridX = collisionBubbleSprite.GetComponent<BubbleEle>().newGridX;
                                        for (int j = 0; j < GRID_X_SIZE; j++)
                                        {
                                            if (ExsitBubble[newGridX][j] != null)
                                            {
                                                ExsitBubble[newGridX][j].GetComponent<BubbleEle>().effect = true;
                                                RemoveList.Add(ExsitBubble[newGridX][j]);
                                                ExsitBubble[newGridX][j] = null;
                                            }
                                        }

                                        fallKindNeighbors = CheckFallBobble();
                                        if (fallKindNeighbors != null)
                                        {
                                            for (int i = 0; i < fallKindNeighbors.Count; i++)
                                            {
                                                int nextNewGridX =
                                                    fallKindNeighbors[i].GetComponent<BubbleEle>().newGridX;
                                                int nextGridY = fallKindNeighbors[i].GetComponent<BubbleEle>().gridY;
                                                if (ExsitBubble[nextNewGridX][nextGridY] != null)
                                                {
                                                    FallList.Add(ExsitBubble[nextNewGridX][nextGridY]);
                                                    ExsitBubble[nextNewGridX][nextGridY] = null;
                                                }
                                            }

                                            // Electric clears add to totalFallCount rather than
                                            // replacing it, so several clears by one iron ball in
                                            // a single flight add their falls together.
                                            totalFallCount += fallKindNeighbors.Count;
                                        }
                                    }
                                    else
                                    {
                                        // Any other struck bubble is removed on its own, with
                                        // effect on and queued in RemoveList, and unsupported
                                        // bubbles then fall.
                                        int newGridX = collisionBubbleSprite.GetComponent<BubbleEle>().newGridX;
                                        int gridY = collisionBubbleSprite.GetComponent<BubbleEle>().gridY;
                                        if (ExsitBubble[newGridX][gridY] != null)
                                        {
                                            ExsitBubble[newGridX][gridY].GetComponent<BubbleEle>().effect = true;
                                            RemoveList.Add(ExsitBubble[newGridX][gridY]);
                                            ExsitBubble[newGridX][gridY] = null;
                                        }

                                        // collisionBubbleSprite is cleared after its cell has been
                                        // read and before the fall check.
                                        collisionBubbleSprite = null;
                                        fallKindNeighbors = CheckFallBobble();
                                        if (fallKindNeighbors != null)
                                        {
                                            for (int i = 0; i < fallKindNeighbors.Count; i++)
                                            {
                                                int nextNewGridX = fallKindNeighbors[i].gameObject
                                                    .GetComponent<BubbleEle>().newGridX;
                                                int nextGridY = fallKindNeighbors[i].gameObject
                                                    .GetComponent<BubbleEle>().gridY;
                                                if (ExsitBubble[nextNewGridX][nextGridY] != null)
                                                {
                                                    FallList.Add(ExsitBubble[nextNewGridX][nextGridY]);
                                                    ExsitBubble[nextNewGridX][nextGridY] = null;
                                                }
                                            }

                                            totalFallCount += fallKindNeighbors.Count;
                                        }
                                    }

                                    // Cleared so the next frame refills CheckList without the
                                    // removed bubbles.
                                    CheckList.Clear();
                                }
                                else if (collisionBubbleSprite.GetComponent<BubbleEle>().kind ==
                                         BubbleKind.ElectricEffect)
                                {
                                    // A normal shot striking an ElectricEffect bubble clears that
                                    // bubble's whole inner array of ExsitBubble, drops the
                                    // unsupported bubbles and ends the shot. The flying bubble is
                                    // destroyed instead of being attached.
                                    if (CommonSetting.Instance.IsSound)
                                    {
                                        AudioSource.PlayClipAtPoint(Res.AudioClips["ele"],
                                            gameContainer.transform.position);
                                    }

                                    int newGridX = collisionBubbleSprite.GetComponent<BubbleEle>().newGridX;
                                    for (int j = 0; j < GRID_X_SIZE; j++)
                                    {
                                        if (ExsitBubble[newGridX][j] != null)
                                        {
                                            ExsitBubble[newGridX][j].GetComponent<BubbleEle>().effect = true;
                                            RemoveList.Add(ExsitBubble[newGridX][j]);
                                            ExsitBubble[newGridX][j] = null;
                                        }
                                    }

                                    fallKindNeighbors = CheckFallBobble();
                                    if (fallKindNeighbors != null)
                                    {
                                        for (int i = 0; i < fallKindNeighbors.Count; i++)
                                        {
                                            int nextNewGridX = fallKindNeighbors[i].GetComponent<BubbleEle>().newGridX;
                                            int nextGridY = fallKindNeighbors[i].GetComponent<BubbleEle>().gridY;
                                            if (ExsitBubble[nextNewGridX][nextGridY] != null)
                                            {
                                                FallList.Add(ExsitBubble[nextNewGridX][nextGridY]);
                                                ExsitBubble[nextNewGridX][nextGridY] = null;
                                            }
                                        }

                                        totalFallCount += fallKindNeighbors.Count;
                                    }

                                    CheckList.Clear();

                                    fire = false;
                                    setAngle = false;

                                    checkBubble.gameObject.SetActive(false);
                                    Destroy(checkBubble);
                                    checkBubble = null;
                                }
                                else
                                {
                                    // A Money bubble is collected on contact. A coin flies from it
                                    // to (-110, 373) and calls GetCoin when done, and the money
                                    // bubble is destroyed and its cell cleared.
                                    if (collisionBubbleSprite.GetComponent<BubbleEle>().kind == BubbleKind.Money)
                                    {
                                        if (CommonSetting.Instance.IsSound)
                                        {
                                            AudioSource.PlayClipAtPoint(Res.AudioClips["get_money"],
                                            collisionBubbleSprite.transform.position);
                                        }

                                        GoldCoinEle goldCoinEle =
                                            frontContainer.gameObject.AddGo("GoldCoin").AddComponent<GoldCoinEle>();

                                        goldCoinEle.Initialize(collisionBubbleSprite.transform.position,
                                            new Vector3(-110f, 373f, 0f));

                                        goldCoinEle.CompleteAction = GetCoin;

                                        ExsitBubble[collisionBubbleSprite.GetComponent<BubbleEle>().newGridX][
                                                collisionBubbleSprite.GetComponent<BubbleEle>().gridY].GetComponent<BubbleEle>().effect =
                                                    true;
                                        ExsitBubble[collisionBubbleSprite.GetComponent<BubbleEle>().newGridX][
                                                collisionBubbleSprite.GetComponent<BubbleEle>().gridY].SetActive(false);
                                        Destroy(ExsitBubble[collisionBubbleSprite.GetComponent<BubbleEle>().newGridX][
                                                collisionBubbleSprite.GetComponent<BubbleEle>().gridY]);
                                        ExsitBubble[collisionBubbleSprite.GetComponent<BubbleEle>().newGridX][
                                                collisionBubbleSprite.GetComponent<BubbleEle>().gridY] = null;

                                        CheckList.Clear();
                                        collisionBubbleSprite = null;
                                        
                                        // Returning ends this whole frame early, skipping removal
                                        // processing, the score display and the game-over checks.
                                        // The shot stays active, so the bubble keeps flying and is
                                        // tested again next frame against a refilled CheckList.
                                        return;
                                    }
                                    else if (checkBubble.GetComponent<BubbleEle>().kind == BubbleKind.Bomb)
                                    {
                                        // A Bomb striking a bubble explodes as it does at the top,
                                        // but RemoveNearBombBubble is centred on the struck
                                        // bubble. Here the combo rises when at least one bubble
                                        // remains after filtering.
                                        if (CommonSetting.Instance.IsSound)
                                        {
                                            AudioSource.PlayClipAtPoint(Res.AudioClips["bombo"], gameContainer.transform.position);
                                        }
                                        List<Sprite> spriteList = new List<Sprite>();
                                        for (int i = 0; i < 9; i++)
                                        {
                                            spriteList.Add(Res.SpriteGet("PlayScreen", "bz_" + i));
                                        }

                                        FrameEle ele =
                                            gameContainer.gameObject.AddGo("baoza").AddComponent<FrameEle>();
                                        ele.transform.position = checkBubble.transform.position;
                                        ele.transform.localScale = new Vector3(2, 2, 0);

                                        ele.Initialize(120, spriteList, false);

                                        nearBombNeighbors.Clear();
                                        nearBombNeighbors = RemoveNearBombBubble(collisionBubbleSprite);

                                        if (nearBombNeighbors.Count > 0)
                                        {
                                            for (int i = 0; i < nearBombNeighbors.Count; i++)
                                            {
                                                if (nearBombNeighbors[i] == null)
                                                {
                                                    nearBombNeighbors.Remove(nearBombNeighbors[i]);
                                                    i--;
                                                }
                                            }
                                            if (nearBombNeighbors.Count > 0)
                                            {
                                                isCombo = true;
                                                ClassicGameConfig.Combo++;
                                            }

                                            for (int m = 0; m < nearBombNeighbors.Count; m++)
                                            {
                                                if (nearBombNeighbors[m] != null)
                                                {
                                                    int newGridX = nearBombNeighbors[m].GetComponent<BubbleEle>().newGridX;
                                                    int gridY = nearBombNeighbors[m].GetComponent<BubbleEle>().gridY;

                                                    ExsitBubble[newGridX][gridY].GetComponent<BubbleEle>().state =
                                                        BubbleState.WillFall;
                                                    ExsitBubble[newGridX][gridY].GetComponent<BubbleEle>().effect = true;
                                                    RemoveList.Add(ExsitBubble[newGridX][gridY]);
                                                    ExsitBubble[newGridX][gridY] = null;
                                                }
                                            }

                                            fallKindNeighbors = CheckFallBobble();
                                            if (fallKindNeighbors != null)
                                            {
                                                for (int i = 0; i < fallKindNeighbors.Count; i++)
                                                {
                                                    if (fallKindNeighbors[i] != null)
                                                    {
                                                        int newGridX =
                                                            fallKindNeighbors[i].GetComponent<BubbleEle>().newGridX;
                                                        int gridY = fallKindNeighbors[i].GetComponent<BubbleEle>().gridY;
                                                        if (ExsitBubble[newGridX][gridY] != null)
                                                        {
                                                            ExsitBubble[newGridX][gridY].GetComponent<BubbleEle>().state =
                                                                BubbleState.WillFall;
                                                            FallList.Add(ExsitBubble[newGridX][gridY]);
                                                            ExsitBubble[newGridX][gridY] = null;
                                                        }
                                                    }
                                                }

                                                totalFallCount = fallKindNeighbors.Count;
                                            }

                                            nextKind = GetBubbleKind();
                                        }

                                        CheckList.Clear();
                                        collisionBubbleSprite = null;

                                        fire = false;
                                        setAngle = false;

                                        checkBubble.gameObject.SetActive(false);
                                        Destroy(checkBubble);
                                        checkBubble = null;
                                    }
                                    else
                                    {
                                        // An Air bubble is popped on contact and the frame ends
                                        // early, as with a Money hit, so the shot passes through
                                        // and keeps flying.
                                        if (collisionBubbleSprite.GetComponent<BubbleEle>().kind ==
                                            BubbleKind.Air)
                                        {
                                            ExsitBubble[collisionBubbleSprite.GetComponent<BubbleEle>().newGridX][
                                                    collisionBubbleSprite.GetComponent<BubbleEle>().gridY].GetComponent<BubbleEle>().effect =
                                                        true;
                                            ExsitBubble[collisionBubbleSprite.GetComponent<BubbleEle>().newGridX][
                                                    collisionBubbleSprite.GetComponent<BubbleEle>().gridY].SetActive(false);
                                            Destroy(ExsitBubble[collisionBubbleSprite.GetComponent<BubbleEle>().newGridX][
                                                    collisionBubbleSprite.GetComponent<BubbleEle>().gridY]);
                                            ExsitBubble[collisionBubbleSprite.GetComponent<BubbleEle>().newGridX][
                                                    collisionBubbleSprite.GetComponent<BubbleEle>().gridY] = null;

                                            CheckList.Clear();
                                            collisionBubbleSprite = null;

                                            return;
                                        }
                                        else if (checkBubble.GetComponent<BubbleEle>().kind ==
                                            BubbleKind.Special &&
                                            collisionBubbleSprite.GetComponent<BubbleEle>().kind !=
                                            BubbleKind.Air ||
                                            collisionBubbleSprite.GetComponent<BubbleEle>().kind ==
                                            BubbleKind.Special
                                        )
                                        {
                                            // By C# precedence the test above reads: shot is
                                            // Special and struck bubble is not Air, or struck
                                            // bubble is Special. Air was handled just above, so
                                            // any Special shot, and any hit on a Special bubble,
                                            // comes here. Example: a Red shot striking a Special
                                            // bubble takes this branch. Correctionbits compares
                                            // the flying and struck bubbles, and its result goes
                                            // to AddNewBubble, which attaches the shot; newBubble
                                            // is read afterwards as the attached bubble.
                                            CheckList.Clear();
                                            int type = Correctionbits(checkBubble.GetComponent<BubbleEle>(),
                                                collisionBubbleSprite.GetComponent<BubbleEle>());

                                            AddNewBubble(type);

                                            // The group search repeats the top-contact Special
                                            // case step for step, starting from the bubble
                                            // AddNewBubble attached.
                                            sameKindNeighbors = new List<GameObject>();
                                            if (newBubble != null)
                                            {
                                                List<GameObject> nearbyBubbleEles =
                                                    GetNeighbors(newBubble.GetComponent<BubbleEle>().newGridX,
                                                        newBubble.GetComponent<BubbleEle>().gridY);
                                                for (int m = 0; m < nearbyBubbleEles.Count; m++)
                                                {
                                                    GameObject oneBubble = nearbyBubbleEles[m];
                                                    if (oneBubble.GetComponent<BubbleEle>().kind == BubbleKind.Special)
                                                    {
                                                        if (newBubble.GetComponent<BubbleEle>().kind !=
                                                            BubbleKind.Special)
                                                        {
                                                            List<GameObject> newSameKindNeighbors =
                                                                GetSameKindNeighbors(oneBubble,
                                                                    newBubble.GetComponent<BubbleEle>().kind);
                                                            if (newSameKindNeighbors.Count > 2)
                                                            {
                                                                for (int i = 0; i < newSameKindNeighbors.Count; i++)
                                                                {
                                                                    GameObject tepSameBubbleEle =
                                                                        newSameKindNeighbors[i];
                                                                    if (!sameKindNeighbors.Contains(tepSameBubbleEle))
                                                                    {
                                                                        sameKindNeighbors.Add(tepSameBubbleEle);
                                                                    }
                                                                }

                                                                break;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // When both bubbles are Special, the colour is
                                                            // chosen from the surroundings as in the top-contact
                                                            // case, with the attached bubble's neighbours taking
                                                            // the last word whenever it has more than one.
                                                            BubbleKind newFindBubbleKind = BubbleKind.Null;
                                                            List<GameObject> newNearbyBubbleEles =
                                                                GetNeighbors(
                                                                    oneBubble.GetComponent<BubbleEle>().newGridX,
                                                                    oneBubble.GetComponent<BubbleEle>().gridY);
                                                            for (int i = 0; i < newNearbyBubbleEles.Count; i++)
                                                            {
                                                                GameObject bubbleEle = newNearbyBubbleEles[i];
                                                                if (bubbleEle.GetComponent<BubbleEle>().kind !=
                                                                    BubbleKind.Special)
                                                                {
                                                                    newFindBubbleKind =
                                                                        bubbleEle.GetComponent<BubbleEle>().kind;
                                                                    break;
                                                                }
                                                            }

                                                            newNearbyBubbleEles =
                                                                GetNeighbors(
                                                                    oneBubble.GetComponent<BubbleEle>().newGridX,
                                                                    oneBubble.GetComponent<BubbleEle>().gridY);
                                                            if (newNearbyBubbleEles.Count > 1)
                                                            {
                                                                for (int i = 0; i < newNearbyBubbleEles.Count; i++)
                                                                {
                                                                    GameObject bubbleEle = newNearbyBubbleEles[i];
                                                                    if (bubbleEle.GetComponent<BubbleEle>().kind !=
                                                                        BubbleKind.Special)
                                                                    {
                                                                        newFindBubbleKind =
                                                                            bubbleEle.GetComponent<BubbleEle>().kind;
                                                                        break;
                                                                    }
                                                                }
                                                            }

                                                            newNearbyBubbleEles =
                                                                GetNeighbors(
                                                                    newBubble.GetComponent<BubbleEle>().newGridX,
                                                                    newBubble.GetComponent<BubbleEle>().gridY);
                                                            if (newNearbyBubbleEles.Count > 1)
                                                            {
                                                                for (int i = 0; i < newNearbyBubbleEles.Count; i++)
                                                                {
                                                                    GameObject bubbleEle = newNearbyBubbleEles[i];
                                                                    if (bubbleEle.GetComponent<BubbleEle>().kind !=
                                                                        BubbleKind.Special)
                                                                    {
                                                                        newFindBubbleKind =
                                                                            bubbleEle.GetComponent<BubbleEle>().kind;
                                                                        break;
                                                                    }
                                                                }
                                                            }

                                                            newNearbyBubbleEles =
                                                                GetSameKindNeighbors(oneBubble, newFindBubbleKind);
                                                            if (newNearbyBubbleEles.Count > 2)
                                                            {
                                                                for (int i = 0; i < newNearbyBubbleEles.Count; i++)
                                                                {
                                                                    GameObject tepSameBubbleEle = newNearbyBubbleEles[i];
                                                                    if (!sameKindNeighbors.Contains(tepSameBubbleEle))
                                                                    {
                                                                        sameKindNeighbors.Add(tepSameBubbleEle);
                                                                    }
                                                                }

                                                                break;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        List<GameObject> newSameKindNeighbors =
                                                            GetSameKindNeighbors(oneBubble);
                                                        if (newSameKindNeighbors.Count > 2)
                                                        {
                                                            for (int i = 0; i < newSameKindNeighbors.Count; i++)
                                                            {
                                                                GameObject tepSameBubbleEle = newSameKindNeighbors[i];
                                                                if (!sameKindNeighbors.Contains(tepSameBubbleEle))
                                                                {
                                                                    sameKindNeighbors.Add(tepSameBubbleEle);
                                                                }
                                                            }

                                                            break;
                                                        }
                                                    }
                                                }
                                            }

                                            // As in the top-contact path, three or more bubbles
                                            // clear and raise the combo; fewer play the miss sound
                                            // and reset the combo to -1.
                                            if (sameKindNeighbors.Count >= 3)
                                            {
                                                isCombo = true;
                                                ClassicGameConfig.Combo++;
                                                
                                                if (CommonSetting.Instance.IsSound)
                                                {
                                                    AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_dis"],
                                                        gameContainer.gameObject.transform.position);
                                                }

                                                for (int i = 0; i < sameKindNeighbors.Count; i++)
                                                {
                                                    int gridX = sameKindNeighbors[i].gameObject.GetComponent<BubbleEle>()
                                                        .newGridX;
                                                    int gridY = sameKindNeighbors[i].gameObject.GetComponent<BubbleEle>()
                                                        .gridY;

                                                    if (ExsitBubble[gridX][gridY] != null)
                                                    {
                                                        ExsitBubble[gridX][gridY].GetComponent<BubbleEle>().state =
                                                            BubbleState.WillFall;
                                                        ExsitBubble[gridX][gridY].GetComponent<BubbleEle>().effect =
                                                            true;
                                                        RemoveList.Add(ExsitBubble[gridX][gridY]);
                                                        ExsitBubble[gridX][gridY] = null;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                if (CommonSetting.Instance.IsSound)
                                                {
                                                    AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_no_dis"],
                                                        gameContainer.gameObject.transform.position);
                                                }

                                                isCombo = false;
                                                ClassicGameConfig.Combo = -1;
                                            }

                                            // The fall handling runs after the match cells are
                                            // cleared, marking each unsupported bubble WillFall
                                            // and setting totalFallCount to their number.
                                            fallKindNeighbors = CheckFallBobble();
                                            if (fallKindNeighbors != null)
                                            {
                                                for (int i = 0; i < fallKindNeighbors.Count; i++)
                                                {
                                                    int newGridX = fallKindNeighbors[i].gameObject
                                                        .GetComponent<BubbleEle>().newGridX;
                                                    int gridY = fallKindNeighbors[i].gameObject.GetComponent<BubbleEle>()
                                                        .gridY;
                                                    if (ExsitBubble[newGridX][gridY] != null)
                                                    {
                                                        ExsitBubble[newGridX][gridY].GetComponent<BubbleEle>().state =
                                                            BubbleState.WillFall;
                                                        FallList.Add(ExsitBubble[newGridX][gridY]);
                                                        ExsitBubble[newGridX][gridY] = null;
                                                    }
                                                }

                                                totalFallCount = fallKindNeighbors.Count;
                                            }

                                            BrethEffects(6, 0.05f);

                                            // The shot ends, the flying object is destroyed and a
                                            // new nextKind is drawn.
                                            fire = false;
                                            setAngle = false;

                                            checkBubble.gameObject.SetActive(false);
                                            Destroy(checkBubble);
                                            checkBubble = null;
                                            nextKind = GetBubbleKind();
                                        }
                                        else if (checkBubble.GetComponent<BubbleEle>().kind ==
                                                 BubbleKind.ElectricEffect)
                                        {
                                            // An ElectricEffect shot clears the struck bubble's
                                            // inner array of ExsitBubble and ends without
                                            // attaching itself.
                                            if (CommonSetting.Instance.IsSound)
                                            {
                                                AudioSource.PlayClipAtPoint(Res.AudioClips["ele"],
                                                    gameContainer.transform.position);
                                            }

                                            int newGridX = collisionBubbleSprite.GetComponent<BubbleEle>().newGridX;
                                            for (int j = 0; j < GRID_X_SIZE; j++)
                                            {
                                                if (ExsitBubble[newGridX][j] != null)
                                                {
                                                    ExsitBubble[newGridX][j].GetComponent<BubbleEle>().effect = true;
                                                    RemoveList.Add(ExsitBubble[newGridX][j]);
                                                    ExsitBubble[newGridX][j] = null;
                                                }
                                            }

                                            fallKindNeighbors = CheckFallBobble();
                                            if (fallKindNeighbors != null)
                                            {
                                                for (int i = 0; i < fallKindNeighbors.Count; i++)
                                                {
                                                    int nexGridX =
                                                        fallKindNeighbors[i].GetComponent<BubbleEle>().newGridX;
                                                    int gridY = fallKindNeighbors[i].GetComponent<BubbleEle>().gridY;
                                                    if (ExsitBubble[nexGridX][gridY] != null)
                                                    {
                                                        FallList.Add(ExsitBubble[nexGridX][gridY]);
                                                        ExsitBubble[nexGridX][gridY] = null;
                                                    }
                                                }

                                                totalFallCount += fallKindNeighbors.Count;
                                            }

                                            CheckList.Clear();

                                            fire = false;
                                            setAngle = false;

                                            checkBubble.gameObject.SetActive(false);
                                            Destroy(checkBubble);
                                            checkBubble = null;
                                        }
                                        else
                                        {
                                            // Any other shot is attached first; its new neighbours
                                            // then decide between an electric clear and a normal
                                            // colour match.
                                            int type = Correctionbits(checkBubble.GetComponent<BubbleEle>(),
                                                collisionBubbleSprite.GetComponent<BubbleEle>());

                                            AddNewBubble(type);

                                            // were records that an ElectricEffect neighbour was
                                            // found; isFindToxic limits the neighbour toxic
                                            // penalty to one per shot.
                                            bool were = false;
                                            bool isFindToxic = false;
                                            if (newBubble != null)
                                            {
                                                List<GameObject> tempList = 
                                                    GetNeighbors(newBubble.GetComponent<BubbleEle>().newGridX, newBubble.GetComponent<BubbleEle>().gridY);
                                                for(int n = 0; n < tempList.Count ; n++)
                                                {
                                                    GameObject go = tempList[n];
                                                    // The first ElectricEffect neighbour becomes
                                                    // collisionBubbleSprite and ends the scan; its row
                                                    // is cleared further down instead of a colour match.
                                                    if (go != null && go.GetComponent<BubbleEle>().kind == BubbleKind.ElectricEffect)
                                                    {
                                                        were = true;
                                                        collisionBubbleSprite = go;
                                                        break;
                                                    }
                                                    else if (go.GetComponent<BubbleEle>().IsToxic
                                                        && !collisionBubbleSprite.GetComponent<BubbleEle>().IsToxic
                                                        && !isFindToxic)
                                                    {
                                                        // A toxic neighbour costs 1000 points, floored at 0,
                                                        // but only when the struck bubble was not toxic
                                                        // itself, because that case was already charged when
                                                        // the hit was detected. Example: striking a plain
                                                        // bubble beside two toxic ones costs 1000 once.
                                                        isFindToxic = true;
                                                        CurSceneLevelData.Score =
                                                            CurSceneLevelData.Score - 1000;
                                                        if (CurSceneLevelData.Score < 0)
                                                        {
                                                            CurSceneLevelData.Score = 0;
                                                        }

                                                        if (CommonSetting.Instance.IsSound)
                                                        {
                                                            AudioSource.PlayClipAtPoint(Res.AudioClips["hit_toxic_bubble"],
                                                                go.gameObject.transform.position);
                                                        }

                                                        ScoreUpEle singleScoreEle =
                                                            gameContainer.gameObject.AddGo("ScoreUpEle").AddComponent<ScoreUpEle>();
                                                        singleScoreEle.Initialize_ToxicScore("-" + 1000.ToString(),
                                                            go.transform.position, 0f);
                                                    }
                                                }
                                            }

                                            // With no electric neighbour, the attached bubble's
                                            // own colour group is used.
                                            if (!were)
                                            {
                                                if (newBubble != null)
                                                {
                                                    sameKindNeighbors = 
                                                        GetSameKindNeighbors(newBubble);
                                                }

                                                if (sameKindNeighbors != null)
                                                {
                                                    if (sameKindNeighbors.Count >= 3)
                                                    {
                                                        isCombo = true;
                                                        ClassicGameConfig.Combo++;
                                                        
                                                        if (CommonSetting.Instance.IsSound)
                                                        {
                                                            AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_dis"],
                                                                gameContainer.gameObject.transform.position);
                                                        }

                                                        for (int i = 0; i < sameKindNeighbors.Count; i++)
                                                        {
                                                            int gridX = sameKindNeighbors[i].GetComponent<BubbleEle>()
                                                                .newGridX;
                                                            int gridY = sameKindNeighbors[i].GetComponent<BubbleEle>()
                                                                .gridY;

                                                            if (ExsitBubble[gridX][gridY] != null)
                                                            {
                                                                List<GameObject> tempList =
                                                                    GetNeighbors(gridX, gridY);
                                                                for (int n = 0; n < tempList.Count; n++)
                                                                {
                                                                    GameObject go = tempList[n];
                                                                    // Before a matched bubble is cleared, each Ice
                                                                    // neighbour takes its kind, is redrawn by SetBubble
                                                                    // and shows an ice-break effect. Once converted it
                                                                    // is no longer Ice, so a second matched bubble
                                                                    // beside it leaves it alone.
                                                                    if (go.GetComponent<BubbleEle>().kind ==
                                                                        BubbleKind.Ice)
                                                                    {

                                                                        go.GetComponent<BubbleEle>().kind =
                                                                            sameKindNeighbors[i].GetComponent<BubbleEle>().kind;
                                                                        go.GetComponent<BubbleEle>().SetBubble();
                                                                        if (CommonSetting.Instance.IsSound)
                                                                        {
                                                                            AudioSource.PlayClipAtPoint(
                                                                                Res.AudioClips["ice_breaking"], go.gameObject.transform.position);
                                                                        }

                                                                        List<Sprite> list = new List<Sprite>();
                                                                        list.Add(Res.SpriteGet("PlayScreen", "lizi_ice_01"));
                                                                        list.Add(Res.SpriteGet("PlayScreen", "lizi_ice_02"));
                                                                        list.Add(Res.SpriteGet("PlayScreen", "lizi_ice_03"));
                                                                        ParticleEleContainer ele =
                                                                            gameContainer.gameObject.AddGo("ParticleEleContainer").AddComponent
                                                                                <ParticleEleContainer>();
                                                                        ele.gameObject.transform.position =
                                                                            go.transform.position;
                                                                        ele.Initialize(ParticleEleContainerData.ParticleEleContainerDatas["Ice"], list);
                                                                        ele.AddParticles(new Vector3(0, 0), false);
                                                                    }
                                                                }

                                                                // The matched bubble is queued for removal only
                                                                // after its ice neighbours are converted, because
                                                                // the conversion copies its kind.
                                                                ExsitBubble[gridX][gridY].GetComponent<BubbleEle>()
                                                                    .state = BubbleState.WillFall;
                                                                ExsitBubble[gridX][gridY].GetComponent<BubbleEle>()
                                                                    .effect = true;
                                                                RemoveList.Add(ExsitBubble[gridX][gridY]);
                                                                ExsitBubble[gridX][gridY] = null;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (CommonSetting.Instance.IsSound)
                                                        {
                                                            AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_no_dis"],
                                                                gameContainer.gameObject.transform.position);
                                                        }

                                                        isCombo = false;
                                                        ClassicGameConfig.Combo = -1;
                                                    }

                                                    // Unsupported bubbles are found after all matched
                                                    // cells are cleared, and totalFallCount is set to
                                                    // their count.
                                                    fallKindNeighbors = CheckFallBobble();
                                                    if (fallKindNeighbors != null)
                                                    {
                                                        for (int i = 0; i < fallKindNeighbors.Count; i++)
                                                        {
                                                            int newGridX = fallKindNeighbors[i].GetComponent<BubbleEle>()
                                                                .newGridX;
                                                            int gridY = fallKindNeighbors[i].GetComponent<BubbleEle>()
                                                                .gridY;
                                                            if (ExsitBubble[newGridX][gridY] != null)
                                                            {
                                                                ExsitBubble[newGridX][gridY].GetComponent<BubbleEle>()
                                                                    .state = BubbleState.WillFall;
                                                                FallList.Add(ExsitBubble[newGridX][gridY]);
                                                                ExsitBubble[newGridX][gridY] = null;
                                                            }
                                                        }

                                                        totalFallCount = fallKindNeighbors.Count;
                                                    }

                                                    BrethEffects(6, 0.05f);

                                                    // A new nextKind is drawn inside the null test, so
                                                    // it changes only when a group list was produced.
                                                    nextKind = GetBubbleKind();
                                                }
                                            }
                                            else
                                            {
                                                // An electric neighbour clears that neighbour's
                                                // inner array of ExsitBubble instead of a colour
                                                // match, and the falls it causes are added to
                                                // totalFallCount.
                                                if (CommonSetting.Instance.IsSound)
                                                {
                                                    AudioSource.PlayClipAtPoint(Res.AudioClips["ele"],
                                                        gameContainer.transform.position);
                                                }

                                                int newGridX = collisionBubbleSprite.GetComponent<BubbleEle>().newGridX;
                                                for (int j = 0; j < GRID_X_SIZE; j++)
                                                {
                                                    if (ExsitBubble[newGridX][j] != null)
                                                    {
                                                        ExsitBubble[newGridX][j].GetComponent<BubbleEle>().effect =
                                                            true;
                                                        RemoveList.Add(ExsitBubble[newGridX][j]);
                                                        ExsitBubble[newGridX][j] = null;
                                                    }
                                                }

                                                fallKindNeighbors = CheckFallBobble();
                                                if (fallKindNeighbors != null)
                                                {
                                                    for (int i = 0; i < fallKindNeighbors.Count; i++)
                                                    {
                                                        int nextNewGridX =
                                                            fallKindNeighbors[i].GetComponent<BubbleEle>().newGridX;
                                                        int nextGridY = fallKindNeighbors[i].GetComponent<BubbleEle>()
                                                            .gridY;
                                                        if (ExsitBubble[nextNewGridX][nextGridY] != null)
                                                        {
                                                            FallList.Add(ExsitBubble[nextNewGridX][nextGridY]);
                                                            ExsitBubble[nextNewGridX][nextGridY] = null;
                                                        }
                                                    }

                                                    totalFallCount += fallKindNeighbors.Count;
                                                }
                                            }

                                            // The shot ends on both paths: CheckList is emptied,
                                            // the flags are reset and the flying bubble is
                                            // destroyed.
                                            CheckList.Clear();

                                            fire = false;
                                            setAngle = false;

                                            checkBubble.gameObject.SetActive(false);
                                            Destroy(checkBubble);
                                            checkBubble = null;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Runs after every shot branch above has filled RemoveList for this frame.
                RemoveDisBubble();
                
                // The coin and score displays get new target numbers every playing frame.
                moneyEle.tarNumber = PlayerData.Instance.Coins;
                scoreEle.tarNumber = CurSceneLevelData.Score;

                // The progress bar is split into three equal thirds, one per threshold
                // totalBubbleScore * starRate[k]. Example: a total of 10000 with rates 0.3, 0.6
                // and 0.9 and a score of 1500 gives 1500 / 3000 / 3, about 0.167.
                if (CurSceneLevelData.Score <= totalBubbleScore * starRate[0])
                {
                    scoreStarProcessEle.SetFillAmount(
                        CurSceneLevelData.Score / (totalBubbleScore * starRate[0]) * (1f / 3f));
                }
                else if (CurSceneLevelData.Score <= totalBubbleScore * starRate[1])
                {
                    // In the second third, a score of 4500 gives (4500 - 3000) / 3000 / 3 + 1/3 =
                    // 0.5 with the example rates.
                    scoreStarProcessEle.SetFillAmount(((CurSceneLevelData.Score -
                                                        totalBubbleScore * starRate[0]) /
                                                       (totalBubbleScore * (starRate[1] - starRate[0])) *
                                                       (1f / 3f)) +
                                                      (1f / 3f));
                }
                else if (CurSceneLevelData.Score < totalBubbleScore * starRate[2])
                {
                    // In the last third, a score of 7500 gives (7500 - 6000) / 3000 / 3 + 2/3,
                    // about 0.833. A score at or above the third threshold fills the bar.
                    scoreStarProcessEle.SetFillAmount(((CurSceneLevelData.Score -
                                                        totalBubbleScore * starRate[1]) /
                                                       (totalBubbleScore * (starRate[2] - starRate[1])) *
                                                       (1f / 3f)) +
                                                      (2f / 3f));
                }
                else
                {
                    scoreStarProcessEle.SetFillAmount(1f);
                }

                // Each star burst plays once, guarded by starEffect. The else-if chain lets at
                // most one start per frame, so a score that passes the first two thresholds
                // together shows them on consecutive frames. The third burst is keyed on the
                // middle fill image reaching 1 rather than on the score.
                if (CurSceneLevelData.Score >= totalBubbleScore * starRate[0] && starEffect[0] == false)
                {
                    starEffect[0] = true;

                    List<Sprite> spriteList = new List<Sprite>();
                    spriteList.Add(Res.SpriteGet("TRoot", "time_star"));
                    ParticleEleContainer ele =
                        frontContainer.gameObject.AddGo("ParticleEleContainer").AddComponent
                            <ParticleEleContainer>();
                    ele.Depth = 140;
                    // The three bursts sit 42 units apart: y = -252, -210 and -168.
                    ele.gameObject.transform.localPosition = new Vector3(-207, -252, 0f);
                    ele.Initialize(ParticleEleContainerData.ParticleEleContainerDatas["ScoreStar"], spriteList);
                    ele.AddParticles(new Vector3(0f, 0f), true);
                }
                else if (CurSceneLevelData.Score >= totalBubbleScore * starRate[1] && starEffect[1] == false)
                {
                    starEffect[1] = true;

                    List<Sprite> spriteList = new List<Sprite>();
                    spriteList.Add(Res.SpriteGet("TRoot", "time_star"));
                    ParticleEleContainer ele =
                        frontContainer.gameObject.AddGo("ParticleEleContainer").AddComponent
                            <ParticleEleContainer>();
                    ele.Depth = 140;
                    ele.gameObject.transform.localPosition = new Vector3(-207, -210, 0f);
                    ele.Initialize(ParticleEleContainerData.ParticleEleContainerDatas["ScoreStar"], spriteList);
                    ele.AddParticles(new Vector3(0f, 0f), true);
                }
                else if (scoreStarProcessEle.ScoreStarProcessMiddle.fillAmount == 1 && starEffect[2] == false)
                {
                    starEffect[2] = true;

                    List<Sprite> spriteList = new List<Sprite>();
                    spriteList.Add(Res.SpriteGet("TRoot", "time_star"));
                    ParticleEleContainer ele =
                        frontContainer.gameObject.AddGo("ParticleEleContainer").AddComponent
                            <ParticleEleContainer>();
                    ele.Depth = 140;
                    ele.gameObject.transform.localPosition = new Vector3(-207, -168, 0f);
                    ele.Initialize(ParticleEleContainerData.ParticleEleContainerDatas["ScoreStar"], spriteList);
                    ele.AddParticles(new Vector3(0f, 0f), true);
                }

                // The save-me restore runs once. It clears the creep state, sets
                // lastStartPositionY to the raised position and raises the container 120 units.
                // SetSpeedBased makes the 60 a speed of 60 units per second, so the move takes two
                // seconds before SaveMeComplete runs.
                if (usingProtoSave)
                {
                    usingProtoSave = false;
                    startLineEffect = false;
                    shootNum = 0;
                    lastStartPositionY = gameObjContainer.transform.localPosition.y + 120;
                    gameObjContainer.transform.DOLocalMoveY(gameObjContainer.transform.localPosition.y + 120 , 60)
                    .SetSpeedBased()
                    .OnComplete(SaveMeComplete);
                }
                
                // CheckGameOver runs on every playing frame; level-up and the reindeer ability are
                // checked only while no shot is flying.
                CheckGameOver();
                if (fire == false)
                {
                    if (ReadyLevelUp())
                    {
                        ClassicGameConfig.LevelUp = true;
                    }
                    else if (roleType == RoleType.Reindeer && RemoveList.Count == 0 && FallList.Count == 0 &&
                             isFireForbiddenByRole == false)
                    {
                        // The reindeer ability needs nothing queued to vanish or fall and must not
                        // have triggered yet. It counts the bubbles in row ExsitBubble[0], and one
                        // to three of them trigger it once: isFireForbiddenByRole is set and a
                        // one-second scale tween to 0.56 starts ReindeerScaleStep1Complete.
                        // Example: two bubbles in that row trigger it; zero or four do not.
                        int currnetBubble = 0;
                        GameObject currentBubbleGo = null;
                        for (int i = 0; i < GRID_X_SIZE; i++)
                        {
                            if (ExsitBubble[0][i] != null)
                            {
                                currnetBubble++;
                                currentBubbleGo = ExsitBubble[0][i];
                            }
                        }

                        if (currnetBubble >= 1 && currnetBubble <= 3)
                        {
                            isFireForbiddenByRole = true;

                            if (CommonSetting.Instance.IsSound)
                            {
                                AudioSource.PlayClipAtPoint(Res.AudioClips["reindeer"],
                                    gameContainer.transform.position);
                            }

                            roleGo.transform.DOScale(0.56f, 1f).OnComplete(ReindeerScaleStep1Complete);
                        }
                    }
                }
            }

            // The level-up block hides the aiming line, switches the role to Win, plays the
            // pass-level particles and win sound once, and after more than 3.6 seconds moves to
            // GameOver with LevelPass set.
            if (ClassicGameConfig.gameState == GameState.Playing && ClassicGameConfig.LevelUp)
            {
                if (batteryPlayLineVGo.activeSelf)
                {
                    batteryPlayLineVGo.SetActive(false);
                }
                
                // Runs whenever the role's CurrentState is not Win; it hides the next bubble,
                // calls ChangeStyle with Win and plays the level-up sound.
                if (rolePlayEle.CurrentState != RoundyState.Win)
                {
                    nextSprite.gameObject.SetActive(false);

                    rolePlayEle.ChangeStyle(RoundyState.Win);

                    if (CommonSetting.Instance.IsSound)
                    {
                        AudioSource.PlayClipAtPoint(Res.AudioClips["level_up"],
                             gameContainer.transform.position);
                    }
                }

                if (isPassEffectPlayed == false)
                {
                    isPassEffectPlayed = true;

                    List<Sprite> passEffectSpriteList = new List<Sprite>();
                    passEffectSpriteList.Add(Res.SpriteGet("TRoot", "effect_bubble_blue1"));
                    passEffectSpriteList.Add(Res.SpriteGet("TRoot", "effect_bubble_blue2"));
                    passEffectSpriteList.Add(Res.SpriteGet("TRoot", "effect_bubble_red"));
                    passEffectSpriteList.Add(Res.SpriteGet("TRoot", "effect_bubble_yellow"));

                    ParticleEleContainer ele = frontContainer.gameObject.AddGo("ParticleEleContainer").AddComponent
                        <ParticleEleContainer>();
                    ele.ParticleEleContainerType = "PassLevel";
                    ele.Depth = 140;
                    // The pass-level burst is placed 40 units above the battery.
                    ele.gameObject.transform.localPosition = batteryPlayEle.transform.localPosition + new Vector3(0, 40f, 0);
                    ele.Initialize(ParticleEleContainerData.ParticleEleContainerDatas["PassLevel"], passEffectSpriteList);

                    ele.AddParticles(new Vector3(0f, 0f), false);

                    if (CommonSetting.Instance.IsSound)
                    {
                        AudioSource.PlayClipAtPoint(Res.AudioClips["youwin"], gameContainer.transform.position);
                    }
                }

                if (ClassicGameConfig.LevelComplete == false)
                {
                    // The delay sums frame times; at 60 frames per second the 3.6-second threshold
                    // is passed after about 217 frames.
                    delayToGameOverPage += Time.deltaTime;
                    if (delayToGameOverPage > 3.6f)
                    {
                        ClassicGameConfig.LevelComplete = false;
                        ClassicGameConfig.LevelPass = true;
                        ClassicGameConfig.gameState = GameState.GameOver;
                    }
                }
            }


            if (ClassicGameConfig.gameState == GameState.WillOver)
            {
                if (ClassicGameConfig.popupSaveTip == false)
                {
                    // popupSaveTip stops the popup from being set up again every frame. Its coin
                    // refresh, save and decline callbacks are wired before Show.
                    ClassicGameConfig.popupSaveTip = true;

                    TipsClassicSaveMePop.Instance.Intial(isFirstSavemeFree);
                    
                    TipsClassicSaveMePop.Instance.CoinRefreshAction = CoinRefresh;
                    TipsClassicSaveMePop.Instance.SaveAction = SaveMe;
                    TipsClassicSaveMePop.Instance.UnSaveAction = UnSaveMe;

                    TipsClassicSaveMePop.Instance.Show();
                }
            }

            if (ClassicGameConfig.gameState == GameState.GameOver)
            {
                // The game-over sweep runs once. Starting from the last row, bubbles whose y in
                // the container's parent space is at most 400 are moved to FallList, and the first
                // one found above 400 stops the whole scan. Example: if row GRID_Y_SIZE - 1 is all
                // at 380 and the row before it holds a bubble at 410, the scan stops at that
                // bubble.
                if (setGameOverEffect)
                {
                    setGameOverEffect = false;

                    bool isFind = false;
                    for (int i = GRID_Y_SIZE - 1; i >= 0; i--)
                    {
                        for (int j = 0; j < GRID_X_SIZE; j++)
                        {
                            if (ExsitBubble[i][j] != null && ExsitBubble[i][j].transform.localPosition.y +
                                gameObjContainer.transform.localPosition.y <= 400f)
                            {
                                FallList.Add(ExsitBubble[i][j]);
                                // continue keeps scanning the same row; only a cell above 400 ends
                                // the scan.
                                continue;
                            }
                            if(ExsitBubble[i][j] != null && ExsitBubble[i][j].transform.localPosition.y +
                                gameObjContainer.transform.localPosition.y > 400f)
                            {
                                isFind = true;
                                break;
                            }
                        }
                        if(isFind)
                        {
                            break;
                        }
                    }
                }

                // RemoveFallBubble runs on every game-over frame, and the end page waits until
                // FallList is empty.
                RemoveFallBubble();

                if (FallList.Count == 0 && !IsToEndPage)
                {
                    // IsToEndPage makes the hand-off happen once, and LevelDataSave makes SetData
                    // run once with the pass flag.
                    IsToEndPage = true;
                    if (ClassicGameConfig.LevelDataSave == false)
                    {
                        ClassicGameConfig.LevelDataSave = true;
                        SetData(ClassicGameConfig.LevelPass);
                    }

                    // Both branches open the end page with the scene name, scene serial and level
                    // serial; they differ only in the pass flag.
                    if (ClassicGameConfig.LevelPass == false)
                    {
                        GameOverPuzzlePage.Instance.Intial(CurSceneData.SceneName, CurSceneData.SceneSerial,
                            CurSceneLevelData.LevelSerial, false);
                        GameOverPuzzlePage.Instance.Show(true);
                    }
                    else
                    {
                        GameOverPuzzlePage.Instance.Intial(CurSceneData.SceneName, CurSceneData.SceneSerial,
                            CurSceneLevelData.LevelSerial, true);
                        GameOverPuzzlePage.Instance.Show(true);
                    }
                }
            }
        }
    }
}
