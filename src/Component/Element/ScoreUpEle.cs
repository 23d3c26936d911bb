/*
 * Shows short-lived floating text such as scores, coin gains and bonuses. Each Initialize_ variant
 * builds a styled label on this object, places it, then starts DOTween tweens that fade the label
 * and move it up. When the alpha tween ends, OnComplete destroys the object, so each popup cleans
 * itself up. One variant is meant to be called per instance, because each adds its own label.
 */
using Assets.Scripts.Util;
using UnityEngine;
using DG.Tweening;

namespace Assets.Scripts.Component.Element
{
    public class ScoreUpEle : MonoBehaviour
    {
        #region 构造、析构函数
        /// <summary>
        /// Created only by Initialize_RoundySaveScore, where it parents both labels.
        /// </summary>
        public GameObject container;

        protected void Start()
        {
        }
        #endregion

        #region 组件成员
        public UILabel numberLabel;
        #endregion

        #region 组件UI开放方法

        /// <summary>
        /// Uses the bitmap font "score_1". It places the object at a world position, then over 1.6
        /// seconds raises it 40 local units while the alpha goes to 0.
        /// </summary>
        public void Initialize_BubbleScore(string numString, Vector3 pos)
        {
            numberLabel = gameObject.AddBMLabel("numberLabel", Res.UIFonts["score_1"], 16, new Vector2(0, 0), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic);
            numberLabel.text = numString;
            numberLabel.spacingX = -1;
            transform.position = pos;
            DOTween.To(() => numberLabel.alpha, x => numberLabel.alpha = x, 0f, 1.6f).OnComplete(OnComplete);
            transform.DOLocalMoveY(transform.localPosition.y + 40, 1.6f, false);
        }

        /// <summary>
        /// Takes a local position rather than a world one. sLevel 1 or 2 gives a purple caption and
        /// any other value gives yellow. The number label always reads 500, whatever the arguments.
        /// </summary>
        public void Initialize_RoundySaveScore(Vector3 localPos, int sLevel)
        {
            transform.localPosition = localPos;

            container = gameObject.AddGo("container", GameProc.Text_Empty);

            Color color = Color.white;
            if (sLevel == 1 || sLevel == 2)
            {
                color = new Color(167 / 255f, 47 / 255f, 147 / 255f);
            }
            else
            {
                color = new Color(255 / 255f, 220 / 255f, 0 / 255f);
            }

            UILabel SaveTipLabel = container.AddTTLabel("SaveTip", Res.Arial, 26, new Vector2(0, 0), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic);
            SaveTipLabel.depth = 120;
            SaveTipLabel.text = Res.WordsGet("words_1", "ROUNDY_SAVED", true);
            SaveTipLabel.color = color;
            SaveTipLabel.fontStyle = FontStyle.Bold;
            SaveTipLabel.effectStyle = UILabel.Effect.Shadow;

            numberLabel = container.AddTTLabel("numberLabel", Res.Arial, 28, new Vector2(0, -28.5f), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic);
            numberLabel.depth = 120;
            numberLabel.text = (500).ToString();
            numberLabel.color = Color.white;
            numberLabel.fontStyle = FontStyle.Bold;
            numberLabel.transform.localPosition = new Vector3(0, -28.5f);

            // Only the caption's fade carries OnComplete. Both fades last 1.6 seconds, so the
            // number has also faded out when the object is destroyed.
            DOTween.To(() => SaveTipLabel.alpha, x => SaveTipLabel.alpha = x, 0f, 1.6f).OnComplete(OnComplete);
            DOTween.To(() => numberLabel.alpha, x => numberLabel.alpha = x, 0f, 1.6f);
            transform.DOLocalMoveY(transform.localPosition.y + 40, 1.6f, false);
        }

