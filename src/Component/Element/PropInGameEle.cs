/*
 * Builds one entry in an in-game prop list. Initial(inIndex) chooses an icon and a tip text by
 * prop index 1 to 12. It reads the remaining count and the price from GameConfig arrays at
 * Index-1. It then creates an icon with a count badge, a coin icon with a price label, and a tip
 * label under a child "PropInGame". The CoinCost setter later rewrites the price label, so it must
 * only be used after Initial.
 */
using UnityEngine;
using Assets.Scripts.Util;
using Assets.Scripts.Data;

namespace Assets.Scripts.Component.Element
{
    public class PropInGameEle : MonoBehaviour
    {
        public int Index;
        /// <summary>
        /// Read once in Initial and never refreshed by this class.
        /// </summary>
        private int count;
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
            }
        }

        private GameObject propGo;
        private Sprite iconSprite;
        private UI2DSprite icon2DSprite;
        private UILabel countLabel;
        private UI2DSprite cost2DSprite;
        private UILabel costLabel;
        private string tipContent;
        private UILabel tipLabel;

        // Use this for initialization
        void Start()
        {
        }

        /// <summary>
        /// inIndex is 1-based, because both GameConfig arrays are read at Index-1, so index 1 reads
        /// element 0. Outside the 1 to 12 branches, tipContent stays null and the tipLabel text
        /// line throws a NullReferenceException.
        /// </summary>
        public void Initial(int inIndex)
        {
            Index = inIndex;

            propGo = gameObject.AddGo("PropInGame");
            propGo.transform.localPosition = new Vector3(0, 0, 0);

            if (inIndex == 12)
            {
                iconSprite = Res.SpriteGet("PlayBuyProps", "prop_add_shoot");
                // The only tip passed through string.Format, with 5 as its argument. In every
                // branch, "|" in the word table becomes a line break.
                tipContent = string.Format(Res.WordsGet("words_1", "INFO_PROP_ADD_SHOOT").Replace("|", "\n"),5);
            }
            else if (inIndex == 9)
            {
                iconSprite = Res.SpriteGet("PlayBuyProps", "prop_prevent_toxic+");
                tipContent = Res.WordsGet("words_1", "INFO_PROP_PREVENTTOXICPLUS").Replace("|", "\n");
            }
            else if (inIndex == 8)
            {
                iconSprite = Res.SpriteGet("PlayBuyProps", "prop_prevent_toxic");
                tipContent = Res.WordsGet("words_1", "INFO_PROP_PREVENTTOXIC").Replace("|", "\n");
            }
            else if (inIndex == 11)
            {
                iconSprite = Res.SpriteGet("PlayBuyProps", "prop_prevent_water");
                tipContent = Res.WordsGet("words_1", "INFO_PROP_PREVENTWATER").Replace("|", "\n");
            }
            else if (inIndex == 10)
            {
                iconSprite = Res.SpriteGet("PlayBuyProps", "prop_prevent_autoshoot");
                tipContent = Res.WordsGet("words_1", "INFO_PROP_PREVENTAUTOSHOOT").Replace("|", "\n");
            }
            else if (inIndex == 7)
            {
                iconSprite = Res.SpriteGet("PlayBuyProps", "prop_remove_same");
                tipContent = Res.WordsGet("words_1", "INFO_PROP_REMOVESAME").Replace("|", "\n");
            }
            else if (inIndex == 1)
            {
                iconSprite = Res.SpriteGet("PlayBuyProps", "prop_bomb");
                tipContent = Res.WordsGet("words_1", "INFO_PROP_BOMB").Replace("|", "\n");
            }
            else if (inIndex == 2)
            {
                iconSprite = Res.SpriteGet("PlayBuyProps", "prop_line");
                tipContent = Res.WordsGet("words_1", "INFO_PROP_LINE").Replace("|", "\n");
            }
            else if (inIndex == 3)
            {
                iconSprite = Res.SpriteGet("PlayBuyProps", "prop_baida");
                tipContent = Res.WordsGet("words_1", "INFO_PROP_BAIDA").Replace("|", "\n");
            }
            else if (inIndex == 4)
            {
                iconSprite = Res.SpriteGet("PlayBuyProps", "prop_lightning");
                tipContent = Res.WordsGet("words_1", "INFO_PROP_LIGHTNING").Replace("|", "\n");
            }
            else if (inIndex == 5)
            {
                iconSprite = Res.SpriteGet("PlayBuyProps", "prop_iron_ball");
                tipContent = Res.WordsGet("words_1", "INFO_PROP_IRONBALL").Replace("|", "\n");
            }
            else if (inIndex == 6)
            {
                iconSprite = Res.SpriteGet("PlayBuyProps", "prop_3bubble_swap");
                tipContent = Res.WordsGet("words_1", "INFO_PROP_3BUBBLESWAP").Replace("|", "\n");
            }

            //获取该道具在关卡中还剩下的数量
            count = GameConfig.proTakeCountInGame[Index-1];
            icon2DSprite = propGo.AddUISprite( "iconSprite", iconSprite, 0, new Vector2(-52, 0));
            icon2DSprite.transform.localPosition = new Vector3(-126, 13, 0);

            //数量
            countLabel = icon2DSprite.gameObject.AddTTLabel("countLabel", Res.Arial, 20, new Vector2(0, 0), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            countLabel.fontStyle = FontStyle.Bold;
            countLabel.pivot = UIWidget.Pivot.Right;
            countLabel.color = new Color(1, 1, 1);
            countLabel.effectStyle = UILabel.Effect.Outline8;
            countLabel.effectColor = new Color(0, 0, 0, 48.0f / 255.0f);
            countLabel.text = count.ToString();
            countLabel.transform.localPosition = new Vector3(35, -35, 0);
            // The badge is shown only for counts above 1. A count of 1, 0 or less hides it.
            if (count<=1)
            {
                countLabel.gameObject.SetActive(false);
            }
            else
            {
                countLabel.gameObject.SetActive(true);
            }

            //价格
            cost2DSprite = propGo.AddUISprite( "costSprite", Res.SpriteGet("PlayBuyProps", "coin"), 0, new Vector2(-52, 0));
            cost2DSprite.transform.localPosition = new Vector3(-148, -50, 0);
            costLabel = cost2DSprite.gameObject.AddTTLabel("costLabel", Res.Arial, 22, new Vector2(0, 0), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            costLabel.fontStyle = FontStyle.Bold;
            costLabel.pivot = UIWidget.Pivot.Left;
            costLabel.color = new Color(1, 230.0f / 255.0f, 0);
            costLabel.effectStyle = UILabel.Effect.Outline8;
            costLabel.effectColor = new Color(0, 0, 0, 48.0f / 255.0f);
            // The first price comes straight from GameConfig, not from _coinCost. Setting CoinCost
            // later overwrites this text.
            costLabel.text = GameConfig.proTakePriceInGame[Index - 1].ToString();
            costLabel.transform.localPosition = new Vector3(21, -2, 0);

            //介绍
            tipLabel = propGo.AddTTLabel("tipLabel", Res.Arial, 22, new Vector2(0, 0), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            tipLabel.fontStyle = FontStyle.Bold;
            tipLabel.pivot = UIWidget.Pivot.Left;
            tipLabel.color = new Color(1, 1, 1);
            tipLabel.effectStyle = UILabel.Effect.Outline8;
            tipLabel.effectColor = new Color(0, 0, 0, 48.0f / 255.0f);
            // The tip is clamped into a 230 by 90 box, so text that does not fit is cut off rather
            // than growing the label.
            tipLabel.overflowMethod = UILabel.Overflow.ClampContent;
            tipLabel.width = 230;
            tipLabel.height = 90;
            // Strips the line breaks added earlier, so the net effect is to drop the "|"
            // separators. For example, "A|B" becomes "A\nB" and then "AB".
            tipLabel.text = tipContent.ToString().Replace("\n","");
            // The tip sits to the right of the icon, on the icon's row at y 13.
            tipLabel.transform.localPosition = new Vector3(-61, 13, 0);
        }

        // Update is called once per frame
        void Update()
        {
        }
    }
}
