/*
 * Red, bold, white-outlined "NEW" badge. Initialize builds the label, adds a PunchScaleShakeEff to
 * it and hides it through IsNew. After that, IsNew shows or hides the badge and SetLocalPosition
 * moves it.
 */
using Assets.Scripts.Component.Effect;
using Assets.Scripts.Util;
using UnityEngine;

namespace Assets.Scripts.Component.Element
{
    public class NewEle : MonoBehaviour
    {
        private bool _isNew = false;
        /// <summary>
        /// Both this setter and SetLocalPosition use newGo, so they need Initialize to have run
        /// first.
        /// </summary>
        public bool IsNew
        {
            get
            {
                return _isNew;
            }
            set
            {
                _isNew = value;
                if (_isNew)
                {
                    newGo.SetActive(true);
                }
                else
                {
                    newGo.SetActive(false);
                }
            }
        }

        private GameObject newGo;
        private UILabel newLabel;

        #region
        protected void Start()
        {
        }

        public void Initialize(Vector3 pos)
        {
            newLabel = this.gameObject.AddTTLabel("NewLabel", Res.Arial, 20, pos, 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            newLabel.text = Res.WordsGet("words_1", "NEW");
            newLabel.color = Color.red;
            newLabel.fontStyle = FontStyle.Bold;
            newLabel.effectStyle = UILabel.Effect.Outline8;
            newLabel.effectColor = Color.white;

            newGo =  newLabel.gameObject;

            PunchScaleShakeEff eff = newGo.AddComponent<PunchScaleShakeEff>();
            // Assigning the property rather than the field also deactivates the label, so a new
            // badge starts invisible.
            IsNew = false;
        }

        public void SetLocalPosition(Vector3 pos)
        {
            newGo.transform.localPosition = pos;
        }

        #endregion
        }
}
