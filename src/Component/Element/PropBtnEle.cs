/*
 * A prop button with a count badge. Intial places the object, creates a child "btn" carrying a
 * ButtonEle, picks a sprite by prop type, subscribes the press, drag-out and release handlers, and
 * adds a number label. SetCount then writes the count into that label and hides the whole object
 * when the count is zero or less. A press is forwarded to PressAction.
 */
using UnityEngine;
using Assets.Scripts.Util;

namespace Assets.Scripts.Component.Element
{
    public class PropBtnEle : MonoBehaviour
    {
        /// <summary>
        /// Written only by SetCount in this class.
        /// </summary>
        public int _count = 0;

        public ButtonEle buttonEle;
        public UILabel numberLabel;

        /// <summary>
        /// Invoked on press if set. If it is left null, presses do nothing.
        /// </summary>
        public System.Action PressAction;
        // Use this for initialization
        void Start()
        {
        }

        /// <summary>
        /// Must run before SetCount, because numberLabel is created here and SetCount writes to it.
        /// </summary>
        public void Intial(int type,Vector3 pos)
        {
            transform.localPosition = pos;
            buttonEle = Extension.AddGo(gameObject, "btn").AddComponent<ButtonEle>();
            // Only types 1, 3, 4, 5 and 7 call Initialize with a sprite and set half scale. The
            // remaining types skip both, but still get the handlers and the label below.
            switch (type)
            {
                case 1:
                    buttonEle.Initialize(2, new Vector2(0, 0), Res.SpriteGet("PlayScreen", "prop_bomb"));
                    // Halves the button on x and y and leaves z at 1.
                    buttonEle.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    break;
                case 2:

                    break;
                case 3:
                    buttonEle.Initialize(2, new Vector2(0, 0), Res.SpriteGet("PlayScreen", "prop_baida"));

                    buttonEle.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    break;
                case 4:
                    buttonEle.Initialize(2, new Vector2(0, 0), Res.SpriteGet("PlayScreen", "prop_lightning"));

                    buttonEle.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    break;
                case 5:
                    buttonEle.Initialize(2, new Vector2(0, 0), Res.SpriteGet("PlayScreen", "prop_iron_ball"));

                    buttonEle.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    break;
                case 6:
                    break;
                case 7:
                    buttonEle.Initialize(2, new Vector2(0, 0), Res.SpriteGet("PlayScreen", "prop_remove_same"));

                    buttonEle.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    break;
                case 8:
                    break;
                case 9:
                    break;
                case 10:
                    break;
                case 11:
                    break;
                case 12:
                    break;
            }

            // Placed after the switch so the handlers are attached for every type.
            buttonEle.OnPress += OnButtonPress;
            buttonEle.OnDragOut += OnButtonDragOut;
            buttonEle.OnRelease += OnButtonRelease;

            // The badge sits at (16.4, -16.4) relative to this object, toward the lower right.
            numberLabel = Extension.AddTTLabel(gameObject, "number", Res.Arial, 18, new Vector2(16.4f, -16.4f), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            numberLabel.text = "0";
            // In 0-255 terms this is RGB (0, 139, 243).
            numberLabel.color = new Color(0.0f, 139.0f / 255.0f, 243.0f / 255.0f);
            numberLabel.effectStyle = UILabel.Effect.Outline8;
            numberLabel.effectColor = new Color(1f, 1f, 1f);
        }

        /// <summary>
        /// A count of 0 or less hides the whole object, including the button. For example,
        /// SetCount(3) shows "3", and SetCount(0) hides it.
        /// </summary>
        public void SetCount(int count)
        {
            _count = count;
            if (_count > 0)
            {
                this.gameObject.SetActive(true);
                numberLabel.text = _count.ToString();
            }
            else
            {
                this.gameObject.SetActive(false);
                // The text is still updated while hidden, so the label is already correct when a
                // later positive count shows it again.
                numberLabel.text = _count.ToString();
            }
        }

        #region 按钮回调
        /// <summary>
        /// 按钮回调 按下
        /// </summary>
        /// <param name="go"></param>
        private void OnButtonPress(GameObject go)
        {
            // The null check means a press with no subscriber does nothing.
            if (PressAction!=null)
            {
                PressAction();
            }
        }

        /// <summary>
        /// 按钮回调 拖出
        /// </summary>
        /// <param name="go"></param>
        private void OnButtonDragOut(GameObject go)
        {
        }

        /// <summary>
        /// 按钮回调 松开
        /// </summary>
        /// <param name="go"></param>
        private void OnButtonRelease(GameObject go)
        {

        }
        #endregion
        // Update is called once per frame
        void Update()
        {

        }
    }
}