        /// <summary>
        /// After world placement the label shifts 20 local units right, then rises 36 units and
        /// fades over 2 seconds.
        /// </summary>
        public void Initialize_CoinAdd(string numString, Vector3 pos)
        {
            numberLabel = gameObject.AddTTLabel("numberLabel", Res.Arial, 20, new Vector2(0, 0), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic);
            numberLabel.depth = 120;
            numberLabel.text = numString;
            numberLabel.color = new Color(1, 230 / 255f, 0, 1);
            numberLabel.fontStyle = FontStyle.Bold;
            numberLabel.effectStyle = UILabel.Effect.Shadow;

            transform.position = pos;
            transform.localPosition += new Vector3(20, 0, 0);
            DOTween.To(() => numberLabel.alpha, x => numberLabel.alpha = x, 0f, 2f).OnComplete(OnComplete);
            transform.DOLocalMoveY(transform.localPosition.y + 36, 2f, false);
        }

        /// <summary>
        /// posShiftY moves the start up in local units after world placement. A shift of 20 starts
        /// 20 higher and ends 60 above the original point.
        /// </summary>
        public void Initialize_ToxicScore(string numString, Vector3 pos, float posShiftY = 0f)
        {
            numberLabel = gameObject.AddTTLabel("numberLabel", Res.Arial, 20, new Vector2(0, 0), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic);
            numberLabel.text = numString;
            numberLabel.color = Color.white;
            numberLabel.fontStyle = FontStyle.Bold;
            numberLabel.effectStyle = UILabel.Effect.Outline8;
            numberLabel.effectColor = Color.red;

            transform.position = pos;
            transform.localPosition += new Vector3(0, posShiftY, 0);
            DOTween.To(() => numberLabel.alpha, x => numberLabel.alpha = x, 0f, 1.6f).OnComplete(OnComplete);
            transform.DOLocalMoveY(transform.localPosition.y + 40, 1.6f, false);
        }

        /// <summary>
        /// Same motion as the toxic score but pink with a white outline, and it lasts 2 seconds
        /// instead of 1.6.
        /// </summary>
        public void Initialize_AddShootNum(string numString, Vector3 pos, float posShiftY = 0f)
        {
            numberLabel = gameObject.AddTTLabel("numberLabel", Res.Arial, 20, new Vector2(0, 0), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic);
            numberLabel.text = numString;
            numberLabel.color = new Color(222 / 255f, 102 / 255f, 124 / 255f);
            numberLabel.fontStyle = FontStyle.Bold;
            numberLabel.effectStyle = UILabel.Effect.Outline8;
            numberLabel.effectColor = Color.white;

            transform.position = pos;
            transform.localPosition += new Vector3(0, posShiftY, 0);
            DOTween.To(() => numberLabel.alpha, x => numberLabel.alpha = x, 0f, 2f).OnComplete(OnComplete);
            transform.DOLocalMoveY(transform.localPosition.y + 40, 2f, false);
        }

        public void Initialize_BonusScore(string numString, Vector3 pos, float posShiftY = 0f)
        {
            numberLabel = gameObject.AddTTLabel("numberLabel", Res.Arial, 20, new Vector2(0, 0), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic);
            numberLabel.text = numString;
            numberLabel.color = new Color(222 / 255f, 102 / 255f, 124 / 255f);
            numberLabel.fontStyle = FontStyle.Bold;
            numberLabel.effectStyle = UILabel.Effect.Outline8;
            numberLabel.effectColor = Color.white;

            transform.position = pos;
            transform.localPosition += new Vector3(0, posShiftY, 0);
            // Both tweens wait 0.2 seconds, run 2.4 seconds and raise the label 60 units. The
            // alpha only falls to 0.8, so the label stays mostly visible until OnComplete removes
            // it at about 2.6 seconds.
            DOTween.To(() => numberLabel.alpha, x => numberLabel.alpha = x, 0.8f, 2.4f).SetDelay(0.2f).OnComplete(OnComplete);
            transform.DOLocalMoveY(transform.localPosition.y + 60, 2.4f, false).SetDelay(0.2f);
        }

        /// <summary>
        /// Deactivating hides the popup at once, because Unity's Destroy only removes the object at
        /// the end of the frame.
        /// </summary>
        public void OnComplete()
        {
            gameObject.SetActive(false);
            Destroy(gameObject);
        }
        #endregion

        #region 内部逻辑

        protected void Update()
        {
        }

        #endregion
    }
}
