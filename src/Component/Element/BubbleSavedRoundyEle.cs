/*
 * Drives a small roundy figure that drops to a floor line, plays a landing animation, then paces
 * left and right without end. Initialize must run before Intial, because Intial writes
 * uiSprite.sprite2D before it refetches the first child. Intial places the object, loads the
 * landing frames and the two walking frame lists, and resets the fall state. Update then moves
 * through three phases in order (falling, landing, walking), tracked by IsLand and IsLandComplete.
 * It calls LandAction once, at the moment the figure reaches the floor.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Util;
using System;
using Assets.Scripts.Data;

namespace Assets.Scripts.Component.Element {
    public class BubbleSavedRoundyEle : MonoBehaviour {
        public Sprite SpriteIntial;
        // 下落延迟时间
        public float fallDelay = 0.2f;
        // 下落时间
        public float fallTime = 0.0f;
        public float fallSpeed;
        // 是否已落地
        public bool IsLand = false;
        //落地事件
        public Action<GameObject> LandAction;
        //是落地完成
        public bool IsLandComplete;

        public List<Sprite> SpritesLand;
        //边界位置
        public float leftSideX = -200;
        /// <summary>
        /// Together with leftSideX, the local-x range of the walk; crossing either bound snaps the
        /// figure back onto it and sets IsSide.
        /// </summary>
        public float rightSideX = 200;
        /// <summary>
        /// True while the figure stands at a bound waiting to turn; no horizontal movement happens
        /// meanwhile.
        /// </summary>
        public bool IsSide;
        //移动方向，-1向左移动
        public float speedDirection;
        //移动速度
        public float speed;
        //方向改变延迟时间
        public float directionChangeDelay = 1f;
        public List<Sprite> SpritesWalk1;
        public List<Sprite> SpritesWalk2;
        //当前显示动画
        public List<Sprite> CurSprites;
        private int index;
        public UI2DSprite uiSprite;
        private float spriteFrameDelay;
        //下一帧延迟
        public float SpriteFrameDelayDefault = 0.25f;

        void Start() {
        }

        public void Initialize(int depth) {
            index = 0;
            spriteFrameDelay = SpriteFrameDelayDefault;
            uiSprite = gameObject.AddUISprite("FrameGo", Res.SpriteGet("PlayScreen", "small_roundy1", false), depth, new Vector2(0, 0));
            uiSprite.transform.localEulerAngles = new Vector3(0, 0, 0);
            uiSprite.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            // Intial overwrites this with 0.25, so walking frames use 0.25 s unless it is changed
            // again afterwards.
            SpriteFrameDelayDefault = 0.06f;
        }
        public void Intial(Vector3 inWorldPosition) {
            gameObject.transform.position = inWorldPosition;
            // Root scale 0.6 combines with the child sprite's 0.8, drawing the figure at 0.48 of
            // the sprite's size relative to the root's parent.
            gameObject.transform.localScale = new Vector3(0.6f, 0.6f, 1);
            SpriteIntial = Res.SpriteGet("PlayScreen", "small_roundy1", false);
            // Relies on uiSprite having been set by an earlier Initialize.
            uiSprite.sprite2D = SpriteIntial;
            fallDelay = 0.2f;
            fallTime = 0;
            IsLand = false;
            IsLandComplete = false;
            SpritesLand = new List<Sprite>();
            SpritesLand.Add(Res.SpriteGet("PlayScreen", "small_roundy2_0", false));
            SpritesLand.Add(Res.SpriteGet("PlayScreen", "small_roundy2_1", false));
            SpritesLand.Add(Res.SpriteGet("PlayScreen", "small_roundy2_2", false));

            SpritesWalk1 = new List<Sprite>();
            SpritesWalk1.Add(Res.SpriteGet("PlayScreen", "small_roundy3_0", false));
            SpritesWalk1.Add(Res.SpriteGet("PlayScreen", "small_roundy3_1", false));
            SpritesWalk1.Add(Res.SpriteGet("PlayScreen", "small_roundy3_2", false));
            SpritesWalk1.Add(Res.SpriteGet("PlayScreen", "small_roundy3_3", false));

            SpritesWalk2 = new List<Sprite>();
            SpritesWalk2.Add(Res.SpriteGet("PlayScreen", "small_roundy4_0", false));
            SpritesWalk2.Add(Res.SpriteGet("PlayScreen", "small_roundy4_1", false));
            SpritesWalk2.Add(Res.SpriteGet("PlayScreen", "small_roundy4_2", false));
            SpritesWalk2.Add(Res.SpriteGet("PlayScreen", "small_roundy4_3", false));

            index = 0;
            spriteFrameDelay = SpriteFrameDelayDefault;
            uiSprite = gameObject.transform.GetChild(0).GetComponent<UI2DSprite>();
            uiSprite.transform.localEulerAngles = new Vector3(0, 0, 0);
            uiSprite.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            SpriteFrameDelayDefault = 0.25f;
            // Set again because the earlier assignment used the default before it became 0.25.
            spriteFrameDelay = SpriteFrameDelayDefault;
        }
        public void SetDepth(int inDepth) {
            uiSprite.depth = inDepth;
        }

        protected void Update() {
            if (!IsLand) {
                if (fallDelay > 0) {
                    fallDelay -= Time.deltaTime;
                    return;
                } else {
                    fallTime += Time.deltaTime;
                    // The y change each frame is minus 0.5·G·(fallTime−0.2)². fallTime starts at 0
                    // after the delay, so the step shrinks from 0.02·G to zero at 0.2 s, then
                    // grows, reaching 0.045·G per frame at 0.5 s.
                    gameObject.transform.localPosition += new Vector3(0, -(0.5f * BubbleEle.G * (fallTime - 0.2f) * (fallTime - 0.2f)),0);
                    // Clamping to the floor line stops the last step from overshooting. Zeroing
                    // the frame delay lets the landing block below show its first frame in this
                    // same Update.
                    if (gameObject.transform.localPosition.y < SaveGameConfig.SR_SmallRoundyFallPositionY) {
                        gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, SaveGameConfig.SR_SmallRoundyFallPositionY, 0);
                        IsLand = true;
                        index = 0;
                        spriteFrameDelay = 0;
                        if (LandAction != null) {
                            LandAction(gameObject);
                        }
                    }
                }
            }
            // Landing frames advance every four frame delays, 1 s each with the 0.25 default.
            // Frame 0 shows at touchdown, frame 1 after 1 s and frame 2 after 2 s, and showing
            // frame 2 switches to walking.
            if (!IsLandComplete && IsLand) {
                if (CurSprites != SpritesLand) {
                    CurSprites = SpritesLand;
                }
                if (CurSprites != null) {
                    if (spriteFrameDelay > 0) {
                        spriteFrameDelay -= Time.deltaTime;
                    } else {
                        uiSprite.sprite2D = CurSprites[index];
                        index++;
                        if (index > CurSprites.Count - 1) {
                            // index stays 2 and the frame delay is not reset, so the walking block
                            // runs in this same Update and walk frame 2 replaces landing frame 2
                            // at once. The first walk cycle thus plays frames 2 and 3 before
                            // wrapping to 0.
                            index = CurSprites.Count - 1;
                            IsLandComplete = true;
                            IsSide = false;
                            directionChangeDelay = 1f;
                            // Integer Random.Range(0, 2) yields 0 or 1, an even pick of starting
                            // direction.
                            int random = UnityEngine.Random.Range(0, 2);
                            if (random == 0) {
                                speedDirection = -1f;
                            } else
                                speedDirection = 1f;
                            // Integer overload, so the speed is a whole number from 35 to 44 units
                            // per second.
                            speed = UnityEngine.Random.Range(35, 45);
                            random = UnityEngine.Random.Range(0, 2);
                            if (random == 0) {
                                CurSprites = SpritesWalk1;
                            } else {
                                CurSprites = SpritesWalk2;
                            }

                        } else {
                            spriteFrameDelay = SpriteFrameDelayDefault * 4;
                        }
                    }
                }
            }
            if (IsLandComplete) {
                // At a bound the figure stands for directionChangeDelay seconds, then reverses
                // with a new random speed. Because it sits exactly on the bound, the next frame
                // passes neither bound test and moves away.
                if (IsSide) {
                    if (directionChangeDelay > 0) {
                        directionChangeDelay -= Time.deltaTime;
                    } else {
                        IsSide = false;
                        speedDirection = -speedDirection;
                        speed = UnityEngine.Random.Range(35, 45);
                        directionChangeDelay = 1f;
                    }
                } else if (transform.localPosition.x < leftSideX) {
                    IsSide = true;
                    transform.localPosition = new Vector3(leftSideX, transform.localPosition.y, 0);
                } else if (transform.localPosition.x > rightSideX) {
                    IsSide = true;
                    transform.localPosition = new Vector3(rightSideX, transform.localPosition.y, 0);
                } else {
                    transform.localPosition += new Vector3(speedDirection * speed, 0, 0) * Time.deltaTime;
                }

                if (CurSprites != null) {
                    if (spriteFrameDelay > 0) {
                        spriteFrameDelay -= Time.deltaTime;
                    } else {
                        uiSprite.sprite2D = CurSprites[index];
                        index++;
                        if (index > CurSprites.Count - 1) {
                            // After each full four-frame walk cycle, the next cycle is picked at
                            // random from the two walk lists.
                            index = 0;
                            int random = UnityEngine.Random.Range(0, 2);
                            if (random == 0) {
                                CurSprites = SpritesWalk1;
                            } else {
                                CurSprites = SpritesWalk2;
                            }
                        }
                        spriteFrameDelay = SpriteFrameDelayDefault;
                    }
                }
            }
        }
    }
}
