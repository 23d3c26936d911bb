/*
 * Holds a static table of particle-effect presets keyed by string. Each preset is a set of min/max
 * ranges for particle count, lifetime, start position, speed, acceleration, rotation speed, scale
 * and color, plus a delay and an opacity. Intial builds a new dictionary and fills it with seven
 * presets: "Btn", "BubbleDis", "Ice", "ScoreStar", "PassLevelFireworks", "PassLevel" and
 * "NewRecord". The table is null until Intial runs, so any lookup has to come after that call.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.Component.Element
{
    public class ParticleEleContainerData
    {
        #region 粒子

        /// <summary>
        /// The shared preset table. Each call to Intial replaces it with a new instance, so code
        /// still holding the old reference keeps seeing the old presets.
        /// </summary>
        public static Dictionary<string, ParticleEleContainerData> ParticleEleContainerDatas;

        /// <summary>
        /// The source folder and name for a preset. Five of the seven presets leave fileName as an
        /// empty string.
        /// </summary>
        public string directoryName;
        public string fileName;
        /// <summary>
        /// Only "PassLevel" sets this to a nonzero value, 1.0. Every other preset uses 0.
        /// </summary>
        public float delaytime;
        /// <summary>
        /// Each min/max pair from here down bounds a per-preset range. Every preset keeps min less
        /// than or equal to max in every pair, and count ranges such as 15 to 30 are whole numbers.
        /// </summary>
        public int minNumParticles;
        public int maxNumParticles;
        public float minLifetime;
        public float maxLifetime;
        public Vector3 minInitialPosition;
        public Vector3 maxInitialPosition;
        public float minInitialSpeed;
        public float maxInitialSpeed;
        /// <summary>
        /// Acceleration is 0 at both ends in every preset.
        /// </summary>
        public float minAcceleration;
        public float maxAcceleration;
        /// <summary>
        /// Rotation speeds are stored in radians. The presets write degrees times Mathf.Deg2Rad, so
        /// 45 degrees becomes about 0.785.
        /// </summary>
        public float minRotationSpeed;
        public float maxRotationSpeed;
        public float minScale;
        public float maxScale;
        /// <summary>
        /// Every preset sets both color bounds to Color.white.
        /// </summary>
        public Color minColor;
        public Color maxColor;
        /// <summary>
        /// The field name is spelled "opactiy" as it stands. Every preset sets it to 1.0.
        /// </summary>
        public float opactiy;

        #endregion

        /// <summary>
        /// Must run before anything reads ParticleEleContainerDatas. Because it allocates a fresh
        /// dictionary first, calling it again does not hit duplicate-key errors from the Add calls
        /// below.
        /// </summary>
        public static void Intial()
        {
            // A new dictionary is created rather than cleared, which gives the
            // replace-on-each-call behavior described above.
            ParticleEleContainerDatas = new Dictionary<string, ParticleEleContainerData>();

            // A single reference variable is reused for every preset. Each block must assign a new
            // instance before setting fields, or it would overwrite the preset already stored in
            // the dictionary under the previous key.
            ParticleEleContainerData data;

            //按钮点击的粒子效果
            data = new ParticleEleContainerData();

            data.directoryName = "TRoot";
            data.fileName = "lizi1";
            data.delaytime = 0.0f;
            data.minNumParticles = 15;
            data.maxNumParticles = 30;
            data.minLifetime = 0.3f;
            data.maxLifetime = 0.5f;
            // "Btn" is the only preset with a spawn area: a 20 by 20 square from -10 to 10 on x
            // and y, with z fixed at 0. The other presets use a single point at the origin.
            data.minInitialPosition = new Vector3(-10.0f, -10.0f, 0.0f);
            data.maxInitialPosition = new Vector3(10.0f, 10.0f, 0.0f);
            data.minInitialSpeed = 80.0f;
            data.maxInitialSpeed = 300.0f;
            data.minAcceleration = 0.0f;
            data.maxAcceleration = 0.0f;
            data.minRotationSpeed = 0f;
            data.maxRotationSpeed = 0f;
            data.minScale = 0.3f;
            data.maxScale = 0.8f;
            data.minColor = Color.white;
            data.maxColor = Color.white;
            data.opactiy = 1.0f;

            // Dictionary.Add throws ArgumentException on a key that is already present, so each
            // preset key must be unique within this method.
            ParticleEleContainerDatas.Add("Btn", data);

            //泡泡消除的粒子效果
            data = new ParticleEleContainerData();

            data.directoryName = "PlayScreen";
            data.fileName = "lizi2";
            data.delaytime = 0.0f;
            data.minNumParticles = 5;
            data.maxNumParticles = 7;
            data.minLifetime = 0.3f;
            data.maxLifetime = 0.5f;
            // Min and max position are both the origin, so every particle of this preset starts at
            // the same point.
            data.minInitialPosition = new Vector3(0.0f, 0.0f, 0.0f);
            data.maxInitialPosition = new Vector3(0.0f, 0.0f, 0.0f);
            data.minInitialSpeed = 50.0f;
            data.maxInitialSpeed = 130.0f;
            data.minAcceleration = 0.0f;
            data.maxAcceleration = 0.0f;
            // Gives a symmetric spin range of about -0.785 to 0.785 radians.
            data.minRotationSpeed = -45.0f * Mathf.Deg2Rad;
            data.maxRotationSpeed = 45.0f * Mathf.Deg2Rad;
            data.minScale = 0.3f;
            data.maxScale = 0.5f;
            data.minColor = Color.white;
            data.maxColor = Color.white;
            data.opactiy = 1.0f;

            // The key callers use to fetch this preset.
            ParticleEleContainerDatas.Add("BubbleDis", data);

            //冰冻效果破碎的冰块
            data = new ParticleEleContainerData();

            data.directoryName = "PlayScreen";
            // This preset and the four after it give no file name.
            data.fileName = "";
            data.delaytime = 0.0f;
            data.minNumParticles = 20;
            data.maxNumParticles = 50;
            data.minLifetime = 0.3f;
            data.maxLifetime = 0.6f;
            data.minInitialPosition = new Vector3(0.0f, 0.0f, 0.0f);
            data.maxInitialPosition = new Vector3(0.0f, 0.0f, 0.0f);
            data.minInitialSpeed = 50.0f;
            data.maxInitialSpeed = 120.0f;
            data.minAcceleration = 0.0f;
            data.maxAcceleration = 0.0f;
            data.minRotationSpeed = -45.0f * Mathf.Deg2Rad;
            data.maxRotationSpeed = 45.0f * Mathf.Deg2Rad;
            data.minScale = 0.6f;
            data.maxScale = 1.3f;
            data.minColor = Color.white;
            data.maxColor = Color.white;
            data.opactiy = 1.0f;

            // Stored under "Ice".
            ParticleEleContainerDatas.Add("Ice", data);

            //Score爆炸星星
            data = new ParticleEleContainerData();

            data.directoryName = "TRoot";
            data.fileName = "";
            data.delaytime = 0.0f;
            data.minNumParticles = 30;
            // "ScoreStar" shares the widest speed range with "NewRecord", 200 to 800, and has the
            // longest lifetime span of those two, 0.5 to 1.6.
            data.maxNumParticles = 60;
            data.minLifetime = 0.5f;
            data.maxLifetime = 1.6f;
            data.minInitialPosition = new Vector3(0.0f, 0.0f, 0.0f);
            data.maxInitialPosition = new Vector3(0.0f, 0.0f, 0.0f);
            data.minInitialSpeed = 200.0f;
            data.maxInitialSpeed = 800.0f;
            data.minAcceleration = 0.0f;
            data.maxAcceleration = 0.0f;
            data.minRotationSpeed = -45.0f * Mathf.Deg2Rad;
            data.maxRotationSpeed = 45.0f * Mathf.Deg2Rad;
            data.minScale = 0.6f;
            data.maxScale = 1.2f;
            data.minColor = Color.white;
            data.maxColor = Color.white;
            data.opactiy = 1.0f;

            ParticleEleContainerDatas.Add("ScoreStar", data);

            //过关烟花
            data = new ParticleEleContainerData();

            data.directoryName = "TRoot";
            data.fileName = "";
            data.delaytime = 0.0f;
            data.minNumParticles = 20;
            data.maxNumParticles = 50;
            data.minLifetime = 0.3f;
            data.maxLifetime = 0.6f;
            data.minInitialPosition = new Vector3(0.0f, 0.0f, 0.0f);
            data.maxInitialPosition = new Vector3(0.0f, 0.0f, 0.0f);
            data.minInitialSpeed = 80.0f;
            data.maxInitialSpeed = 150.0f;
            data.minAcceleration = 0.0f;
            data.maxAcceleration = 0.0f;
            data.minRotationSpeed = -45.0f * Mathf.Deg2Rad;
            data.maxRotationSpeed = 45.0f * Mathf.Deg2Rad;
            data.minScale = 0.6f;
            data.maxScale = 1.2f;
            data.minColor = Color.white;
            data.maxColor = Color.white;
            data.opactiy = 1.0f;

            // Apart from its key and speed range (80 to 150), this preset carries the same values
            // as "Ice".
            ParticleEleContainerDatas.Add("PassLevelFireworks", data);

            //过关彩纸
            data = new ParticleEleContainerData();

            data.directoryName = "TRoot";
            data.fileName = "";
            // The only nonzero delay among the presets.
            data.delaytime = 1.0f;
            // The largest particle count range in the table, 60 to 120.
            data.minNumParticles = 60;
            data.maxNumParticles = 120;
            data.minLifetime = 0.9f;
            data.maxLifetime = 1.8f;
            data.minInitialPosition = new Vector3(0.0f, 0.0f, 0.0f);
            data.maxInitialPosition = new Vector3(0.0f, 0.0f, 0.0f);
            data.minInitialSpeed = 200.0f;
            data.maxInitialSpeed = 600.0f;
            data.minAcceleration = 0.0f;
            data.maxAcceleration = 0.0f;
            data.minRotationSpeed = -45.0f * Mathf.Deg2Rad;
            data.maxRotationSpeed = 45.0f * Mathf.Deg2Rad;
            data.minScale = 0.6f;
            data.maxScale = 1.2f;
            data.minColor = Color.white;
            data.maxColor = Color.white;
            data.opactiy = 1.0f;

            // Stored under "PassLevel", next to "PassLevelFireworks".
            ParticleEleContainerDatas.Add("PassLevel", data);

            //打破记录氛围效果
            data = new ParticleEleContainerData();

            data.directoryName = "TRoot";
            data.fileName = "";
            data.delaytime = 0.0f;
            data.minNumParticles = 30;
            data.maxNumParticles = 60;
            // The shortest minimum lifetime in the table, 0.1.
            data.minLifetime = 0.1f;
            data.maxLifetime = 1f;
            data.minInitialPosition = new Vector3(0.0f, 0.0f, 0.0f);
            data.maxInitialPosition = new Vector3(0.0f, 0.0f, 0.0f);
            data.minInitialSpeed = 200.0f;
            data.maxInitialSpeed = 800.0f;
            data.minAcceleration = 0.0f;
            data.maxAcceleration = 0.0f;
            data.minRotationSpeed = -45.0f * Mathf.Deg2Rad;
            data.maxRotationSpeed = 45.0f * Mathf.Deg2Rad;
            data.minScale = 0.6f;
            data.maxScale = 1.3f;
            data.minColor = Color.white;
            data.maxColor = Color.white;
            data.opactiy = 1.0f;

            // The last preset. Any new preset needs its own block with a new instance and its own
            // key.
            ParticleEleContainerDatas.Add("NewRecord", data);
        }
    }

}
