/*
 * Spawns and owns a burst of ParticleEle children. Initialize copies the ranges from a
 * ParticleEleContainerData, and AddParticles clears the earlier list and creates a random number
 * of particles. InitializeParticle draws each particle's sprite, delay, lifetime, offset,
 * direction, speed, acceleration, spin and scale from those ranges. On the first frame the
 * container has no child objects, Update calls CompleteAction and destroys the container.
 * Particles must therefore be added before its first Update, or it removes itself at once.
 */
using Assets.Scripts.Util;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Component.Element
{
    public class ParticleEleContainer : MonoBehaviour
    {
        #region 设置
        public List<Sprite> Sprites;

        public Sprite Sprite;

        public int minNumParticles;
        public int maxNumParticles;

        public float delaytime;

        public float minLifetime;
        public float maxLifetime;

        public Vector3 minInitialPosition;
        public Vector3 maxInitialPosition;

        public float minInitialSpeed;
        public float maxInitialSpeed;

        public float minAcceleration;
        public float maxAcceleration;

        public float minRotationSpeed;
        public float maxRotationSpeed;

        public float minScale;
        public float maxScale;

        public Color minColor;
        public Color maxColor;

        public float opactiy;
        #endregion

        #region 粒子
        public List<ParticleEle> ParticleEles;
        /// <summary>
        /// An empty value picks directions from the full circle, and "PassLevel" picks from the
        /// upward fan. Any other value leaves the direction at zero, so particles get no velocity
        /// or acceleration and move only under gravity.
        /// </summary>
        public string ParticleEleContainerType = "";
        /// <summary>
        /// Copied to each particle before that particle's Initialize runs, which is where the
        /// particle reads it.
        /// </summary>
        public int Depth = 60;
        #endregion

        #region 方法
        #region
        protected void Start()
        {

        }
        /// <summary>
        /// A fileName in the data loads one sprite for all particles, and a non-null sprites list
        /// allows a random choice per particle. A fresh, empty ParticleEles list is created every
        /// time, so this must run before AddParticles.
        /// </summary>
        public virtual void Initialize(ParticleEleContainerData particleEleContainerData, List<Sprite> sprites = null)
        {
            if (!string.IsNullOrEmpty(particleEleContainerData.fileName))
            {
                this.Sprite = Res.SpriteGet(particleEleContainerData.directoryName, particleEleContainerData.fileName);
            }

            if(sprites != null)
            {
                this.Sprites = sprites;
            }

            this.minNumParticles = particleEleContainerData.minNumParticles;
            this.maxNumParticles = particleEleContainerData.maxNumParticles;

            this.delaytime = particleEleContainerData.delaytime;

            this.minLifetime = particleEleContainerData.minLifetime;
            this.maxLifetime = particleEleContainerData.maxLifetime;

            this.minInitialPosition = particleEleContainerData.minInitialPosition;
            this.maxInitialPosition = particleEleContainerData.maxInitialPosition;

            this.minInitialSpeed = particleEleContainerData.minInitialSpeed;
            this.maxInitialSpeed = particleEleContainerData.maxInitialSpeed;

            this.minAcceleration = particleEleContainerData.minAcceleration;
            this.maxAcceleration = particleEleContainerData.maxAcceleration;

            this.minRotationSpeed = particleEleContainerData.minRotationSpeed;
            this.maxRotationSpeed = particleEleContainerData.maxRotationSpeed;

            this.minScale = particleEleContainerData.minScale;
            this.maxScale = particleEleContainerData.maxScale;

            this.minColor = particleEleContainerData.minColor;
            this.maxColor = particleEleContainerData.maxColor;

            this.opactiy = particleEleContainerData.opactiy;

            ParticleEles = new List<ParticleEle>();
        }
        public void ClearParticleEles()
        {
            // Passes each ParticleEle component to Destroy and then empties the list. A null or
            // empty list is left as it is.
            if (ParticleEles != null && ParticleEles.Count > 0)
            {
                for (var i = 0; i < ParticleEles.Count; i++)
                {
                    Destroy(this.ParticleEles[i]);
                }
                ParticleEles.Clear();
            }
        }

        /// <summary>
        /// Invoked by Update just before the container destroys itself, once no child objects
        /// remain.
        /// </summary>
        public Action CompleteAction;
        public void AddParticles(Vector2 pos, bool isGEnable = false)
        {
            this.ClearParticleEles();

            // With int arguments, Random.Range excludes the maximum. Min 5 and max 10 give 5 to 9
            // particles, and equal values give exactly that many.
            int numParticles = UnityEngine.Random.Range(minNumParticles, maxNumParticles);
            for (var i = 0; i < numParticles; i++)
            {
                InitializeParticle(pos, isGEnable);
            }
        }

        public void InitializeParticle(Vector3 pos, bool isGEnable = false)
        {
            // Each particle lives on its own child object, which it destroys at the end of its
            // lifetime. That is what eventually brings childCount to zero.
            var go = this.gameObject.AddGo("Particle", "");
            ParticleEle particle = go.AddComponent<ParticleEle>();

            particle.Depth = Depth;

            if (this.Sprite != null)
            {
                particle.Initialize(this.Sprite, pos);
            }

            if (Sprites != null)
            {
                // The int Random.Range over 0 and Count picks an index from 0 to Count - 1.
                particle.Initialize(Sprites[UnityEngine.Random.Range(0, Sprites.Count)], pos);
            }

            this.ParticleEles.Add(particle);

            // The delay falls between 0 and delaytime. With delaytime 0.5, each particle waits a
            // random time of up to half a second before it shows.
            particle.DelayTime = UnityEngine.Random.Range(0, delaytime);
            particle.Lifetime = UnityEngine.Random.Range(this.minLifetime, this.maxLifetime);
            particle.ElapseTime = 0;

            // The offset is drawn for each axis on its own, so start points fill the box between
            // the two corner vectors around pos.
            particle.Position = pos + new Vector3(UnityEngine.Random.Range(this.minInitialPosition.x, this.maxInitialPosition.x),
                                                  UnityEngine.Random.Range(this.minInitialPosition.y, this.maxInitialPosition.y),
                                                  UnityEngine.Random.Range(this.minInitialPosition.z, this.maxInitialPosition.z));

            Vector2 direction = new Vector2(0, 0);

            if (string.IsNullOrEmpty(this.ParticleEleContainerType))
            {
                direction = PickRandomDirection();
            }
            else if (this.ParticleEleContainerType == "PassLevel")
            {
                direction = PickRandomDirection_PassLevel();
            }
            // Velocity and acceleration share one unit direction. A positive acceleration speeds a
            // particle along its launch line, and a negative one slows it.
            particle.Velocity = UnityEngine.Random.Range(this.minInitialSpeed, this.maxInitialSpeed) * direction;
            particle.Acceleration = UnityEngine.Random.Range(this.minAcceleration, this.maxAcceleration) * direction;
            particle.IsGEnable = isGEnable;

            particle.Rotation = 0;
            particle.RotationSpeed = UnityEngine.Random.Range(this.minRotationSpeed, this.maxRotationSpeed);
            particle.Scale = UnityEngine.Random.Range(this.minScale, this.maxScale);

            particle.Opacity = 1;
            particle.Active = true;
        }


        protected virtual Vector2 PickRandomDirection()
        {
            // Compute random direction between 0 and 360 degrees
            float randomAngle = UnityEngine.Random.value * 2 * (float)Math.PI;
            // The cosine and sine of one angle form a unit vector, so the drawn speed alone sets
            // the length of the launch velocity.
            return new Vector2((float)Math.Cos(randomAngle), (float)Math.Sin(randomAngle));
        }

        protected virtual Vector2 PickRandomDirection_PassLevel()
        {
            //向上的扇型区域
            float randomAngle = UnityEngine.Random.Range(2.617994f, 0.5235987f);
            // Every angle between the two bounds has a sine of at least 0.5, so the y component is
            // at least 0.5 and each direction points upward.
            return new Vector2((float)Math.Cos(randomAngle), (float)Math.Sin(randomAngle));
        }
        #endregion

        protected void Update()
        {
            // childCount counts every child object, so this also fires when no particles were ever
            // added.
            if(this.gameObject.transform.childCount == 0)
            {
                if (this.CompleteAction != null)
                {
                    this.CompleteAction();
                }

                this.gameObject.SetActive(false);
                Destroy(this.gameObject);
            }
        }

        #endregion
    }
}
