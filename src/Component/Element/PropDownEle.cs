/*
 * A selectable prop slot inside a scrollable list. Initial builds a child "PropDown" holding a
 * background sprite that passes drags on to the scroll view, a ButtonEle whose release calls
 * Select, and a coin icon with a cost label. Initial must run before CoinCost is set or SetSprite
 * is called, because the widgets they touch are created there.
 */
using UnityEngine;
using Assets.Scripts.Util;

namespace Assets.Scripts.Component.Element
{
    public class PropDownEle : MonoBehaviour
    {
        /// <summary>
        /// Passed back through Select so the listener knows which slot was chosen.
        /// </summary>
        public int Index;

        private int _coinCost;
        public int CoinCost
        {
            get
            {
                return _coinCost;
            }
            set
            {
                _coinCost = value;
                costLabel.text = _coinCost.ToString();
                // A negative cost hides both the coin icon and the label, while 0 stays visible.
                // The setter never reactivates them, so a slot hidden by -1 stays hidden even if
                // it is later given a cost of 5.
                if (CoinCost < 0)
                {

                    costSprite.gameObject.SetActive(false);
                    costLabel.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Receives Index and, from this class, always false.
        /// </summary>
        public System.Action<int,bool> Select;

        private GameObject propGo;
        private GameObject btnGo;
        private ButtonEle btnEle;
        private GameObject costGo;
        private UI2DSprite costSprite;
        private UILabel costLabel;

        // Use this for initialization
        void Start()
        {

        }

        public void Initial()
        {
            propGo = gameObject.AddGo("PropDown");
            propGo.transform.localPosition = new Vector3(0, 10, 0);
            //道具ICON
            var btnBg = propGo.AddUISprite("UISprite", null, 2, new Vector2(0, -14));
            btnBg.GetComponent<UIWidget>().width = 140;
            btnBg.GetComponent<UIWidget>().height = 150;
            // Lets drags that start on the background scroll the enclosing list instead of being
            // swallowed.
            btnBg.gameObject.AddComponent<UIDragScrollView>().AddCollider(); ;

            btnGo = propGo.AddGo("btnGo");
            btnEle = btnGo.AddComponent<ButtonEle>();
            btnEle.Initialize(4, new Vector2(0, 0), Res.SpriteGet("Protack", "btn_line1"));
            // Sound is turned off for this button.
            btnEle.IsPlaySound = false;
            btnEle.OnRelease += OnBtnRelease;
            // The button's back sprite also forwards drags, so the whole slot can be scrolled.
            btnEle._backSprite.gameObject.AddComponent<UIDragScrollView>();

            costGo = propGo.AddGo("costGo");
            costSprite = costGo.AddUISprite("icon", Res.SpriteGet("Protack", "jinbi"), 0, new Vector2(-52, 0));
            costSprite.transform.localPosition = new Vector3(-5, -68);
            costLabel = costGo.AddTTLabel("costLabel", Res.Arial, 22, new Vector2(0, 0), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            costLabel.fontStyle = FontStyle.Bold;
            costLabel.pivot = UIWidget.Pivot.Left;
            costLabel.color = new Color(1, 230.0f /255.0f , 0);
            costLabel.effectStyle = UILabel.Effect.Outline8;
            costLabel.effectColor = new Color(0, 0, 0, 48.0f / 255.0f);
            // The text shown until CoinCost is assigned.
            costLabel.text = "12";
            costLabel.transform.localPosition = new Vector3(2.0f, -68.0f);
        }

        public void SetSprite(Sprite inSprite)
        {
            btnEle.Sprite = inSprite;
        }

        /// <summary>
        /// Selection fires on release, not on press, and only when a listener is attached.
        /// </summary>
        private void OnBtnRelease(GameObject go)
        {
            if (Select!=null)
            {
                Select(Index,false);
            }
        }

        // Update is called once per frame
        void Update()
        {
        }
    }
}
