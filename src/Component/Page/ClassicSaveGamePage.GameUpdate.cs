/*
 * Runs the per-frame game logic of the classic save-game page as a chain of phases keyed on the
 * static SaveGameConfig state. In normal play it scrolls the bubble layer, keeps the shooter queue
 * (current, next and optional third bubble) filled, and moves a fired projectile (checkBubble)
 * until it touches the ceiling or a board bubble. Each landing resolves by bubble kind, moving
 * cells out of the ExsitBubble grid into RemoveList or FallList, which RemoveDisBubble drains.
 * Later phases fire leftover shots after a level-up, update the star progress bar, open the
 * save-me popup, and hand off to the game-over page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Popup;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Component.Page
{
	public partial class ClassicSaveGamePage : BaseGamePage
	{
		/// <summary>
		/// The phase blocks are separate ifs, not an else chain, so one call can run more than one.
		/// For example, when the play block sets SaveGameConfig.LevelUp at the end of a shot, the
		/// level-up block below runs in the same frame. The star-bar block also runs in any frame
		/// where gameState is still Playing.
		/// </summary>
		protected override void GameUpdate()
		{
			// The base page update runs first, so every check below sees whatever it changed in
			// this frame.
			base.GameUpdate();
			// The whole shooting phase is skipped once LevelUp is set. From then on only the
			// level-up block drives the board.
			if (SaveGameConfig.gameState == GameState.Playing && !SaveGameConfig.LevelUp)
			{
				// Scrolling is only re-evaluated when the board is settled: no tween started here
				// is still pending (bubbleLyrNeedMove is true while one is) and nothing is queued
				// for removal or falling. This keeps a second scroll tween from stacking on a
				// running one.
				if (!this.bubbleLyrNeedMove && this.RemoveList.Count == 0 && this.FallList.Count == 0)
				{
					bool bubbleFound = false;
					// Rows are walked from the highest index down, and each row from left to
					// right. The first resting bubble found (auto-shoot bubbles still in motion
					// are skipped) alone decides the scroll, and then both loops stop through
					// bubbleFound.
					for (int i = GRID_Y_SIZE - 1; i >= 0; i--)
					{
						for (int j = 0; j < GRID_X_SIZE; j++)
						{
							if (this.ExsitBubble[i][j] != null && !this.ExsitBubble[i][j].GetComponent<BubbleEle>().IsAutoShootMoving)
							{
								// The sum of container y and bubble local y gives that bubble's
								// position in the parent's space. Below -100 the container must
								// move so the bubble returns into view.
								this.bubbleLyrNeedMove = (this.gameObjContainer.transform.localPosition.y + this.ExsitBubble[i][j].transform.localPosition.y < -100f);
								if (this.bubbleLyrNeedMove)
								{
									// The target puts the decisive bubble at -40. For example,
									// with container y 0 and bubble y -150 the sum is -150, below
									// -100, so the target is -40 - (-150) = 110, and 110 + (-150)
									// lands the bubble at -40.
									float y = -40f - this.ExsitBubble[i][j].transform.localPosition.y;
									// SetSpeedBased makes 120 a speed in units per second rather
									// than a duration, so longer scrolls take longer.
									// bubbleLyrMoveComplete is called once the tween ends.
									this.gameObjContainer.transform.DOLocalMoveY(y, 120f, false).SetSpeedBased<Tweener>().OnComplete(new TweenCallback(this.bubbleLyrMoveComplete));
								}
								else
								{
									// The opposite scroll applies only when the bubble sits above
									// 20 and the container is still above 312. The container
									// therefore never gets pulled back past 312 by this branch.
									this.bubbleLyrNeedMove = (this.gameObjContainer.transform.localPosition.y + this.ExsitBubble[i][j].transform.localPosition.y > 20f && this.gameObjContainer.transform.localPosition.y > 312f);
									if (this.bubbleLyrNeedMove)
									{
										float targetY = -40f - this.ExsitBubble[i][j].transform.localPosition.y;
										// The target is clamped to 312. For example, with
										// container y 400 and bubble y -300 the sum is 100, so the
										// scroll runs, but -40 + 300 = 260 is raised to 312.
										if (targetY < 312f)
										{
											targetY = 312f;
										}
										this.gameObjContainer.transform.DOLocalMoveY(targetY, 120f, false).SetSpeedBased<Tweener>().OnComplete(new TweenCallback(this.bubbleLyrMoveComplete));
									}
								}
								// Only one bubble is examined per pass. Stopping both loops here
								// keeps the first-found row in charge of the scroll decision.
								bubbleFound = true;
								break;
							}
						}
						if (bubbleFound)
						{
							break;
						}
					}
				}
				// The next three branches cover the shooter slots. Both empty means a fresh
				// current bubble is made. Current missing with next present defers to
				// AddBubbleEffect. Otherwise the existing slots are checked for kinds the board no
				// longer holds.
				if (this.playerSprite == null && this.nextSprite == null)
				{
					// No current bubble is made once the shot count reaches zero, so the slot
					// stays empty when the player is out of shots.
					if (this.RemainShootNum >= 1)
					{
						this.playerSprite = (UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]) as GameObject);
						// Queue bubbles are created with negative grid coordinates (-1 for
						// current, -2 for next, -3 for third) rather than real grid cells. The
						// current slot takes currentKind, which is copied from nextKind each frame
						// further down.
						this.playerSprite.GetComponent<BubbleEle>().Initialize(-1, -1, this.currentKind, false, false, false);
						this.batteryAndBubbleGo.gameObject.AddGo(this.playerSprite, "Bubble_Cur", string.Empty);
						this.playerSprite.transform.localPosition = BubbleEle.curBublePosition;
						// The battery, and the aim line when it is drawn, are tinted to match the
						// loaded bubble, so both must be updated whenever the current bubble is
						// replaced.
						this.batteryVGo.GetComponent<BatteryPlayVEle>().SetColor(this.playerSprite.GetComponent<BubbleEle>().kind);
						if (this.isDrawLineOfSight)
						{
							this.batteryPlayLineVEle.SetColor(this.playerSprite.GetComponent<BubbleEle>().kind);
						}
					}
				}
				else if (this.playerSprite == null && this.nextSprite != null)
				{
					// With the current slot empty but a next bubble waiting, the battery view is
					// hidden and AddBubbleEffect takes over. This is the frame right after a shot
					// destroys playerSprite.
					this.batteryVGo.SetActive(false);
					this.AddBubbleEffect();
				}
				else
				{
					// A loaded bubble whose kind no longer appears on the board (per
					// CountBoardBubbles) is swapped for a kind from GetBubbleKind. Special, Bomb,
					// ElectricEffect and IronBall are never swapped. Unlike the next and third
					// checks, SameRemove is also exempt for the current bubble.
					if (this.playerSprite != null && !this.CountBoardBubbles().Contains(this.playerSprite.GetComponent<BubbleEle>().kind) && this.playerSprite.GetComponent<BubbleEle>().kind != BubbleKind.Special && this.playerSprite.GetComponent<BubbleEle>().kind != BubbleKind.Bomb && this.playerSprite.GetComponent<BubbleEle>().kind != BubbleKind.ElectricEffect && this.playerSprite.GetComponent<BubbleEle>().kind != BubbleKind.IronBall && this.playerSprite.GetComponent<BubbleEle>().kind != BubbleKind.SameRemove)
					{
						// The old object is deactivated before Destroy because Unity destroys
						// objects only at the end of the frame. Deactivating hides it at once, and
						// the field is repointed to the new instance.
						this.playerSprite.gameObject.SetActive(false);
						UnityEngine.Object.Destroy(this.playerSprite.gameObject);
						this.playerSprite = null;
						this.playerSprite = (UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]) as GameObject);
						this.playerSprite.GetComponent<BubbleEle>().Initialize(-1, -1, this.GetBubbleKind(), false, false, false);
						this.batteryAndBubbleGo.gameObject.AddGo(this.playerSprite, "Bubble_Cur", string.Empty);
						this.playerSprite.transform.localPosition = BubbleEle.curBublePosition;
						// The battery is recoloured from the new bubble so the shooter matches
						// what will actually be fired.
						this.batteryVGo.GetComponent<BatteryPlayVEle>().SetColor(this.playerSprite.GetComponent<BubbleEle>().kind);
						if (this.isDrawLineOfSight)
						{
							this.batteryPlayLineVEle.SetColor(this.playerSprite.GetComponent<BubbleEle>().kind);
						}
					}
					// The same board-kind check is applied to the waiting next bubble. A
					// replacement keeps the Bubble_Sec name and the second-slot position.
					if (this.nextSprite != null && !this.CountBoardBubbles().Contains(this.nextSprite.GetComponent<BubbleEle>().kind) && this.nextSprite.GetComponent<BubbleEle>().kind != BubbleKind.Special && this.nextSprite.GetComponent<BubbleEle>().kind != BubbleKind.Bomb && this.nextSprite.GetComponent<BubbleEle>().kind != BubbleKind.ElectricEffect && this.nextSprite.GetComponent<BubbleEle>().kind != BubbleKind.IronBall)
					{
						this.nextSprite.gameObject.SetActive(false);
						UnityEngine.Object.Destroy(this.nextSprite.gameObject);
						this.nextSprite = null;
						this.nextSprite = (UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]) as GameObject);
						this.nextSprite.GetComponent<BubbleEle>().Initialize(-1, -1, this.GetBubbleKind(), false, false, false);
						this.batteryAndBubbleGo.gameObject.AddGo(this.nextSprite, "Bubble_Sec", string.Empty);
						this.nextSprite.transform.localPosition = BubbleEle.secBublePosition;
					}
					// The third slot is checked only in three-bubble swap mode, using the same
					// exemptions as the next slot.
					if (this.is3BubbleSwap && this.thirdSprite != null && !this.CountBoardBubbles().Contains(this.thirdSprite.GetComponent<BubbleEle>().kind) && this.thirdSprite.GetComponent<BubbleEle>().kind != BubbleKind.Special && this.thirdSprite.GetComponent<BubbleEle>().kind != BubbleKind.Bomb && this.thirdSprite.GetComponent<BubbleEle>().kind != BubbleKind.ElectricEffect && this.thirdSprite.GetComponent<BubbleEle>().kind != BubbleKind.IronBall)
					{
						this.thirdSprite.gameObject.SetActive(false);
						UnityEngine.Object.Destroy(this.thirdSprite.gameObject);
						this.thirdSprite = null;
						this.thirdSprite = (UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]) as GameObject);
						this.thirdSprite.GetComponent<BubbleEle>().Initialize(-1, -1, this.GetBubbleKind(), false, false, false);
						this.batteryAndBubbleGo.gameObject.AddGo(this.thirdSprite, "Bubble_Thi", string.Empty);
						this.thirdSprite.transform.localPosition = BubbleEle.thirdBublePosition;
					}
				}
				// currentKind follows nextKind every frame. The next time a fresh current bubble
				// is built, it takes whatever kind was last queued as next.
				this.currentKind = this.nextKind;
				// Refilling the next and third slots is skipped entirely while GetBubbleKind
				// returns Null.
				if (this.GetBubbleKind() != BubbleKind.Null)
				{
					// In three-bubble mode a third bubble is added only while at least three shots
					// remain. For example, with two shots left the third slot stays empty.
					if (this.is3BubbleSwap && this.thirdSprite == null && this.RemainShootNum >= 3)
					{
						this.thirdSprite = (UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]) as GameObject);
						this.thirdSprite.GetComponent<BubbleEle>().Initialize(-3, -3, this.GetBubbleKind(), false, false, false);
						this.batteryAndBubbleGo.gameObject.AddGo(this.thirdSprite, "Bubble_Thi", string.Empty);
						this.thirdSprite.transform.localPosition = BubbleEle.thirdBublePosition;
					}
					// When the next slot empties, a new nextKind is drawn first. Without
					// three-bubble mode the next bubble is built directly, if at least two shots
					// remain.
					if (this.nextSprite == null)
					{
						this.nextKind = this.GetBubbleKind();
						if (!this.is3BubbleSwap)
						{
							if (this.RemainShootNum >= 2)
							{
								this.nextSprite = (UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]) as GameObject);
								this.nextSprite.GetComponent<BubbleEle>().Initialize(-2, -2, this.GetBubbleKind(), false, false, false);
								this.batteryAndBubbleGo.gameObject.AddGo(this.nextSprite, "Bubble_Sec", string.Empty);
								this.nextSprite.transform.localPosition = BubbleEle.secBublePosition;
							}
						}
						else
						{
							// In three-bubble mode the queue shifts forward: the next bubble
							// inherits the third bubble's kind. The old third is destroyed, and a
							// new third is created with the freshly drawn nextKind when at least
							// three shots remain. For example, with third red and nextKind blue,
							// the result is next red and third blue.
							if (this.RemainShootNum >= 2 && this.thirdSprite != null)
							{
								this.nextSprite = (UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]) as GameObject);
								this.nextSprite.GetComponent<BubbleEle>().Initialize(-2, -2, this.thirdSprite.GetComponent<BubbleEle>().kind, false, false, false);
								this.batteryAndBubbleGo.gameObject.AddGo(this.nextSprite, "Bubble_Sec", string.Empty);
								this.nextSprite.transform.localPosition = BubbleEle.secBublePosition;
							}
							if (this.thirdSprite != null)
							{
								this.thirdSprite.gameObject.SetActive(false);
								UnityEngine.Object.Destroy(this.thirdSprite);
								this.thirdSprite = null;
							}
							if (this.RemainShootNum >= 3)
							{
								this.thirdSprite = (UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]) as GameObject);
								this.thirdSprite.GetComponent<BubbleEle>().Initialize(-3, -3, this.nextKind, false, false, false);
								this.batteryAndBubbleGo.gameObject.AddGo(this.thirdSprite, "Bubble_Thi", string.Empty);
								this.thirdSprite.transform.localPosition = BubbleEle.thirdBublePosition;
							}
						}
					}
				}
				// fire marks a shot in flight. It stays true across frames until one of the
				// landing branches below clears it together with setAngle.
				if (this.fire)
				{
					// setAngle makes the launch happen once per shot. The projectile is a new
					// bubble of the loaded kind, set moving along the current angle; an iron ball
					// also gets its own fire setup and sound.
					if (!this.setAngle)
					{
						this.setAngle = true;
						if (this.checkBubble != null)
						{
							this.checkBubble.gameObject.SetActive(false);
							UnityEngine.Object.Destroy(this.checkBubble);
							this.checkBubble = null;
						}
						this.checkBubble = (UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]) as GameObject);
						BubbleEle checkBubbleEle = this.checkBubble.GetComponent<BubbleEle>();
						checkBubbleEle.Initialize(-1, -1, this.playerSprite.GetComponent<BubbleEle>().kind, false, false, false);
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
						// The projectile is parented to gameObjContainer so it scrolls with the
						// board, and it takes the name B_-1_-1.
						this.gameObjContainer.gameObject.AddGo(this.checkBubble, "B_-1_-1", string.Empty);
						// The world position is assigned after parenting, so the projectile starts
						// exactly at the shooter whatever the container's offset is. The loaded
						// bubble is then destroyed, which empties the current slot for the refill
						// branches on later frames.
						this.checkBubble.transform.position = this.playerSprite.transform.position;
						this.playerSprite.SetActive(false);
						UnityEngine.Object.Destroy(this.playerSprite);
						this.playerSprite = null;
					}
					if (this.checkBubble != null)
					{
						this.localPositionNext = Vector3.zero;
						// Each frame the projectile's next local position is computed before
						// CheckShootBubble runs. checkBubble is tested again afterwards because it
						// may have been cleared in between.
						this.localPositionNext = this.checkBubble.GetComponent<BubbleEle>().GetNextMoveLocalPosition();
						this.CheckShootBubble();
						if (this.checkBubble != null && this.checkBubble.GetComponent<BubbleEle>().kind == BubbleKind.IronBall)
						{
							this.fireIronball = true;
							// An iron ball is not stopped by the ceiling or by hits. Its shot ends
							// only when it passes 400 in container-plus-local y, or leaves the
							// band between -240 and 240 in x. For example, with container y 312
							// and ball y 100 the sum is 412, so the shot ends.
							if (this.checkBubble.GetComponent<BubbleEle>().transform.localPosition.y + this.gameObjContainer.transform.localPosition.y >= 400f || (this.checkBubble.GetComponent<BubbleEle>().transform.localPosition.x > 240f || this.checkBubble.GetComponent<BubbleEle>().transform.localPosition.x < -240f))
							{
								this.fire = false;
								this.fireIronball = false;
								this.setAngle = false;
								this.checkBubble.gameObject.SetActive(false);
								UnityEngine.Object.Destroy(this.checkBubble);
								this.checkBubble = null;
							}
						}
						// A next y of 0 or more means the projectile has reached the top of the
						// board and lands there. Iron balls are excluded and keep flying until the
						// bounds check above ends them.
						if (this.checkBubble != null && this.localPositionNext.y >= 0f)
						{
							if (this.checkBubble.GetComponent<BubbleEle>().kind != BubbleKind.IronBall)
							{
								// Zeroing both speeds stops the projectile in place before it is
								// placed into the grid.
								this.checkBubble.GetComponent<BubbleEle>().minSpeed = 0f;
								this.checkBubble.GetComponent<BubbleEle>().moveSpeed = 0f;
								if (this.checkBubble.GetComponent<BubbleEle>().kind == BubbleKind.Special)
								{
									// AddLeaveBubble places the landed bubble. The code after it
									// reads newBubble as the placed bubble, and sameKindNeighbors
									// is rebuilt from scratch for this shot.
									this.AddLeaveBubble();
									this.sameKindNeighbors = new List<GameObject>();
									if (this.newBubble != null)
									{
										// Each neighbour of the placed bubble is tried in order,
										// and the first one that yields a group larger than two
										// fills sameKindNeighbors and ends the loop. A Special
										// neighbour matches the placed bubble's kind. A normal
										// neighbour matches its own kind. Two Specials need a
										// borrowed kind.
										List<GameObject> neighbors = this.GetNeighbors(this.newBubble.GetComponent<BubbleEle>().newGridX, this.newBubble.GetComponent<BubbleEle>().gridY);
										for (int k = 0; k < neighbors.Count; k++)
										{
											GameObject neighbor = neighbors[k];
											if (neighbor.GetComponent<BubbleEle>().kind == BubbleKind.Special)
											{
												if (this.newBubble.GetComponent<BubbleEle>().kind != BubbleKind.Special)
												{
													// When a Special neighbour touches a non-Special
													// placed bubble, the group is grown from that
													// neighbour using the placed bubble's kind. This
													// lets the wildcard join the placed bubble's colour.
													List<GameObject> sameKindNeighbors = this.GetSameKindNeighbors(neighbor, this.newBubble.GetComponent<BubbleEle>().kind);
													if (sameKindNeighbors.Count > 2)
													{
														for (int l = 0; l < sameKindNeighbors.Count; l++)
														{
															GameObject item = sameKindNeighbors[l];
															// The Contains check keeps duplicates out, so the
															// count compared against 3 below counts distinct
															// bubbles.
															if (!this.sameKindNeighbors.Contains(item))
															{
																this.sameKindNeighbors.Add(item);
															}
														}
														break;
													}
												}
												else
												{
													// Both bubbles are Special here, so a real kind is
													// borrowed. Later passes overwrite earlier ones when
													// they find a non-Special: the placed bubble's own
													// neighbours win if there are more than one.
													// Otherwise the Special neighbour's first
													// non-Special neighbour is used. If none is found
													// the kind stays Null.
													BubbleKind bubbleKind = BubbleKind.Null;
													List<GameObject> specialNeighbors = this.GetNeighbors(neighbor.GetComponent<BubbleEle>().newGridX, neighbor.GetComponent<BubbleEle>().gridY);
													for (int m = 0; m < specialNeighbors.Count; m++)
													{
														GameObject candidate = specialNeighbors[m];
														if (candidate.GetComponent<BubbleEle>().kind != BubbleKind.Special)
														{
															bubbleKind = candidate.GetComponent<BubbleEle>().kind;
															break;
														}
													}
													specialNeighbors = this.GetNeighbors(neighbor.GetComponent<BubbleEle>().newGridX, neighbor.GetComponent<BubbleEle>().gridY);
													if (specialNeighbors.Count > 1)
													{
														for (int n = 0; n < specialNeighbors.Count; n++)
														{
															GameObject candidate = specialNeighbors[n];
															if (candidate.GetComponent<BubbleEle>().kind != BubbleKind.Special)
															{
																bubbleKind = candidate.GetComponent<BubbleEle>().kind;
																break;
															}
														}
													}
													specialNeighbors = this.GetNeighbors(this.newBubble.GetComponent<BubbleEle>().newGridX, this.newBubble.GetComponent<BubbleEle>().gridY);
													if (specialNeighbors.Count > 1)
													{
														for (int index = 0; index < specialNeighbors.Count; index++)
														{
															GameObject candidate = specialNeighbors[index];
															if (candidate.GetComponent<BubbleEle>().kind != BubbleKind.Special)
															{
																bubbleKind = candidate.GetComponent<BubbleEle>().kind;
																break;
															}
														}
													}
													// The group is grown from the Special neighbour
													// using the borrowed kind. As elsewhere, more than
													// two members are needed before the group is kept.
													specialNeighbors = this.GetSameKindNeighbors(neighbor, bubbleKind);
													if (specialNeighbors.Count > 2)
													{
														for (int matchIndex = 0; matchIndex < specialNeighbors.Count; matchIndex++)
														{
															GameObject item = specialNeighbors[matchIndex];
															if (!this.sameKindNeighbors.Contains(item))
															{
																this.sameKindNeighbors.Add(item);
															}
														}
														break;
													}
												}
											}
											else
											{
												// A normal neighbour forms a group of its own kind,
												// which the Special placed bubble can complete.
												List<GameObject> neighborMatches = this.GetSameKindNeighbors(neighbor);
												if (neighborMatches.Count > 2)
												{
													for (int matchIndex = 0; matchIndex < neighborMatches.Count; matchIndex++)
													{
														GameObject item = neighborMatches[matchIndex];
														if (!this.sameKindNeighbors.Contains(item))
														{
															this.sameKindNeighbors.Add(item);
														}
													}
													break;
												}
											}
										}
									}
									// Three or more distinct bubbles clear. Each is flagged
									// WillFall with effect on, moved into RemoveList and nulled in
									// the grid, so RemoveDisBubble can animate it while grid
									// queries no longer see it.
									if (this.sameKindNeighbors.Count >= 3)
									{
										this.isCombo = true;
										// Combo rises on each clearing shot and is set to -1 on a
										// miss. A miss followed by a clear therefore gives Combo
										// 0, and a second clear in a row gives 1.
										SaveGameConfig.Combo++;
										if (CommonSetting.Instance.IsSound)
										{
											AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_dis"], this.gameContainer.gameObject.transform.position);
										}
										for (int index = 0; index < this.sameKindNeighbors.Count; index++)
										{
											int gridX = this.sameKindNeighbors[index].GetComponent<BubbleEle>().newGridX;
											int gridY = this.sameKindNeighbors[index].GetComponent<BubbleEle>().gridY;
											// The grid is indexed by the bubble's newGridX and
											// gridY. A cell that is already empty is skipped, so
											// nothing is added to RemoveList twice.
											if (this.ExsitBubble[gridX][gridY] != null)
											{
												this.ExsitBubble[gridX][gridY].GetComponent<BubbleEle>().state = BubbleState.WillFall;
												this.ExsitBubble[gridX][gridY].GetComponent<BubbleEle>().effect = true;
												this.RemoveList.Add(this.ExsitBubble[gridX][gridY]);
												this.ExsitBubble[gridX][gridY] = null;
											}
										}
									}
									else
									{
										if (CommonSetting.Instance.IsSound)
										{
											AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_no_dis"], this.gameContainer.gameObject.transform.position);
										}
										this.isCombo = false;
										SaveGameConfig.Combo = -1;
									}
									// After matches are removed, CheckFallBobble reports bubbles
									// to drop, or null for none. Each reported bubble moves from
									// the grid into FallList.
									this.fallKindNeighbors = this.CheckFallBobble();
									if (this.fallKindNeighbors != null)
									{
										for (int index = 0; index < this.fallKindNeighbors.Count; index++)
										{
											int gridX = this.fallKindNeighbors[index].GetComponent<BubbleEle>().gridX;
											int gridY = this.fallKindNeighbors[index].GetComponent<BubbleEle>().gridY;
											if (this.ExsitBubble[gridX][gridY] != null)
											{
												this.FallList.Add(this.ExsitBubble[gridX][gridY]);
												this.ExsitBubble[gridX][gridY] = null;
											}
										}
										// On this path totalFallCount is overwritten with the
										// count. The electric and iron-ball paths add to it
										// instead.
										this.totalFallCount = this.fallKindNeighbors.Count;
									}
									this.BrethEffects(6, 0.05f);
									// Ending the shot: clearing fire and setAngle lets the next
									// shot launch, and nextKind is redrawn for the queue refill.
									this.fire = false;
									this.setAngle = false;
									this.checkBubble.gameObject.SetActive(false);
									UnityEngine.Object.Destroy(this.checkBubble);
									this.checkBubble = null;
									this.nextKind = this.GetBubbleKind();
								}
								else if (this.checkBubble.GetComponent<BubbleEle>().kind == BubbleKind.Bomb)
								{
									// A bomb that reaches the ceiling is still placed first, so
									// RemoveNearBombBubble can work from its grid position.
									this.AddLeaveBubble();
									if (CommonSetting.Instance.IsSound)
									{
										AudioSource.PlayClipAtPoint(Res.AudioClips["bombo"], this.gameContainer.transform.position);
									}
									List<Sprite> bombFrames = new List<Sprite>();
									// The explosion animation uses the nine frames bz_0 to bz_8,
									// drawn at double scale where the projectile is.
									for (int frame = 0; frame < 9; frame++)
									{
										bombFrames.Add(Res.SpriteGet("PlayScreen", "bz_" + frame, false));
									}
									FrameEle frameEle = this.gameContainer.gameObject.AddGo("baoza", string.Empty).AddComponent<FrameEle>();
									frameEle.transform.position = this.checkBubble.transform.position;
									frameEle.transform.localScale = new Vector3(2f, 2f, 0f);
									frameEle.Initialize(120, bombFrames, false);
									this.nearBombNeighbors.Clear();
									// Entries in the list from RemoveNearBombBubble that are null
									// are dropped before counting.
									this.nearBombNeighbors = this.RemoveNearBombBubble(this.newBubble);
									if (this.nearBombNeighbors.Count > 0)
									{
										for (int index = 0; index < this.nearBombNeighbors.Count; index++)
										{
											// After removing at index, index is stepped back so
											// the element that shifted into this slot is checked.
											// For example, with [a, null, b], index 1 is removed
											// and b moves to index 1, which is examined on the
											// next pass.
											if (this.nearBombNeighbors[index] == null)
											{
												this.nearBombNeighbors.Remove(this.nearBombNeighbors[index]);
												index--;
											}
										}
										// At the ceiling a bomb counts as a combo only when more
										// than one bubble is caught. On the collision path one is
										// enough.
										if (this.nearBombNeighbors.Count > 1)
										{
											this.isCombo = true;
											SaveGameConfig.Combo++;
										}
										// Every bubble caught by the blast is flagged and moved
										// from the grid into RemoveList, the same way matched
										// groups are.
										for (int index = 0; index < this.nearBombNeighbors.Count; index++)
										{
											if (this.nearBombNeighbors[index] != null)
											{
												int gridX = this.nearBombNeighbors[index].GetComponent<BubbleEle>().newGridX;
												int gridY = this.nearBombNeighbors[index].GetComponent<BubbleEle>().gridY;
												this.ExsitBubble[gridX][gridY].GetComponent<BubbleEle>().state = BubbleState.WillFall;
												this.ExsitBubble[gridX][gridY].GetComponent<BubbleEle>().effect = true;
												this.RemoveList.Add(this.ExsitBubble[gridX][gridY]);
												this.ExsitBubble[gridX][gridY] = null;
											}
										}
										this.fallKindNeighbors = this.CheckFallBobble();
										if (this.fallKindNeighbors != null)
										{
											for (int index = 0; index < this.fallKindNeighbors.Count; index++)
											{
												// Null entries in the fall list are skipped. Falling
												// bubbles are flagged WillFall before being moved
												// into FallList.
												if (this.fallKindNeighbors[index] != null)
												{
													int gridX = this.fallKindNeighbors[index].GetComponent<BubbleEle>().newGridX;
													int gridY = this.fallKindNeighbors[index].GetComponent<BubbleEle>().gridY;
													if (this.ExsitBubble[gridX][gridY] != null)
													{
														this.ExsitBubble[gridX][gridY].GetComponent<BubbleEle>().state = BubbleState.WillFall;
														this.FallList.Add(this.ExsitBubble[gridX][gridY]);
														this.ExsitBubble[gridX][gridY] = null;
													}
												}
											}
											this.totalFallCount = this.fallKindNeighbors.Count;
										}
										this.nextKind = this.GetBubbleKind();
									}
									// CheckList holds the collision candidates for one shot.
									// Clearing it makes the next shot rebuild it from the current
									// grid.
									this.CheckList.Clear();
									this.collisionBubbleSprite = null;
									this.fire = false;
									this.setAngle = false;
									this.checkBubble.gameObject.SetActive(false);
									UnityEngine.Object.Destroy(this.checkBubble);
									this.checkBubble = null;
								}
								else if (this.checkBubble.GetComponent<BubbleEle>().kind == BubbleKind.SameRemove)
								{
									this.AddLeaveBubble();
									// A SameRemove bubble at the ceiling uses only the first
									// neighbour of where it was placed. That neighbour must be
									// normal or ElectricEffect; any other kind counts as a miss.
									List<GameObject> neighbors = this.GetNeighbors(this.newBubble.GetComponent<BubbleEle>().gridX, this.newBubble.GetComponent<BubbleEle>().gridY);
									if (neighbors != null && neighbors.Count > 0 && (neighbors[0].GetComponent<BubbleEle>().kind.IsNormal() || neighbors[0].GetComponent<BubbleEle>().kind == BubbleKind.ElectricEffect))
									{
										if (this.nearBombNeighbors.Count > 1)
										{
											this.isCombo = true;
											SaveGameConfig.Combo++;
										}
										GameObject targetBubble = neighbors[0];
										if (targetBubble.GetComponent<BubbleEle>().kind.IsNormal())
										{
											if (CommonSetting.Instance.IsSound)
											{
												AudioSource.PlayClipAtPoint(Res.AudioClips["remove_same_bubble"], this.gameContainer.transform.position);
											}
											// The SameRemove bubble itself is destroyed at once
											// instead of going through RemoveList, and its grid
											// cell is emptied.
											this.ExsitBubble[this.newBubble.GetComponent<BubbleEle>().gridX][this.newBubble.GetComponent<BubbleEle>().gridY].GetComponent<BubbleEle>().effect = true;
											this.ExsitBubble[this.newBubble.GetComponent<BubbleEle>().gridX][this.newBubble.GetComponent<BubbleEle>().gridY].gameObject.SetActive(false);
											UnityEngine.Object.Destroy(this.ExsitBubble[this.newBubble.GetComponent<BubbleEle>().gridX][this.newBubble.GetComponent<BubbleEle>().gridY]);
											this.ExsitBubble[this.newBubble.GetComponent<BubbleEle>().gridX][this.newBubble.GetComponent<BubbleEle>().gridY] = null;
											// Every bubble of the target's kind is cleared,
											// scanning from the highest row index down. The scan
											// stops at the first bubble sitting above 350 in
											// container-plus-local y. For example, with container
											// y 312, a bubble at -20 gives 292 and is cleared,
											// while one at 50 gives 362 and ends the scan. Bubbles
											// earlier in that row stay removed.
											for (int row = GRID_Y_SIZE - 1; row >= 0; row--)
											{
												bool inView = true;
												for (int col = 0; col < GRID_X_SIZE; col++)
												{
													if (this.ExsitBubble[row][col] != null)
													{
														if (this.ExsitBubble[row][col].transform.localPosition.y + this.gameObjContainer.transform.localPosition.y > 350f)
														{
															inView = false;
															break;
														}
														if (this.ExsitBubble[row][col].GetComponent<BubbleEle>().kind == targetBubble.GetComponent<BubbleEle>().kind)
														{
															this.ExsitBubble[row][col].GetComponent<BubbleEle>().effect = true;
															this.RemoveList.Add(this.ExsitBubble[row][col]);
															this.ExsitBubble[row][col] = null;
														}
													}
												}
												if (!inView)
												{
													break;
												}
											}
											this.BrethEffects(6, 0.05f);
										}
										else if (targetBubble.GetComponent<BubbleEle>().kind == BubbleKind.ElectricEffect)
										{
											if (CommonSetting.Instance.IsSound)
											{
												AudioSource.PlayClipAtPoint(Res.AudioClips["ele"], this.gameContainer.transform.position);
											}
											// An ElectricEffect neighbour instead clears its whole
											// row: every occupied cell in the grid row it belongs
											// to.
											int row = targetBubble.GetComponent<BubbleEle>().newGridX;
											for (int col = 0; col < GRID_X_SIZE; col++)
											{
												if (this.ExsitBubble[row][col] != null)
												{
													this.ExsitBubble[row][col].GetComponent<BubbleEle>().effect = true;
													this.RemoveList.Add(this.ExsitBubble[row][col]);
													this.ExsitBubble[row][col] = null;
												}
											}
										}
									}
									else
									{
										if (CommonSetting.Instance.IsSound)
										{
											AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_no_dis"], this.gameContainer.gameObject.transform.position);
										}
										this.isCombo = false;
										SaveGameConfig.Combo = -1;
									}
									// Bubbles left hanging after the SameRemove clear are
									// collected into FallList the same way.
									this.fallKindNeighbors = this.CheckFallBobble();
									if (this.fallKindNeighbors != null)
									{
										for (int index = 0; index < this.fallKindNeighbors.Count; index++)
										{
											int gridX = this.fallKindNeighbors[index].GetComponent<BubbleEle>().gridX;
											int gridY = this.fallKindNeighbors[index].GetComponent<BubbleEle>().gridY;
											if (this.ExsitBubble[gridX][gridY] != null)
											{
												this.FallList.Add(this.ExsitBubble[gridX][gridY]);
												this.ExsitBubble[gridX][gridY] = null;
											}
										}
										this.totalFallCount = this.fallKindNeighbors.Count;
									}
									this.fire = false;
									this.setAngle = false;
									this.checkBubble.gameObject.SetActive(false);
									UnityEngine.Object.Destroy(this.checkBubble);
									this.checkBubble = null;
								}
								else
								{
									this.AddLeaveBubble();
									// An ordinary bubble reaching the ceiling is matched by
									// GetSameKindNeighbors from its placed position, and three or
									// more clear.
									this.sameKindNeighbors = this.GetSameKindNeighbors(this.newBubble);
									if (this.sameKindNeighbors != null)
									{
										if (this.sameKindNeighbors.Count >= 3)
										{
											this.isCombo = true;
											SaveGameConfig.Combo++;
											if (CommonSetting.Instance.IsSound)
											{
												AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_dis"], this.gameContainer.gameObject.transform.position);
											}
											for (int index = 0; index < this.sameKindNeighbors.Count; index++)
											{
												int gridX = this.sameKindNeighbors[index].GetComponent<BubbleEle>().newGridX;
												int gridY = this.sameKindNeighbors[index].GetComponent<BubbleEle>().gridY;
												if (this.ExsitBubble[gridX][gridY] != null)
												{
													this.ExsitBubble[gridX][gridY].GetComponent<BubbleEle>().state = BubbleState.WillFall;
													this.ExsitBubble[gridX][gridY].GetComponent<BubbleEle>().effect = true;
													this.RemoveList.Add(this.ExsitBubble[gridX][gridY]);
													this.ExsitBubble[gridX][gridY] = null;
												}
											}
										}
										else
										{
											if (CommonSetting.Instance.IsSound)
											{
												AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_no_dis"], this.gameContainer.gameObject.transform.position);
											}
											this.isCombo = false;
											SaveGameConfig.Combo = -1;
										}
										// The fall check runs whether or not anything matched,
										// since placing a bubble can still leave other bubbles
										// detached elsewhere.
										this.fallKindNeighbors = this.CheckFallBobble();
										if (this.fallKindNeighbors != null)
										{
											for (int index = 0; index < this.fallKindNeighbors.Count; index++)
											{
												int gridX = this.fallKindNeighbors[index].GetComponent<BubbleEle>().newGridX;
												int gridY = this.fallKindNeighbors[index].GetComponent<BubbleEle>().gridY;
												if (this.ExsitBubble[gridX][gridY] != null)
												{
													this.ExsitBubble[gridX][gridY].GetComponent<BubbleEle>().state = BubbleState.WillFall;
													this.FallList.Add(this.ExsitBubble[gridX][gridY]);
													this.ExsitBubble[gridX][gridY] = null;
												}
											}
											this.totalFallCount = this.fallKindNeighbors.Count;
										}
										this.BrethEffects(6, 0.05f);
										this.fire = false;
										this.setAngle = false;
										this.checkBubble.gameObject.SetActive(false);
										UnityEngine.Object.Destroy(this.checkBubble);
										this.checkBubble = null;
										this.nextKind = this.GetBubbleKind();
									}
								}
							}
						}
						else if (this.checkBubble != null)
						{
							// Collision candidates are collected once per shot, lowest rows first,
							// and reused on each frame of the flight. Paths that change the grid
							// but let the projectile continue clear the list so it is rebuilt.
							if (this.CheckList.Count == 0)
							{
								for (int row = GRID_Y_SIZE - 1; row >= 0; row--)
								{
									for (int col = 0; col < GRID_X_SIZE; col++)
									{
										if (this.ExsitBubble[row][col] != null)
										{
											this.CheckList.Add(this.ExsitBubble[row][col]);
										}
									}
								}
							}
							// On a hit, collisionBubbleSprite holds the touched board bubble,
							// which all branches below read.
							if (this.CheckSpriteCollision(this.checkBubble, this.CheckList))
							{
								// Touching an enabled toxic bubble costs three shots, clamped at
								// zero. For example, 2 becomes -1, then 0. A popup "-3" appears at
								// the battery. Iron balls are exempt.
								if (this.collisionBubbleSprite.GetComponent<BubbleEle>().IsToxic && this.collisionBubbleSprite.GetComponent<BubbleEle>().ObstacleEnabled && this.checkBubble.GetComponent<BubbleEle>().kind != BubbleKind.IronBall)
								{
									this.RemainShootNum -= 3;
									if (this.RemainShootNum < 0)
									{
										this.RemainShootNum = 0;
									}
									this.remainShootNumEle.SetRemainShootNum(this.RemainShootNum, false);
									if (CommonSetting.Instance.IsSound)
									{
										AudioSource.PlayClipAtPoint(Res.AudioClips["hit_toxic_bubble"], this.collisionBubbleSprite.transform.position);
									}
									ScoreUpEle scoreUpEle = this.gameContainer.gameObject.AddGo("toxic", string.Empty).AddComponent<ScoreUpEle>();
									scoreUpEle.Initialize_ToxicScore("-" + 3, this.batteryGo.transform.position, 30f);
									scoreUpEle.numberLabel.fontSize = 26;
								}
								// An iron ball destroys what it hits and keeps flying, since fire
								// stays set. Hitting an ElectricEffect bubble clears that bubble's
								// row; any other bubble is removed alone.
								if (this.checkBubble.GetComponent<BubbleEle>().kind == BubbleKind.IronBall)
								{
									if (CommonSetting.Instance.IsSound)
									{
										AudioSource.PlayClipAtPoint(Res.AudioClips["ironball_hit"], this.gameContainer.transform.position);
									}
									if (this.collisionBubbleSprite.GetComponent<BubbleEle>().kind == BubbleKind.ElectricEffect)
									{
										if (CommonSetting.Instance.IsSound)
										{
											AudioSource.PlayClipAtPoint(Res.AudioClips["ele"], this.gameContainer.transform.position);
										}
										int row = this.collisionBubbleSprite.GetComponent<BubbleEle>().newGridX;
										for (int col = 0; col < GRID_X_SIZE; col++)
										{
											if (this.ExsitBubble[row][col] != null)
											{
												this.ExsitBubble[row][col].GetComponent<BubbleEle>().effect = true;
												this.RemoveList.Add(this.ExsitBubble[row][col]);
												this.ExsitBubble[row][col] = null;
											}
										}
										this.fallKindNeighbors = this.CheckFallBobble();
										if (this.fallKindNeighbors != null)
										{
											for (int index = 0; index < this.fallKindNeighbors.Count; index++)
											{
												int gridX = this.fallKindNeighbors[index].GetComponent<BubbleEle>().newGridX;
												int gridY = this.fallKindNeighbors[index].GetComponent<BubbleEle>().gridY;
												if (this.ExsitBubble[gridX][gridY] != null)
												{
													this.FallList.Add(this.ExsitBubble[gridX][gridY]);
													this.ExsitBubble[gridX][gridY] = null;
												}
											}
											// Iron-ball hits add to totalFallCount because one
											// shot can cause several rounds of falls.
											this.totalFallCount += this.fallKindNeighbors.Count;
										}
									}
									else
									{
										int hitX = this.collisionBubbleSprite.GetComponent<BubbleEle>().newGridX;
										int hitY = this.collisionBubbleSprite.GetComponent<BubbleEle>().gridY;
										if (this.ExsitBubble[hitX][hitY] != null)
										{
											this.ExsitBubble[hitX][hitY].GetComponent<BubbleEle>().effect = true;
											this.RemoveList.Add(this.ExsitBubble[hitX][hitY]);
											this.ExsitBubble[hitX][hitY] = null;
										}
										this.collisionBubbleSprite = null;
										this.fallKindNeighbors = this.CheckFallBobble();
										if (this.fallKindNeighbors != null)
										{
											for (int index = 0; index < this.fallKindNeighbors.Count; index++)
											{
												int gridX = this.fallKindNeighbors[index].GetComponent<BubbleEle>().newGridX;
												int gridY = this.fallKindNeighbors[index].GetComponent<BubbleEle>().gridY;
												if (this.ExsitBubble[gridX][gridY] != null)
												{
													this.FallList.Add(this.ExsitBubble[gridX][gridY]);
													this.ExsitBubble[gridX][gridY] = null;
												}
											}
											this.totalFallCount += this.fallKindNeighbors.Count;
										}
									}
									// The hit bubbles are gone from the grid, so the stale
									// candidate list is dropped and rebuilt on the next frame of
									// the same flight.
									this.CheckList.Clear();
								}
								else if (this.collisionBubbleSprite.GetComponent<BubbleEle>().kind == BubbleKind.ElectricEffect)
								{
									// A non-iron projectile touching an ElectricEffect bubble
									// clears that bubble's row and ends the shot. The projectile
									// itself is not placed.
									if (CommonSetting.Instance.IsSound)
									{
										AudioSource.PlayClipAtPoint(Res.AudioClips["ele"], this.gameContainer.transform.position);
									}
									int row = this.collisionBubbleSprite.GetComponent<BubbleEle>().newGridX;
									for (int col = 0; col < GRID_X_SIZE; col++)
									{
										if (this.ExsitBubble[row][col] != null)
										{
											this.ExsitBubble[row][col].GetComponent<BubbleEle>().effect = true;
											this.RemoveList.Add(this.ExsitBubble[row][col]);
											this.ExsitBubble[row][col] = null;
										}
									}
									this.fallKindNeighbors = this.CheckFallBobble();
									if (this.fallKindNeighbors != null)
									{
										for (int index = 0; index < this.fallKindNeighbors.Count; index++)
										{
											int gridX = this.fallKindNeighbors[index].GetComponent<BubbleEle>().newGridX;
											int gridY = this.fallKindNeighbors[index].GetComponent<BubbleEle>().gridY;
											if (this.ExsitBubble[gridX][gridY] != null)
											{
												this.FallList.Add(this.ExsitBubble[gridX][gridY]);
												this.ExsitBubble[gridX][gridY] = null;
											}
										}
										this.totalFallCount += this.fallKindNeighbors.Count;
									}
									this.CheckList.Clear();
									this.fire = false;
									this.setAngle = false;
									this.checkBubble.gameObject.SetActive(false);
									UnityEngine.Object.Destroy(this.checkBubble);
									this.checkBubble = null;
								}
								else
								{
									// A Money bubble is popped into a coin that flies to the
									// counter and calls GetCoin when it arrives. The return skips
									// the rest of this frame, and the projectile keeps flying
									// because fire and checkBubble are left as they are.
									if (this.collisionBubbleSprite.GetComponent<BubbleEle>().kind == BubbleKind.Money)
									{
										if (CommonSetting.Instance.IsSound)
										{
											AudioSource.PlayClipAtPoint(Res.AudioClips["get_money"], this.collisionBubbleSprite.transform.position);
										}
										GoldCoinEle goldCoinEle = this.frontContainer.gameObject.AddGo("GoldCoin", string.Empty).AddComponent<GoldCoinEle>();
										goldCoinEle.Initialize(this.collisionBubbleSprite.transform.position, new Vector3(-110f, 373f, 0f));
										goldCoinEle.CompleteAction = new Action(this.GetCoin);
										this.ExsitBubble[this.collisionBubbleSprite.GetComponent<BubbleEle>().newGridX][this.collisionBubbleSprite.GetComponent<BubbleEle>().gridY].GetComponent<BubbleEle>().effect = true;
										this.ExsitBubble[this.collisionBubbleSprite.GetComponent<BubbleEle>().newGridX][this.collisionBubbleSprite.GetComponent<BubbleEle>().gridY].SetActive(false);
										UnityEngine.Object.Destroy(this.ExsitBubble[this.collisionBubbleSprite.GetComponent<BubbleEle>().newGridX][this.collisionBubbleSprite.GetComponent<BubbleEle>().gridY]);
										this.ExsitBubble[this.collisionBubbleSprite.GetComponent<BubbleEle>().newGridX][this.collisionBubbleSprite.GetComponent<BubbleEle>().gridY] = null;
										this.CheckList.Clear();
										this.collisionBubbleSprite = null;
										return;
									}
									// A bomb projectile explodes at the point of contact.
									// RemoveNearBombBubble works from the touched bubble here,
									// since the bomb is not placed in the grid.
									if (this.checkBubble.GetComponent<BubbleEle>().kind == BubbleKind.Bomb)
									{
										if (CommonSetting.Instance.IsSound)
										{
											AudioSource.PlayClipAtPoint(Res.AudioClips["bombo"], this.gameContainer.transform.position);
										}
										List<Sprite> bombFrames = new List<Sprite>();
										for (int frame = 0; frame < 9; frame++)
										{
											bombFrames.Add(Res.SpriteGet("PlayScreen", "bz_" + frame, false));
										}
										FrameEle frameEle = this.gameContainer.gameObject.AddGo("baoza", string.Empty).AddComponent<FrameEle>();
										frameEle.transform.position = this.checkBubble.transform.position;
										frameEle.transform.localScale = new Vector3(2f, 2f, 0f);
										frameEle.Initialize(120, bombFrames, false);
										this.nearBombNeighbors.Clear();
										this.nearBombNeighbors = this.RemoveNearBombBubble(this.collisionBubbleSprite);
										if (this.nearBombNeighbors.Count > 0)
										{
											for (int index = 0; index < this.nearBombNeighbors.Count; index++)
											{
												if (this.nearBombNeighbors[index] == null)
												{
													this.nearBombNeighbors.Remove(this.nearBombNeighbors[index]);
													index--;
												}
											}
											// On contact, a single caught bubble is enough to
											// advance the combo.
											if (this.nearBombNeighbors.Count > 0)
											{
												this.isCombo = true;
												SaveGameConfig.Combo++;
											}
											for (int index = 0; index < this.nearBombNeighbors.Count; index++)
											{
												if (this.nearBombNeighbors[index] != null)
												{
													int gridX = this.nearBombNeighbors[index].GetComponent<BubbleEle>().newGridX;
													int gridY = this.nearBombNeighbors[index].GetComponent<BubbleEle>().gridY;
													this.ExsitBubble[gridX][gridY].GetComponent<BubbleEle>().state = BubbleState.WillFall;
													this.ExsitBubble[gridX][gridY].GetComponent<BubbleEle>().effect = true;
													this.RemoveList.Add(this.ExsitBubble[gridX][gridY]);
													this.ExsitBubble[gridX][gridY] = null;
												}
											}
											this.fallKindNeighbors = this.CheckFallBobble();
											if (this.fallKindNeighbors != null)
											{
												for (int index = 0; index < this.fallKindNeighbors.Count; index++)
												{
													if (this.fallKindNeighbors[index] != null)
													{
														int gridX = this.fallKindNeighbors[index].GetComponent<BubbleEle>().newGridX;
														int gridY = this.fallKindNeighbors[index].GetComponent<BubbleEle>().gridY;
														if (this.ExsitBubble[gridX][gridY] != null)
														{
															this.ExsitBubble[gridX][gridY].GetComponent<BubbleEle>().state = BubbleState.WillFall;
															this.FallList.Add(this.ExsitBubble[gridX][gridY]);
															this.ExsitBubble[gridX][gridY] = null;
														}
													}
												}
												this.totalFallCount = this.fallKindNeighbors.Count;
											}
											this.nextKind = this.GetBubbleKind();
										}
										this.CheckList.Clear();
										this.collisionBubbleSprite = null;
										this.fire = false;
										this.setAngle = false;
										this.checkBubble.gameObject.SetActive(false);
										UnityEngine.Object.Destroy(this.checkBubble);
										this.checkBubble = null;
									}
									else
									{
										// An Air bubble is destroyed on contact and the projectile
										// continues, as with Money. The early return also skips
										// the per-frame HUD updates for this frame.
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
										if (this.checkBubble.GetComponent<BubbleEle>().kind == BubbleKind.SameRemove)
										{
											this.CheckList.Clear();
											// Correctionbits chooses the cell beside the touched
											// bubble, and AddNewBubble places the projectile
											// there. The code after it reads newBubble as the
											// placed bubble.
											int collisionOffsetIndex = this.Correctionbits(this.checkBubble.GetComponent<BubbleEle>(), this.collisionBubbleSprite.GetComponent<BubbleEle>());
											this.AddNewBubble(collisionOffsetIndex);
											GameObject hitBubble = this.collisionBubbleSprite;
											// The kind to clear comes from the bubble that was
											// touched. If it is not a normal kind, the shot counts
											// as a miss.
											if (hitBubble.GetComponent<BubbleEle>().kind.IsNormal())
											{
												if (this.nearBombNeighbors.Count > 1)
												{
													this.isCombo = true;
													SaveGameConfig.Combo++;
												}
												if (CommonSetting.Instance.IsSound)
												{
													AudioSource.PlayClipAtPoint(Res.AudioClips["remove_same_bubble"], this.gameContainer.transform.position);
												}
												// As at the ceiling, the placed SameRemove bubble is
												// destroyed at once. Then every visible bubble of
												// the touched kind is cleared, stopping at the first
												// bubble above 350.
												this.ExsitBubble[this.newBubble.GetComponent<BubbleEle>().gridX][this.newBubble.GetComponent<BubbleEle>().gridY].GetComponent<BubbleEle>().effect = true;
												this.ExsitBubble[this.newBubble.GetComponent<BubbleEle>().gridX][this.newBubble.GetComponent<BubbleEle>().gridY].gameObject.SetActive(false);
												UnityEngine.Object.Destroy(this.ExsitBubble[this.newBubble.GetComponent<BubbleEle>().gridX][this.newBubble.GetComponent<BubbleEle>().gridY]);
												this.ExsitBubble[this.newBubble.GetComponent<BubbleEle>().gridX][this.newBubble.GetComponent<BubbleEle>().gridY] = null;
												for (int row = GRID_Y_SIZE - 1; row >= 0; row--)
												{
													bool inView = true;
													for (int col = 0; col < GRID_X_SIZE; col++)
													{
														if (this.ExsitBubble[row][col] != null)
														{
															if (this.ExsitBubble[row][col].transform.localPosition.y + this.gameObjContainer.transform.localPosition.y > 350f)
															{
																inView = false;
																break;
															}
															if (this.ExsitBubble[row][col].GetComponent<BubbleEle>().kind == hitBubble.GetComponent<BubbleEle>().kind)
															{
																this.ExsitBubble[row][col].GetComponent<BubbleEle>().effect = true;
																this.RemoveList.Add(this.ExsitBubble[row][col]);
																this.ExsitBubble[row][col] = null;
															}
														}
													}
													if (!inView)
													{
														break;
													}
												}
												this.fallKindNeighbors = this.CheckFallBobble();
												if (this.fallKindNeighbors != null)
												{
													for (int index = 0; index < this.fallKindNeighbors.Count; index++)
													{
														if (this.fallKindNeighbors[index] != null)
														{
															int gridX = this.fallKindNeighbors[index].GetComponent<BubbleEle>().newGridX;
															int gridY = this.fallKindNeighbors[index].GetComponent<BubbleEle>().gridY;
															if (this.ExsitBubble[gridX][gridY] != null)
															{
																this.ExsitBubble[gridX][gridY].GetComponent<BubbleEle>().state = BubbleState.WillFall;
																this.FallList.Add(this.ExsitBubble[gridX][gridY]);
																this.ExsitBubble[gridX][gridY] = null;
															}
														}
													}
													this.totalFallCount = this.fallKindNeighbors.Count;
												}
											}
											else
											{
												if (CommonSetting.Instance.IsSound)
												{
													AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_no_dis"], this.gameContainer.gameObject.transform.position);
												}
												this.isCombo = false;
												SaveGameConfig.Combo = -1;
											}
											this.BrethEffects(6, 0.05f);
											this.fire = false;
											this.setAngle = false;
											this.checkBubble.gameObject.SetActive(false);
											UnityEngine.Object.Destroy(this.checkBubble);
											this.checkBubble = null;
										}
										else if ((this.checkBubble.GetComponent<BubbleEle>().kind == BubbleKind.Special && this.collisionBubbleSprite.GetComponent<BubbleEle>().kind != BubbleKind.Air) || this.collisionBubbleSprite.GetComponent<BubbleEle>().kind == BubbleKind.Special)
										{
											this.CheckList.Clear();
											int collisionOffsetIndex = this.Correctionbits(this.checkBubble.GetComponent<BubbleEle>(), this.collisionBubbleSprite.GetComponent<BubbleEle>());
											this.AddNewBubble(collisionOffsetIndex);
											this.sameKindNeighbors = new List<GameObject>();
											if (this.newBubble != null)
											{
												List<GameObject> neighbors = this.GetNeighbors(this.newBubble.GetComponent<BubbleEle>().newGridX, this.newBubble.GetComponent<BubbleEle>().gridY);
												for (int k = 0; k < neighbors.Count; k++)
												{
													GameObject neighbor = neighbors[k];
													if (neighbor.GetComponent<BubbleEle>().kind == BubbleKind.Special)
													{
														if (this.newBubble.GetComponent<BubbleEle>().kind != BubbleKind.Special)
														{
															List<GameObject> sameKindNeighbors = this.GetSameKindNeighbors(neighbor, this.newBubble.GetComponent<BubbleEle>().kind);
															if (sameKindNeighbors.Count > 2)
															{
																for (int l = 0; l < sameKindNeighbors.Count; l++)
																{
																	GameObject item = sameKindNeighbors[l];
																	if (!this.sameKindNeighbors.Contains(item))
																	{
																		this.sameKindNeighbors.Add(item);
																	}
																}
																break;
															}
														}
														else
														{
															BubbleKind bubbleKind = BubbleKind.Null;
															List<GameObject> specialNeighbors = this.GetNeighbors(neighbor.GetComponent<BubbleEle>().newGridX, neighbor.GetComponent<BubbleEle>().gridY);
															for (int m = 0; m < specialNeighbors.Count; m++)
															{
																GameObject candidate = specialNeighbors[m];
																if (candidate.GetComponent<BubbleEle>().kind != BubbleKind.Special)
																{
																	bubbleKind = candidate.GetComponent<BubbleEle>().kind;
																	break;
																}
															}
															specialNeighbors = this.GetNeighbors(neighbor.GetComponent<BubbleEle>().newGridX, neighbor.GetComponent<BubbleEle>().gridY);
															if (specialNeighbors.Count > 1)
															{
																for (int n = 0; n < specialNeighbors.Count; n++)
																{
																	GameObject candidate = specialNeighbors[n];
																	if (candidate.GetComponent<BubbleEle>().kind != BubbleKind.Special)
																	{
																		bubbleKind = candidate.GetComponent<BubbleEle>().kind;
																		break;
																	}
																}
															}
															specialNeighbors = this.GetNeighbors(this.newBubble.GetComponent<BubbleEle>().newGridX, this.newBubble.GetComponent<BubbleEle>().gridY);
															if (specialNeighbors.Count > 1)
															{
																for (int index = 0; index < specialNeighbors.Count; index++)
																{
																	GameObject candidate = specialNeighbors[index];
																	if (candidate.GetComponent<BubbleEle>().kind != BubbleKind.Special)
																	{
																		bubbleKind = candidate.GetComponent<BubbleEle>().kind;
																		break;
																	}
																}
															}
															specialNeighbors = this.GetSameKindNeighbors(neighbor, bubbleKind);
															if (specialNeighbors.Count > 2)
															{
																for (int matchIndex = 0; matchIndex < specialNeighbors.Count; matchIndex++)
																{
																	GameObject item = specialNeighbors[matchIndex];
																	if (!this.sameKindNeighbors.Contains(item))
																	{
																		this.sameKindNeighbors.Add(item);
																	}
																}
																break;
															}
														}
													}
													else
													{
														List<GameObject> neighborMatches = this.GetSameKindNeighbors(neighbor);
														if (neighborMatches.Count > 2)
														{
															for (int matchIndex = 0; matchIndex < neighborMatches.Count; matchIndex++)
															{
																GameObject item = neighborMatches[matchIndex];
																if (!this.sameKindNeighbors.Contains(item))
																{
																	this.sameKindNeighbors.Add(item);
																}
															}
															break;
														}
													}
												}
											}
											if (this.sameKindNeighbors.Count >= 3)
											{
												this.isCombo = true;
												SaveGameConfig.Combo++;
												if (CommonSetting.Instance.IsSound)
												{
													AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_dis"], this.gameContainer.gameObject.transform.position);
												}
												for (int index = 0; index < this.sameKindNeighbors.Count; index++)
												{
													int gridX = this.sameKindNeighbors[index].GetComponent<BubbleEle>().newGridX;
													int gridY = this.sameKindNeighbors[index].GetComponent<BubbleEle>().gridY;
													if (this.ExsitBubble[gridX][gridY] != null)
													{
														this.ExsitBubble[gridX][gridY].GetComponent<BubbleEle>().state = BubbleState.WillFall;
														this.ExsitBubble[gridX][gridY].GetComponent<BubbleEle>().effect = true;
														this.RemoveList.Add(this.ExsitBubble[gridX][gridY]);
														this.ExsitBubble[gridX][gridY] = null;
													}
												}
											}
											else
											{
												if (CommonSetting.Instance.IsSound)
												{
													AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_no_dis"], this.gameContainer.gameObject.transform.position);
												}
												this.isCombo = false;
												SaveGameConfig.Combo = -1;
											}
											this.fallKindNeighbors = this.CheckFallBobble();
											if (this.fallKindNeighbors != null)
											{
												for (int index = 0; index < this.fallKindNeighbors.Count; index++)
												{
													int gridX = this.fallKindNeighbors[index].GetComponent<BubbleEle>().newGridX;
													int gridY = this.fallKindNeighbors[index].GetComponent<BubbleEle>().gridY;
													if (this.ExsitBubble[gridX][gridY] != null)
													{
														this.ExsitBubble[gridX][gridY].GetComponent<BubbleEle>().state = BubbleState.WillFall;
														this.FallList.Add(this.ExsitBubble[gridX][gridY]);
														this.ExsitBubble[gridX][gridY] = null;
													}
												}
												this.totalFallCount = this.fallKindNeighbors.Count;
											}
											this.BrethEffects(6, 0.05f);
											this.fire = false;
											this.setAngle = false;
											this.checkBubble.gameObject.SetActive(false);
											UnityEngine.Object.Destroy(this.checkBubble);
											this.checkBubble = null;
											this.nextKind = this.GetBubbleKind();
										}
										else if (this.checkBubble.GetComponent<BubbleEle>().kind == BubbleKind.ElectricEffect)
										{
											if (CommonSetting.Instance.IsSound)
											{
												AudioSource.PlayClipAtPoint(Res.AudioClips["ele"], this.gameContainer.transform.position);
											}
											// An ElectricEffect projectile clears the touched
											// bubble's row and is not placed itself.
											int row = this.collisionBubbleSprite.GetComponent<BubbleEle>().newGridX;
											for (int col = 0; col < GRID_X_SIZE; col++)
											{
												if (this.ExsitBubble[row][col] != null)
												{
													this.ExsitBubble[row][col].GetComponent<BubbleEle>().effect = true;
													this.RemoveList.Add(this.ExsitBubble[row][col]);
													this.ExsitBubble[row][col] = null;
												}
											}
											this.fallKindNeighbors = this.CheckFallBobble();
											if (this.fallKindNeighbors != null)
											{
												for (int index = 0; index < this.fallKindNeighbors.Count; index++)
												{
													int gridX = this.fallKindNeighbors[index].GetComponent<BubbleEle>().newGridX;
													int gridY = this.fallKindNeighbors[index].GetComponent<BubbleEle>().gridY;
													if (this.ExsitBubble[gridX][gridY] != null)
													{
														this.FallList.Add(this.ExsitBubble[gridX][gridY]);
														this.ExsitBubble[gridX][gridY] = null;
													}
												}
												this.totalFallCount += this.fallKindNeighbors.Count;
											}
											this.CheckList.Clear();
											this.fire = false;
											this.setAngle = false;
											this.checkBubble.gameObject.SetActive(false);
											UnityEngine.Object.Destroy(this.checkBubble);
											this.checkBubble = null;
										}
										else if (this.collisionBubbleSprite.GetComponent<BubbleEle>().kind == BubbleKind.SameRemove)
										{
											// Hitting a SameRemove bubble always counts as a
											// combo. It clears every visible bubble of the
											// projectile's kind, then destroys the SameRemove
											// bubble it touched.
											this.isCombo = true;
											SaveGameConfig.Combo++;
											if (CommonSetting.Instance.IsSound)
											{
												AudioSource.PlayClipAtPoint(Res.AudioClips["remove_same_bubble"], this.gameContainer.transform.position);
											}
											for (int row = GRID_Y_SIZE - 1; row >= 0; row--)
											{
												bool inView = true;
												for (int col = 0; col < GRID_X_SIZE; col++)
												{
													if (this.ExsitBubble[row][col] != null)
													{
														if (this.ExsitBubble[row][col].transform.localPosition.y + this.gameObjContainer.transform.localPosition.y > 350f)
														{
															inView = false;
															break;
														}
														if (this.ExsitBubble[row][col].GetComponent<BubbleEle>().kind == this.checkBubble.GetComponent<BubbleEle>().kind)
														{
															this.ExsitBubble[row][col].GetComponent<BubbleEle>().effect = true;
															this.RemoveList.Add(this.ExsitBubble[row][col]);
															this.ExsitBubble[row][col] = null;
														}
													}
												}
												if (!inView)
												{
													break;
												}
											}
											this.ExsitBubble[this.collisionBubbleSprite.GetComponent<BubbleEle>().gridX][this.collisionBubbleSprite.GetComponent<BubbleEle>().gridY].GetComponent<BubbleEle>().effect = true;
											this.ExsitBubble[this.collisionBubbleSprite.GetComponent<BubbleEle>().gridX][this.collisionBubbleSprite.GetComponent<BubbleEle>().gridY].gameObject.SetActive(false);
											UnityEngine.Object.Destroy(this.ExsitBubble[this.collisionBubbleSprite.GetComponent<BubbleEle>().gridX][this.collisionBubbleSprite.GetComponent<BubbleEle>().gridY]);
											this.ExsitBubble[this.collisionBubbleSprite.GetComponent<BubbleEle>().gridX][this.collisionBubbleSprite.GetComponent<BubbleEle>().gridY] = null;
											this.fallKindNeighbors = this.CheckFallBobble();
											if (this.fallKindNeighbors != null)
											{
												for (int index = 0; index < this.fallKindNeighbors.Count; index++)
												{
													int gridX = this.fallKindNeighbors[index].GetComponent<BubbleEle>().gridX;
													int gridY = this.fallKindNeighbors[index].GetComponent<BubbleEle>().gridY;
													if (this.ExsitBubble[gridX][gridY] != null)
													{
														this.FallList.Add(this.ExsitBubble[gridX][gridY]);
														this.ExsitBubble[gridX][gridY] = null;
													}
												}
												this.totalFallCount = this.fallKindNeighbors.Count;
											}
											this.collisionBubbleSprite = null;
											this.CheckList.Clear();
											this.fire = false;
											this.setAngle = false;
											this.checkBubble.gameObject.SetActive(false);
											UnityEngine.Object.Destroy(this.checkBubble);
											this.checkBubble = null;
										}
										else
										{
											// In the default case the projectile is placed beside
											// the touched bubble before any neighbour checks.
											int collisionOffsetIndex = this.Correctionbits(this.checkBubble.GetComponent<BubbleEle>(), this.collisionBubbleSprite.GetComponent<BubbleEle>());
											this.AddNewBubble(collisionOffsetIndex);
											bool hitElectric = false;
											bool hitToxic = false;
											if (this.newBubble != null)
											{
												List<GameObject> neighbors = this.GetNeighbors(this.newBubble.GetComponent<BubbleEle>().newGridX, this.newBubble.GetComponent<BubbleEle>().gridY);
												// If an enabled ToxicPlus bubble is adjacent,
												// matching is skipped for this shot. The shot ends
												// and HitToxicPlusBubble is scheduled 0.4 seconds
												// later; at 60 frames per second that is about 24
												// frames.
												GameObject toxicPlusBubble = neighbors.FirstOrDefault((GameObject b) => b.GetComponent<BubbleEle>().ObstacleEnabled && b.GetComponent<BubbleEle>().kind == BubbleKind.ToxicPlus);
												if (toxicPlusBubble != null)
												{
													this.willHitToxicPlusBubble = true;
													this.HitToxicPlusBubbleDelay = 0.4f;
													this.BrethEffects(6, 0.05f);
													this.CheckList.Clear();
													this.fire = false;
													this.setAngle = false;
													this.checkBubble.gameObject.SetActive(false);
													UnityEngine.Object.Destroy(this.checkBubble);
													this.checkBubble = null;
													return;
												}
												for (int index = 0; index < neighbors.Count; index++)
												{
													GameObject neighbor = neighbors[index];
													// An adjacent ElectricEffect bubble redirects the
													// result. collisionBubbleSprite is repointed to it,
													// so the row cleared below is the electric bubble's
													// row rather than the originally touched one.
													if (neighbor != null && neighbor.GetComponent<BubbleEle>().kind == BubbleKind.ElectricEffect)
													{
														hitElectric = true;
														this.collisionBubbleSprite = neighbor;
														break;
													}
													// An adjacent enabled toxic bubble costs three shots
													// at most once per shot through hitToxic. It is
													// skipped when the touched bubble is itself toxic,
													// the case already charged at contact.
													if (neighbor.GetComponent<BubbleEle>().IsToxic && neighbor.GetComponent<BubbleEle>().ObstacleEnabled && !this.collisionBubbleSprite.GetComponent<BubbleEle>().IsToxic && !hitToxic)
													{
														hitToxic = true;
														this.RemainShootNum -= 3;
														if (this.RemainShootNum < 0)
														{
															this.RemainShootNum = 0;
														}
														this.remainShootNumEle.SetRemainShootNum(this.RemainShootNum, false);
														if (CommonSetting.Instance.IsSound)
														{
															AudioSource.PlayClipAtPoint(Res.AudioClips["hit_toxic_bubble"], this.collisionBubbleSprite.transform.position);
														}
														ScoreUpEle scoreUpEle = this.gameContainer.gameObject.AddGo("toxic", string.Empty).AddComponent<ScoreUpEle>();
														scoreUpEle.Initialize_ToxicScore("-" + 3, this.batteryGo.transform.position, 30f);
														scoreUpEle.numberLabel.fontSize = 26;
													}
												}
											}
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
														SaveGameConfig.Combo++;
														if (CommonSetting.Instance.IsSound)
														{
															AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_dis"], this.gameContainer.gameObject.transform.position);
														}
														for (int index = 0; index < this.sameKindNeighbors.Count; index++)
														{
															int gridX = this.sameKindNeighbors[index].GetComponent<BubbleEle>().newGridX;
															int gridY = this.sameKindNeighbors[index].GetComponent<BubbleEle>().gridY;
															if (this.ExsitBubble[gridX][gridY] != null)
															{
																// Each cleared bubble thaws its Ice neighbours into
																// its own kind. A thawed bubble is not removed in
																// this pass, because only the matched group is moved
																// into RemoveList.
																List<GameObject> iceCandidates = this.GetNeighbors(gridX, gridY);
																for (int n = 0; n < iceCandidates.Count; n++)
																{
																	GameObject iceBubble = iceCandidates[n];
																	if (iceBubble.GetComponent<BubbleEle>().kind == BubbleKind.Ice)
																	{
																		// Changing kind then calling SetBubble is what makes
																		// the thawed bubble show its new kind.
																		iceBubble.GetComponent<BubbleEle>().kind = this.sameKindNeighbors[index].GetComponent<BubbleEle>().kind;
																		iceBubble.GetComponent<BubbleEle>().SetBubble();
																		if (CommonSetting.Instance.IsSound)
																		{
																			AudioSource.PlayClipAtPoint(Res.AudioClips["ice_breaking"], iceBubble.gameObject.transform.position);
																		}
																		List<Sprite> iceSprites = new List<Sprite>();
																		iceSprites.Add(Res.SpriteGet("PlayScreen", "lizi_ice_01", false));
																		iceSprites.Add(Res.SpriteGet("PlayScreen", "lizi_ice_02", false));
																		iceSprites.Add(Res.SpriteGet("PlayScreen", "lizi_ice_03", false));
																		ParticleEleContainer particleEleContainer = this.gameContainer.gameObject.AddGo("ParticleEleContainer", string.Empty).AddComponent<ParticleEleContainer>();
																		particleEleContainer.gameObject.transform.position = iceBubble.transform.position;
																		particleEleContainer.Initialize(ParticleEleContainerData.ParticleEleContainerDatas["Ice"], iceSprites);
																		particleEleContainer.AddParticles(new Vector2(0f, 0f), false);
																	}
																}
																this.ExsitBubble[gridX][gridY].GetComponent<BubbleEle>().state = BubbleState.WillFall;
																this.ExsitBubble[gridX][gridY].GetComponent<BubbleEle>().effect = true;
																this.RemoveList.Add(this.ExsitBubble[gridX][gridY]);
																this.ExsitBubble[gridX][gridY] = null;
															}
														}
													}
													else
													{
														if (CommonSetting.Instance.IsSound)
														{
															AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_no_dis"], this.gameContainer.gameObject.transform.position);
														}
														this.isCombo = false;
														SaveGameConfig.Combo = -1;
													}
													this.fallKindNeighbors = this.CheckFallBobble();
													if (this.fallKindNeighbors != null)
													{
														for (int index = 0; index < this.fallKindNeighbors.Count; index++)
														{
															int gridX = this.fallKindNeighbors[index].GetComponent<BubbleEle>().newGridX;
															int gridY = this.fallKindNeighbors[index].GetComponent<BubbleEle>().gridY;
															if (this.ExsitBubble[gridX][gridY] != null)
															{
																this.ExsitBubble[gridX][gridY].GetComponent<BubbleEle>().state = BubbleState.WillFall;
																this.FallList.Add(this.ExsitBubble[gridX][gridY]);
																this.ExsitBubble[gridX][gridY] = null;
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
												if (CommonSetting.Instance.IsSound)
												{
													AudioSource.PlayClipAtPoint(Res.AudioClips["ele"], this.gameContainer.transform.position);
												}
												int row = this.collisionBubbleSprite.GetComponent<BubbleEle>().newGridX;
												for (int col = 0; col < GRID_X_SIZE; col++)
												{
													if (this.ExsitBubble[row][col] != null)
													{
														this.ExsitBubble[row][col].GetComponent<BubbleEle>().effect = true;
														this.RemoveList.Add(this.ExsitBubble[row][col]);
														this.ExsitBubble[row][col] = null;
													}
												}
												this.fallKindNeighbors = this.CheckFallBobble();
												if (this.fallKindNeighbors != null)
												{
													for (int index = 0; index < this.fallKindNeighbors.Count; index++)
													{
														int gridX = this.fallKindNeighbors[index].GetComponent<BubbleEle>().newGridX;
														int gridY = this.fallKindNeighbors[index].GetComponent<BubbleEle>().gridY;
														if (this.ExsitBubble[gridX][gridY] != null)
														{
															this.FallList.Add(this.ExsitBubble[gridX][gridY]);
															this.ExsitBubble[gridX][gridY] = null;
														}
													}
													this.totalFallCount += this.fallKindNeighbors.Count;
												}
											}
											this.CheckList.Clear();
											this.fire = false;
											this.setAngle = false;
											this.checkBubble.gameObject.SetActive(false);
											UnityEngine.Object.Destroy(this.checkBubble);
											this.checkBubble = null;
										}
									}
								}
							}
						}
					}
				}
				// Runs on every Playing frame after the shot logic. The HUD counters are given the
				// current coin and score totals as their targets.
				this.RemoveDisBubble();
				this.moneyEle.tarNumber = PlayerData.Instance.Coins;
				this.scoreEle.tarNumber = this.CurSceneLevelData.Score;
				// The keys are copied to a list so the dictionary can be changed inside the loop.
				// Removing entries or setting values while enumerating Keys directly would throw
				// an InvalidOperationException.
				this.autoShootPlaySoundList = this.autoShootPlaySoundDictionary.Keys.ToList<GameObject>();
				for (int index = 0; index < this.autoShootPlaySoundList.Count; index++)
				{
					GameObject autoShootBubble = this.autoShootPlaySoundList[index];
					// A destroyed GameObject compares equal to null in Unity, so entries for
					// bubbles that no longer exist are removed.
					if (autoShootBubble == null)
					{
						this.autoShootPlaySoundDictionary.Remove(autoShootBubble);
					}
					else if (autoShootBubble.GetComponent<BubbleEle>().ObstacleEnabled && !this.autoShootPlaySoundDictionary[autoShootBubble] && autoShootBubble.transform.localPosition.y + this.gameObjContainer.transform.localPosition.y <= 350f)
					{
						autoShootBubble.GetComponent<BubbleEle>().bubbleAutoShootEle.Play();
						if (autoShootBubble.GetComponent<BubbleEle>().state == BubbleState.Wait && CommonSetting.Instance.IsSound)
						{
							AudioSource.PlayClipAtPoint(Res.AudioClips["show_auto_shoot_bubble"], this.gameContainer.transform.position);
						}
						this.autoShootPlaySoundDictionary[autoShootBubble] = true;
					}
				}
				if (this.usingProtoSave)
				{
					// usingProtoSave lasts a single Playing frame and is cleared here.
					this.usingProtoSave = false;
				}
				// The level-up check, auto-shoot, the delayed ToxicPlus hit and the role ability
				// run only between shots, never while a projectile is in flight.
				if (!this.fire)
				{
					if (this.ReadyLevelUp())
					{
						// Setting LevelUp hands the next frames to the leftover-shots block below
						// and stops this block from running.
						SaveGameConfig.LevelUp = true;
					}
					else
					{
						if (this.needAutoShoot)
						{
							// needAutoShoot is cleared before ProcessAutoShoot, so the auto shot
							// runs once per request.
							this.needAutoShoot = false;
							this.ProcessAutoShoot();
							// With active water, every sixth shot raises the water target. For
							// example, shootNum 6 or 12 triggers it, while 7 does not.
							if (this.waterEle != null && this.waterEle.IsEnable && this.shootNum % 6 == 0)
							{
								if (CommonSetting.Instance.IsSound)
								{
									AudioSource.PlayClipAtPoint(Res.AudioClips["water_rise"], this.gameContainer.transform.position);
								}
								SaveGameConfig.SR_WaterTarHeight = this.waterGo.transform.transform.localPosition.y + SaveGameConfig.SR_BubbleEffectWaterPosition.y;
							}
						}
						if (this.willHitToxicPlusBubble)
						{
							// The delay counts down by real frame time and fires
							// HitToxicPlusBubble once it reaches zero, clearing the flag so it
							// happens only once.
							if (this.HitToxicPlusBubbleDelay > 0f)
							{
								this.HitToxicPlusBubbleDelay -= Time.deltaTime;
							}
							else
							{
								this.willHitToxicPlusBubble = false;
								this.HitToxicPlusBubble();
							}
						}
						// The Reindeer role triggers once, when the board is settled and the top
						// grid row holds between one and three bubbles. For example, 2 triggers
						// it, while 0 or 4 does not. isFireForbiddenByRole then blocks
						// retriggering, and the scale tween continues in
						// ReindeerScaleStep1Complete.
						if (this.roleType == RoleType.Reindeer && this.RemoveList.Count == 0 && this.FallList.Count == 0 && !this.isFireForbiddenByRole)
						{
							int topRowCount = 0;
							for (int col = 0; col < GRID_X_SIZE; col++)
							{
								if (this.ExsitBubble[0][col] != null)
								{
									topRowCount++;
								}
							}
							if (topRowCount >= 1 && topRowCount <= 3)
							{
								this.isFireForbiddenByRole = true;
								if (CommonSetting.Instance.IsSound)
								{
									AudioSource.PlayClipAtPoint(Res.AudioClips["reindeer"], this.gameContainer.transform.position);
								}
								this.roleGo.transform.DOScale(0.56f, 1f).OnComplete(new TweenCallback(this.ReindeerScaleStep1Complete));
							}
						}
					}
				}
				// The game-over check runs on every Playing frame, after the shot state for this
				// frame is final.
				this.CheckGameOver();
			}
			// The level-up phase: once all bubbles have dropped, the remaining shots are fired off
			// one by one and the level is then passed.
			if (SaveGameConfig.gameState == GameState.Playing && SaveGameConfig.LevelUp)
			{
				// setGameOverEffect makes this setup run once. Every bubble still on the board
				// goes into FallList without its grid cell being cleared.
				if (this.setGameOverEffect)
				{
					this.setGameOverEffect = false;
					this.fireIronball = false;
					this.getFallScore = false;
					for (int row = GRID_Y_SIZE - 1; row >= 0; row--)
					{
						for (int col = 0; col < GRID_X_SIZE; col++)
						{
							if (this.ExsitBubble[row][col] != null)
							{
								this.FallList.Add(this.ExsitBubble[row][col]);
							}
						}
					}
					// Bubbles marked IsHaveRoundy are left out of totalFallCount even though they
					// fall with the rest.
					this.totalFallCount = (from b in this.FallList
					where !b.GetComponent<BubbleEle>().IsHaveRoundy
					select b).Count<GameObject>();
					// The shot count at level-up is recorded before the leftover shots start using
					// it up.
					this.PassRemainShootBubbleCount = this.RemainShootNum;
				}
				this.RemoveDisBubble();
				if (this.FallList.Count == 0)
				{
					if (this.batteryPlayLineVGo.activeSelf)
					{
						this.batteryPlayLineVGo.SetActive(false);
					}
					// While HasShootBubbleCount reports bubbles still to launch, one is launched
					// every 0.07 seconds through ShootLeftBubble(false).
					int shootBubbleCount = this.HasShootBubbleCount();
					if (shootBubbleCount > 0)
					{
						if (this.shootLeftBubbleDelay > 0f)
						{
							this.shootLeftBubbleDelay -= Time.deltaTime;
						}
						else
						{
							this.shootLeftBubbleDelay = 0.07f;
							this.ShootLeftBubble(false);
						}
					}
					else
					{
						if (this.playerSprite == null && this.nextSprite != null)
						{
							this.AddBubbleEffect();
						}
						else if (this.playerSprite == null && this.nextSprite == null)
						{
							// Refills the queue for the leftover shots. The third bubble is
							// promoted to next if present; otherwise, while shots remain, a kind
							// is picked at random from randomAutoShootKindList.
							if (this.thirdSprite != null)
							{
								this.nextSprite = (UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]) as GameObject);
								this.nextSprite.GetComponent<BubbleEle>().Initialize(-2, -2, this.thirdSprite.GetComponent<BubbleEle>().kind, false, false, false);
								this.batteryAndBubbleGo.gameObject.AddGo(this.nextSprite, "Bubble_Sec", string.Empty);
								this.nextSprite.transform.localPosition = BubbleEle.secBublePosition;
								this.thirdSprite.gameObject.SetActive(false);
								UnityEngine.Object.Destroy(this.thirdSprite.gameObject);
								this.thirdSprite = null;
							}
							else if (this.RemainShootNum > 0)
							{
								// Random.Range with int arguments excludes the upper bound, so the
								// index falls within the list.
								this.nextKind = this.randomAutoShootKindList[UnityEngine.Random.Range(0, this.randomAutoShootKindList.Count)];
								this.nextSprite = (UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]) as GameObject);
								this.nextSprite.GetComponent<BubbleEle>().Initialize(-2, -2, this.nextKind, false, false, false);
								this.batteryAndBubbleGo.gameObject.AddGo(this.nextSprite, "Bubble_Sec", string.Empty);
								this.nextSprite.transform.localPosition = BubbleEle.secBublePosition;
							}
						}
						if (this.playerSprite != null)
						{
							// The first leftover shot waits 0.3 seconds, and each following one
							// fires 0.3 seconds after the last through ShootLeftBubble(true).
							if (this.firstShootLeftBubble)
							{
								this.firstShootLeftBubble = false;
								this.shootLeftBubbleDelay = 0.3f;
							}
							else if (this.shootLeftBubbleDelay > 0f)
							{
								this.shootLeftBubbleDelay -= Time.deltaTime;
							}
							else
							{
								this.shootLeftBubbleDelay = 0.3f;
								this.ShootLeftBubble(true);
							}
						}
					}
					// Once shots reach zero, the last running delay is allowed to expire before
					// the leftover sequence is marked complete.
					if (this.RemainShootNum <= 0)
					{
						if (this.shootLeftBubbleDelay > 0f)
						{
							this.shootLeftBubbleDelay -= Time.deltaTime;
						}
						else
						{
							this.shootLeftBubbleComplete = true;
						}
					}
					if (this.RemainShootNum <= 0 && this.shootLeftBubbleComplete)
					{
						// The win pose, the level-up sound and the pass particles each start only
						// once, guarded by the current role state and isPassEffectPlayed.
						if (this.rolePlayEle.CurrentState != RoundyState.Win)
						{
							this.rolePlayEle.ChangeStyle(RoundyState.Win);
							if (CommonSetting.Instance.IsSound)
							{
								AudioSource.PlayClipAtPoint(Res.AudioClips["level_up"], this.gameContainer.transform.position);
							}
						}
						if (!this.isPassEffectPlayed)
						{
							this.isPassEffectPlayed = true;
							List<Sprite> passSprites = new List<Sprite>();
							passSprites.Add(Res.SpriteGet("TRoot", "effect_bubble_blue1", false));
							passSprites.Add(Res.SpriteGet("TRoot", "effect_bubble_blue2", false));
							passSprites.Add(Res.SpriteGet("TRoot", "effect_bubble_red", false));
							passSprites.Add(Res.SpriteGet("TRoot", "effect_bubble_yellow", false));
							ParticleEleContainer passEffect = this.frontContainer.gameObject.AddGo("ParticleEleContainer", string.Empty).AddComponent<ParticleEleContainer>();
							passEffect.ParticleEleContainerType = "PassLevel";
							passEffect.Depth = 140;
							passEffect.gameObject.transform.localPosition = this.batteryPlayEle.transform.localPosition + new Vector3(0f, 40f, 0f);
							passEffect.Initialize(ParticleEleContainerData.ParticleEleContainerDatas["PassLevel"], passSprites);
							passEffect.AddParticles(new Vector2(0f, 0f), false);
							if (CommonSetting.Instance.IsSound)
							{
								AudioSource.PlayClipAtPoint(Res.AudioClips["youwin"], this.gameContainer.transform.position);
							}
						}
						if (!SaveGameConfig.LevelComplete)
						{
							// The game-over page is delayed by 3.6 seconds of accumulated frame
							// time, about 216 frames at 60 per second. After that the level is
							// marked passed and the state moves to GameOver.
							this.delayToGameOverPage += Time.deltaTime;
							if (this.delayToGameOverPage > 3.6f)
							{
								SaveGameConfig.LevelComplete = false;
								SaveGameConfig.LevelPass = true;
								SaveGameConfig.gameState = GameState.GameOver;
							}
						}
					}
				}
			}
			if (SaveGameConfig.gameState == GameState.Playing)
			{
				// The star bar is split into three equal thirds, one for each star threshold
				// totalBubbleScore times starRate. For example, with total 1000 and rates 0.3, 0.6
				// and 0.9, a score of 450 falls in the second band: (450 - 300) / 300 × 1/3 + 1/3
				// = 0.5.
				if (this.CurSceneLevelData.Score <= this.totalBubbleScore * this.starRate[0])
				{
					this.scoreStarProcessEle.SetFillAmount(this.CurSceneLevelData.Score / (this.totalBubbleScore * this.starRate[0]) * 0.33333334f);
				}
				else if (this.CurSceneLevelData.Score <= this.totalBubbleScore * this.starRate[1])
				{
					this.scoreStarProcessEle.SetFillAmount((this.CurSceneLevelData.Score - this.totalBubbleScore * this.starRate[0]) / (this.totalBubbleScore * (this.starRate[1] - this.starRate[0])) * 0.33333334f + 0.33333334f);
				}
				else if (this.CurSceneLevelData.Score < this.totalBubbleScore * this.starRate[2])
				{
					this.scoreStarProcessEle.SetFillAmount((this.CurSceneLevelData.Score - this.totalBubbleScore * this.starRate[1]) / (this.totalBubbleScore * (this.starRate[2] - this.starRate[1])) * 0.33333334f + 0.6666667f);
				}
				else
				{
					this.scoreStarProcessEle.SetFillAmount(1f);
				}
				// Because these are else-if branches, at most one star burst starts per frame. A
				// score that passes two thresholds at once shows the second burst on the following
				// frame. The bursts sit 42 units apart vertically.
				if (this.CurSceneLevelData.Score >= this.totalBubbleScore * this.starRate[0] && !this.starEffect[0])
				{
					this.starEffect[0] = true;
					List<Sprite> starSprites = new List<Sprite>();
					starSprites.Add(Res.SpriteGet("TRoot", "time_star", false));
					ParticleEleContainer starParticles = this.frontContainer.gameObject.AddGo("ParticleEleContainer", string.Empty).AddComponent<ParticleEleContainer>();
					starParticles.Depth = 140;
					starParticles.gameObject.transform.localPosition = new Vector3(-207f, -252f, 0f);
					starParticles.Initialize(ParticleEleContainerData.ParticleEleContainerDatas["ScoreStar"], starSprites);
					starParticles.AddParticles(new Vector2(0f, 0f), true);
				}
				else if (this.CurSceneLevelData.Score >= this.totalBubbleScore * this.starRate[1] && !this.starEffect[1])
				{
					this.starEffect[1] = true;
					List<Sprite> starSprites = new List<Sprite>();
					starSprites.Add(Res.SpriteGet("TRoot", "time_star", false));
					ParticleEleContainer starParticles = this.frontContainer.gameObject.AddGo("ParticleEleContainer", string.Empty).AddComponent<ParticleEleContainer>();
					starParticles.Depth = 140;
					starParticles.gameObject.transform.localPosition = new Vector3(-207f, -210f, 0f);
					starParticles.Initialize(ParticleEleContainerData.ParticleEleContainerDatas["ScoreStar"], starSprites);
					starParticles.AddParticles(new Vector2(0f, 0f), true);
				}
				else if (this.scoreStarProcessEle.ScoreStarProcessMiddle.fillAmount == 1f && !this.starEffect[2])
				{
					this.starEffect[2] = true;
					List<Sprite> starSprites = new List<Sprite>();
					starSprites.Add(Res.SpriteGet("TRoot", "time_star", false));
					ParticleEleContainer starParticles = this.frontContainer.gameObject.AddGo("ParticleEleContainer", string.Empty).AddComponent<ParticleEleContainer>();
					starParticles.Depth = 140;
					starParticles.gameObject.transform.localPosition = new Vector3(-207f, -168f, 0f);
					starParticles.Initialize(ParticleEleContainerData.ParticleEleContainerDatas["ScoreStar"], starSprites);
					starParticles.AddParticles(new Vector2(0f, 0f), true);
				}
			}
			// The save-me popup opens once per WillOver state, guarded by popupSaveTip. Its three
			// callbacks are wired to this page, and the current page component is then disabled.
			if (SaveGameConfig.gameState == GameState.WillOver && !SaveGameConfig.popupSaveTip)
			{
				SaveGameConfig.popupSaveTip = true;
				// isFirstSavemeFree is an instance field, so each instance of this page keeps its own.
				TipsSaveSaveMePop.Instance.Intial(isFirstSavemeFree);
				TipsSaveSaveMePop.Instance.CoinRefreshAction = new Action(this.CoinRefresh);
				TipsSaveSaveMePop.Instance.SaveAction = new Action(this.SaveMe);
				TipsSaveSaveMePop.Instance.UnSaveAction = new Action(this.UnSaveMe);
				TipsSaveSaveMePop.Instance.Show(true);
				BaseGamePage.Current.enabled = false;
			}
			if (SaveGameConfig.gameState == GameState.GameOver)
			{
				// On GameOver every bubble left on the board is queued into FallList once, again
				// without clearing its grid cell.
				if (this.setGameOverEffect)
				{
					this.setGameOverEffect = false;
					for (int row = GRID_Y_SIZE - 1; row >= 0; row--)
					{
						for (int col = 0; col < GRID_X_SIZE; col++)
						{
							if (this.ExsitBubble[row][col] != null)
							{
								this.FallList.Add(this.ExsitBubble[row][col]);
							}
						}
					}
				}
				this.RemoveGameOverFallBubble();
				// The end page opens only after RemoveGameOverFallBubble has emptied FallList.
				// IsToEndPage keeps it from opening twice.
				if (this.FallList.Count <= 0 && !this.IsToEndPage)
				{
					this.IsToEndPage = true;
					// Level data is saved at most once through the static LevelDataSave flag, with
					// the pass result passed in.
					if (!SaveGameConfig.LevelDataSave)
					{
						SaveGameConfig.LevelDataSave = true;
						this.SetData(SaveGameConfig.LevelPass);
					}
					if (!SaveGameConfig.LevelPass)
					{
						// Both branches open the same game-over page and differ only in the pass
						// flag given to Intial.
						GameOverPuzzlePage.Instance.Intial(this.CurSceneData.SceneName, this.CurSceneData.SceneSerial, this.CurSceneLevelData.LevelSerial, false);
						GameOverPuzzlePage.Instance.Show(true);
					}
					else
					{
						GameOverPuzzlePage.Instance.Intial(this.CurSceneData.SceneName, this.CurSceneData.SceneSerial, this.CurSceneLevelData.LevelSerial, true);
						GameOverPuzzlePage.Instance.Show(true);
					}
				}
			}
		}
	}
}
