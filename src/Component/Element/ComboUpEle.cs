/*
 * Shows a short-lived combo popup. Initialize places it and builds a combo sprite, a bitmap-font
 * multiplier label and a score label below them. Set picks one of three colour themes, writes the
 * combo and score, and centres the row. It then tweens the popup in, floats it up and destroys it.
 * Set must follow Initialize, and each instance is used only once because it destroys itself.
 */
using UnityEngine;
using Assets.Scripts.Util;
using Assets.Scripts.Data;
using DG.Tweening;

namespace Assets.Scripts.Component.Element
{
	public class ComboUpEle : MonoBehaviour
	{
		#region Field

		public GameObject comboLeftGo;
		public UI2DSprite comboLeft2DSprite;
		
		public GameObject comboRightGo;
		public UILabel comboRightLabel;
		
		public GameObject comboScoreGo;
		public UILabel comboScoreLabel;

		#endregion

		#region Unity Function

		protected void Start()
		{

		}

		public void Initialize(Vector3 pos)
		{
			this.transform.position = pos;

			comboLeft2DSprite = gameObject.AddUISprite("comboLeftGo","PlayScreen","combo_1",120);
			comboLeft2DSprite.pivot = UIWidget.Pivot.Left;
			comboLeftGo = comboLeft2DSprite.gameObject;
			
			comboRightLabel = gameObject.AddBMLabel("comboRightGo",Res.UIFonts["combo_1_1"],26);
			comboRightLabel.text = "x0";
			comboRightLabel.spacingX = -1;
			comboRightLabel.pivot = UIWidget.Pivot.Left;
			comboRightGo = comboRightLabel.gameObject;
			
			comboScoreLabel = gameObject.AddTTLabel("comboScoreGo", Res.Arial, 26, new Vector2(0, -38));
			comboScoreLabel.depth = 120;
			comboScoreLabel.text = "+0";
			comboScoreLabel.spacingX = 2;
			comboScoreLabel.fontStyle = FontStyle.Bold;
			comboScoreLabel.effectStyle = UILabel.Effect.Outline8;
			comboScoreLabel.color =new Color(0.949f, 0.603f, 0.172f);
			comboScoreLabel.effectColor =new Color(0.937f, 0.992f, 0.882f);
			comboScoreGo = comboScoreLabel.gameObject;
		}
		
		public void Set(int combo, int comboScore)
		{
			// The integer overload of Random.Range excludes its upper bound, so this yields 1, 2
			// or 3, one per theme.
			int comboRandom = Random.Range(1,4);
			
			switch (comboRandom)
			{
				case 1:
					comboLeft2DSprite.sprite2D = Res.SpriteGet("PlayScreen","combo_1");
					comboRightLabel.bitmapFont = Res.UIFonts["combo_1_1"];
					comboScoreLabel.color =new Color(0.949f, 0.603f, 0.172f);
					comboScoreLabel.effectColor =new Color(0.937f, 0.992f, 0.882f);
					break;
				case 2:
					comboLeft2DSprite.sprite2D = Res.SpriteGet("PlayScreen","combo_2");
					comboRightLabel.bitmapFont = Res.UIFonts["combo_2_1"];
					comboScoreLabel.color =new Color(0.529f, 0.796f, 0f);
					comboScoreLabel.effectColor =new Color(0.937f, 0.992f, 0.882f);
					break;
				case 3:
					comboLeft2DSprite.sprite2D = Res.SpriteGet("PlayScreen","combo_3");
					comboRightLabel.bitmapFont = Res.UIFonts["combo_3_1"];
					comboScoreLabel.color = new Color(0.69411f, 0.22353f, 0.61176f);
					comboScoreLabel.effectColor =new Color(0.996f, 0.956f, 0.956f);
					break;
				default:
					comboLeft2DSprite.sprite2D = Res.SpriteGet("PlayScreen","combo_1");
					comboRightLabel.bitmapFont = Res.UIFonts["combo_1_1"];
					comboScoreLabel.color =new Color(0.949f, 0.603f, 0.172f);
					comboScoreLabel.effectColor =new Color(0.937f, 0.992f, 0.882f);
					break;
			}

			comboRightLabel.text = "x" + combo.ToString();

			comboScoreLabel.text = "+" + comboScore.ToString();
			
			// Both widgets use a left pivot, so the row is centred by putting its left edge at
			// minus half the total width. For example, a 100-wide sprite and a 60-wide label give
			// a width of 160: the sprite goes at -80 and the label at -80 + 100 + 4 = 24, which
			// leaves a 4-unit gap.
			var width = comboLeft2DSprite.width + comboRightLabel.width;

			comboLeft2DSprite.transform.localPosition = new Vector3(-0.5f * width, 0, 0);
			comboRightLabel.transform.localPosition = new Vector3(-0.5f * width + comboLeft2DSprite.width + 4, 0, 0);

			// The popup starts from zero scale so DOScale can grow it to full size over 0.4 s.
			transform.localScale = new Vector3(0f, 0f, 1f);
			
			transform.DOScale(new Vector3(1f, 1f, 1f), 0.4f);
			// The 40-unit rise starts 0.2 s in and lasts 1.2 s, so the popup is removed about 1.4
			// s after Set.
			transform.DOLocalMoveY(transform.localPosition.y + 40f, 1.2f).SetDelay(0.2f).OnComplete(OnComplete);
			
		}

		public void OnComplete()
		{
			gameObject.SetActive(false);
			Destroy(gameObject);
		}

		protected void Update()
		{

		}

		#endregion
	}
}
