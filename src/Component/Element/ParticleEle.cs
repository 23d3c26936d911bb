/*
 * A single particle driven by ParticleEleContainer. Initialize adds its hidden sprite, and the
 * container then fills in the lifetime, delay and motion fields. Each Update keeps the sprite
 * hidden until DelayTime has passed, then integrates velocity, optional gravity, position and
 * rotation onto the transform. Once ElapseTime exceeds Lifetime, the particle destroys its own
 * game object.
 */
using Assets.Scripts.Util;
using System;
using UnityEngine;

namespace Assets.Scripts.Component.Element
{
    public class ParticleEle : MonoBehaviour
    {
        #region 贴图

        public Sprite Sprite;
        private UI2DSprite curSprite;
        #endregion

        #region 设置
        public float DelayTime;

        public float Lifetime;
        public float ElapseTime;

        public Vector3 Position;
        public Vector3 Velocity;
        public Vector3 Acceleration;
        public bool IsGEnable;

        public float Rotation;
        public float RotationSpeed;
        public float Scale;

        public float Opacity;
        public bool Active;
        /// <summary>
        /// Gravity in units per second squared, used only when IsGEnable is set. At 60 frames per
        /// second it lowers Velocity.y by 16 each frame.
        /// </summary>
        public float G = 960;


        /// <summary>
        /// Read by Initialize when it creates the sprite, so it must be set before Initialize is
        /// called.
        /// </summary>
        public int Depth = 60;
        #endregion

        #region 方法
        #region
        protected void Start()
        {

        }
        public void Initialize(Sprite sprite, Vector3 pos)
        {
            this.Sprite = sprite;

            this.curSprite = this.gameObject.AddUISprite("UISprite", Sprite, Depth, pos);
            curSprite.gameObject.SetActive(false);
        }
        #endregion

        protected void Update()
        {
            // The checks use ElapseTime from before this frame's increment, so the first Update
            // sees 0. Expiry hides and destroys the object and returns without incrementing.
            if (this.ElapseTime > this.Lifetime)
            {
                this.Active = false;
                this.gameObject.SetActive(false);
                Destroy(this.gameObject);
                return;
            }
            else
            {
                if (this.ElapseTime > this.DelayTime)
                {
                    if (!curSprite.gameObject.activeSelf)
                    {
                        curSprite.gameObject.gameObject.SetActive(true);
                    }

                    this.Velocity += this.Acceleration * Time.deltaTime;

                    if (IsGEnable)
                    {
                        // The new value is built as a Vector2, so Velocity's z component becomes 0
                        // whenever gravity is on.
                        this.Velocity = new Vector2(this.Velocity.x, this.Velocity.y - G * Time.deltaTime);
                    }

                    this.Position += this.Velocity * Time.deltaTime;

                    this.Rotation += this.RotationSpeed * Time.deltaTime;

                    this.transform.localPosition = this.Position;
                    this.transform.localEulerAngles = new Vector3(0, 0, this.Rotation * Convert.ToSingle(360.0 / Math.PI));
                    this.transform.localScale = new Vector3(this.Scale, this.Scale, 1);
                }
                else
                {
                    if (curSprite.gameObject.activeSelf)
                    {
                        curSprite.gameObject.gameObject.SetActive(false);
                    }
                }
            }
            this.ElapseTime += Time.deltaTime;
        }
        #endregion
    }
}
