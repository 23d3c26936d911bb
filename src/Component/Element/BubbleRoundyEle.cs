/*
 * Animates a two-frame sprite loop on a child UI sprite, holding for a random pause between runs.
 * Either Initialize, which creates the child sprite, or Intial, which reuses the object's first
 * child, must run before Update, since Update reads uiSprite and SpriteList. The tilt list is
 * static, so the first initialised instance fills it and all later ones share it. Each instance
 * then gets a random tilt of -18, 0 or 18 degrees.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Util;
using System;
namespace Assets.Scripts.Component.Element {
    public class BubbleRoundyEle : MonoBehaviour {
        private int index;
        private float spriteFrameDelay;
        /// <summary>
        /// Counts down the pause after the last frame; while it is positive, Update holds index at
        /// 0 and changes no sprite.
        /// </summary>
        private float spriteFrameEndDelay;
        //下一帧延迟
        public float SpriteFrameDelayDefault = 0.0667f;
        public float SpriteFrameEndDelayDefault;
        //是否循环播放
        private bool isLoop = true;
        //所有图片
        private List<Sprite> SpriteList;
        public UI2DSprite uiSprite;
        public static List<float> EulerAnglesList;
        public Action CompleteAction;
        // Use this for initialization
        void Start() {
        }

        public void Initialize(int depth) {
            SpriteList = new List<Sprite>();
            SpriteList.Add(Res.SpriteGet("PlayScreen", "bubbles_roundy_0", false));
            SpriteList.Add(Res.SpriteGet("PlayScreen", "bubbles_roundy_1", false));
            if (EulerAnglesList == null || EulerAnglesList.Count <= 0) {
                EulerAnglesList = new List<float>();
                EulerAnglesList.Add(-18);
                EulerAnglesList.Add(0);
                EulerAnglesList.Add(18);
            }

            isLoop = true;
            index = 0;
            // Reads the default before it is reset below, so the first frame's delay is whatever
            // SpriteFrameDelayDefault held at the time of the call.
            spriteFrameDelay = SpriteFrameDelayDefault;
            uiSprite = gameObject.AddUISprite("FrameGo", SpriteList[0], depth, new Vector2(0, 0));
            uiSprite.transform.localEulerAngles = new Vector3(0, 0, 0);
            uiSprite.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            // The integer overload of Random.Range excludes its upper bound, so this picks angle
            // index 0, 1 or 2.
            uiSprite.transform.localEulerAngles = new Vector3(0, 0, EulerAnglesList[UnityEngine.Random.Range(0, 3)]);
            SpriteFrameDelayDefault = 0.0667f;
            // A fresh pause length between 0.8 and 1.5 seconds for each initialisation.
            SpriteFrameEndDelayDefault = UnityEngine.Random.Range(0.8f, 1.5f);
        }

        public void Intial() {
            SpriteList = new List<Sprite>();
            SpriteList.Add(Res.SpriteGet("PlayScreen", "bubbles_roundy_0", false));
            SpriteList.Add(Res.SpriteGet("PlayScreen", "bubbles_roundy_1", false));
            if (EulerAnglesList == null || EulerAnglesList.Count <= 0) {
                EulerAnglesList = new List<float>();
                EulerAnglesList.Add(-18);
                EulerAnglesList.Add(0);
                EulerAnglesList.Add(18);
            }

            isLoop = true;
            index = 0;
            spriteFrameDelay = SpriteFrameDelayDefault;
            // Needs an existing first child carrying a UI2DSprite, such as the one an earlier
            // Initialize created.
            uiSprite = gameObject.transform.GetChild(0).GetComponent<UI2DSprite>();
            uiSprite.transform.localEulerAngles = new Vector3(0, 0, 0);
            uiSprite.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            uiSprite.transform.localEulerAngles = new Vector3(0, 0, EulerAnglesList[UnityEngine.Random.Range(0, 3)]);
            SpriteFrameDelayDefault = 0.0667f;
            SpriteFrameEndDelayDefault = UnityEngine.Random.Range(0.8f, 1.5f);
        }

        public void SetDepth(int inDepth) {
            uiSprite.depth = inDepth;
        }

        public void OnComplete() {
            if (CompleteAction != null)
                CompleteAction();
        }

        // Update is called once per frame
        protected void Update() {
            // With the 0.0667 s delay: frame 0 shows after one delay, and frame 1 after another,
            // which brings index to 2, starts the pause and clamps index to 1. The pause branch
            // resets index to 0; once the pause ends, the already reset frame delay runs again
            // before frame 0 returns. If SpriteFrameEndDelayDefault is zero or less, the pause is
            // skipped and index stays on the last frame.
            if (SpriteFrameEndDelayDefault > 0 && spriteFrameEndDelay > 0) {
                spriteFrameEndDelay -= Time.deltaTime;
                index = 0;
            } else {
                if (spriteFrameDelay > 0) {
                    spriteFrameDelay -= Time.deltaTime;
                } else {
                    uiSprite.sprite2D = SpriteList[index];
                    index++;
                    if (index > SpriteList.Count - 1) {
                        if (!isLoop)
                            OnComplete();
                        spriteFrameEndDelay = SpriteFrameEndDelayDefault;
                        index = SpriteList.Count - 1;
                    }
                    spriteFrameDelay = SpriteFrameDelayDefault;
                }
            }
        }
    }
}
