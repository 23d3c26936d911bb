/*
 * Animates a water sheet: while the game is Playing and IsEnable is set, each frame it steps the
 * sheet through three sprites and, at random intervals, spawns bubble sprites that rise, grow and
 * fade under DOTween and then destroy themselves. One of the two setup methods must run first:
 * Initialize builds the sheet sprite as a new child, while Intial reuses the first existing
 * child's UI2DSprite. SmallWaterBubbleEffect_Sponge spawns one short bubble at a given world
 * position.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

namespace Assets.Scripts.Component.Element
{
    public class WaterEle : MonoBehaviour
    {
        public bool IsEnable;
        int index;
        float spriteFrameDelay;
        List<Sprite> SpriteList;
        public UI2DSprite uiSprite;

        //[method 1] 變亮度大小
        float SmallWaterDelay;
        /// <summary>
        /// Scratch values for each bubble, overwritten on every spawn; the tweens take their
        /// targets when started, so a later spawn does not change bubbles already running.
        /// </summary>
        float intialAlpha;
        float intialScale;
        float smallWaterTime;//消失的時候 時間長度

        public System.Action CompleteAction;

        /// <summary>
        /// Seconds each sheet sprite stays shown, and also the wait before the first switch; three
        /// frames at 0.25 s make a cycle of about 0.75 s.
        /// </summary>
        public float SpriteFrameDelayDefault = 0.25f;


        protected void Start()
        {
           
        }
      

        public void Initialize(int depth)
        {
            SpriteList = new List<Sprite>();
            SpriteList.Add(Util.Res.SpriteGet("PlayScreen", "water_0"));
            SpriteList.Add(Util.Res.SpriteGet("PlayScreen", "water_1"));
            SpriteList.Add(Util.Res.SpriteGet("PlayScreen", "water_2"));
          
            index = 0;
            spriteFrameDelay = SpriteFrameDelayDefault;
            // The sheet is 480 by 264 with a top pivot, so it hangs down from its origin to y
            // -264, the span the bubbles travel through.
            uiSprite=Util.Extension.AddUISprite(this.gameObject, "FrameGo", "PlayScreen", "water_0", depth, new Vector2(0, 0),
              new Vector4(0.0f, 0.0f, 0.0f, 24.0f), new Vector2(480, 264), UIWidget.Pivot.Top);
            uiSprite.type = UIBasicSprite.Type.Sliced;
            uiSprite.border = new Vector4(0.0f, 0.0f, 0.0f, 24.0f);
            uiSprite.pivot = UIWidget.Pivot.Top;
            uiSprite.width = 480;
            uiSprite.height = 264;
            uiSprite.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            uiSprite.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);

        }

        public void Intial()
        {
            SpriteList =new List<Sprite>();
            SpriteList.Add(Util.Res.SpriteGet("PlayScreen", "water_0"));
            SpriteList.Add(Util.Res.SpriteGet("PlayScreen", "water_1"));
            SpriteList.Add(Util.Res.SpriteGet("PlayScreen", "water_2"));

            index = 0;
            spriteFrameDelay = SpriteFrameDelayDefault;
            // Expects the sheet sprite to exist already as the first child; its size and depth
            // stay as they are.
            uiSprite = gameObject.transform.GetChild(0).GetComponent<UI2DSprite>();

            uiSprite.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
        }
     


        public void SetDepth(int inDepth)
        {
            uiSprite.depth = inDepth;
        }

      

        public void FrameAction()
        {
            // Counts the delay down across frames; the sprite switches on the first call after the
            // delay reaches zero or below.
            if (spriteFrameDelay > 0.0f)
            {
                spriteFrameDelay -= Time.deltaTime;
                return;
            }

            // Wraps back to water_0 after water_2, so the order runs 0, 1, 2, 0 and so on.
            if (index > SpriteList.Count - 1)
            {
                index = 0;
            }

            uiSprite.sprite2D = SpriteList[index];
            index++;
            spriteFrameDelay = SpriteFrameDelayDefault;
        }


        //--小泡泡
        public void SmallWaterBubbleEffect()
        {

            // SmallWaterDelay starts at 0, so the first call spawns a bubble at once; later
            // bubbles wait 0.4 to 1.6 s.
            if (SmallWaterDelay > 0.0f)
            {
                SmallWaterDelay -= Time.deltaTime;
                return;
            }
        
            SmallWaterDelay = Random.Range(0.4f, 1.6f);
         
            UI2DSprite smallWaterBubble2DSprite = Util.Extension.AddUISprite(uiSprite.gameObject, "smallWaterBubbleGo", Util.Res.SpriteGet("PlayScreen", "water_bubble"), 10, new Vector2(0, 0));


            smallWaterTime = Random.Range(1.8f, 3.0f);


            intialScale = Random.Range(0.4f, 0.8f);
            smallWaterBubble2DSprite.transform.localScale = new Vector3(intialScale, intialScale, 1f);
            smallWaterBubble2DSprite.transform.DOScale(Random.Range(0.8f, 1.2f), smallWaterTime);
            intialAlpha = Random.Range(0.99f, 1f);
            smallWaterBubble2DSprite.alpha = intialAlpha;

            DOTween.To(() => smallWaterBubble2DSprite.alpha, x => smallWaterBubble2DSprite.alpha = x, Random.Range(0.4f, 1f), smallWaterTime);

            // Starts at the sheet's bottom edge, within 220 of centre inside the 480-wide sheet,
            // and rises to y -18 near its top over a life of 1.8 to 3 s.
            smallWaterBubble2DSprite.transform.localPosition = new Vector3(Random.Range(-220f, 220f), -264f, 0f);

            smallWaterBubble2DSprite.transform
                .DOLocalMoveY(-18f, smallWaterTime, false).OnComplete(() =>
                {
                    smallWaterBubble2DSprite.gameObject.SetActive(false);
                    // Each bubble removes its own GameObject when its rise finishes, so spawned
                    // objects do not pile up.
                    GameObject.Destroy(smallWaterBubble2DSprite.gameObject);
                });
         
         
        }



        public void SmallWaterBubbleEffect_Sponge(Vector3 inWorldPosition)
        {
            UI2DSprite smallWaterBubble2DSprite = Util.Extension.AddUISprite(uiSprite.gameObject, "smallWaterBubbleGo", Util.Res.SpriteGet("PlayScreen", "water_bubble"), 10, new Vector2(0, 0));
            smallWaterBubble2DSprite.transform.position = inWorldPosition;

            smallWaterTime = Random.Range(0.8f, 1.2f);

            intialScale = Random.Range(0.4f, 0.8f);
            smallWaterBubble2DSprite.transform.localScale = new Vector3(intialScale, intialScale, 1f);
            smallWaterBubble2DSprite.transform.DOScale(Random.Range(0.8f, 1.2f), smallWaterTime);

            intialAlpha = Random.Range(0.99f, 1f);
            smallWaterBubble2DSprite.alpha = intialAlpha;
            DOTween.To(() => smallWaterBubble2DSprite.alpha, x => smallWaterBubble2DSprite.alpha = x, Random.Range(0.4f, 1f), smallWaterTime);
            // The world position is set first and then jittered locally by up to 20 sideways and 0
            // to 16 upward; the bubble then moves to local y -18 of the sheet in 0.8 to 1.2 s.
            smallWaterBubble2DSprite.transform.localPosition += new Vector3(Random.Range(-20f, 20f), Random.Range(0f, 16f), 0f);

            smallWaterBubble2DSprite.transform
                .DOLocalMoveY(-18f, smallWaterTime, false).OnComplete(() =>
                {
                    smallWaterBubble2DSprite.gameObject.SetActive(false);
                    GameObject.Destroy(smallWaterBubble2DSprite.gameObject);
                });

        }


        void SmallWaterBubbleComplete()
        {

          
        }


        protected void Update()
        {
            // Either gate pauses both the frame cycle and bubble spawning; their timers resume
            // where they left off.
            if (Data.SaveGameConfig.gameState != Page.GameState.Playing)
            {
                return;
            }
            if (!IsEnable)
            {
                return;
            }

            FrameAction();
            SmallWaterBubbleEffect();
        
        }
    }
}
