/*
 * Builds and drives one leaderboard row from a ScoreData. Initialize creates a 480×74 background,
 * a bottom divider, the rank label with a star for ranks 1 to 3, an avatar slot, and the name and
 * score labels. UpdateScore rewrites those same widgets in place. Pressing the background
 * highlights the row, and dragging out or releasing restores the normal look. A row marked as the
 * player's own ignores all three touch events and keeps its own colour.
 */
using Assets.Scripts.Util;
using Soomla;
using Soomla.Store;
using Soomla.Profile;
using System;
using System.Globalization;
using UnityEngine;

namespace Assets.Scripts.Component.Element
{
    public class LeaderboardEle : MonoBehaviour
    {
        /// <summary>
        /// Set only by Initialize when isMe is true. While it is set, the press, drag-out and
        /// release handlers return without touching any colour.
        /// </summary>
        public bool IsMe;

        /// <summary>
        /// Kept so the touch handlers can read the rank when they choose between the top-three and
        /// normal colours.
        /// </summary>
        public ScoreData Score;

        #region 颜色值

        private static readonly Color NormalColor = new Color(1, 1, 1);
        /// <summary>
        /// Used both for the divider line and as the background highlight while the row is pressed.
        /// </summary>
        private static readonly Color LightColor = new Color(0.41568628f, 0.7529412f, 1.0313725f);//#6AC0FF
        private static readonly Color MeColor = new Color(0.47058824f, 0.79607844f, 0.11764706f);//78CB1E

        private static readonly Color TopFontColor = new Color(0.70980394f, 0.32156864f, 0.8039216f);//B552CD
        /// <summary>
        /// Its alpha matches the 0.6313726 that the code writes to rankLabel.alpha for ranks
        /// outside the top three.
        /// </summary>
        private static readonly Color NormalRankFontColor = new Color(0, 0, 0, 0.6313726f);//000
        private static readonly Color NormalNameFontColor = new Color(0, 0, 0, 0.6313726f);//000
        private static readonly Color NormalScoreFontColor = new Color(0, 0, 0, 0.41568628f);//000000

        private static readonly Color SelectFontColor = new Color(1f, 1f, 1f);//FFF

        #endregion

        #region 试图对象

        private UI2DSprite bg;
        private UI2DSprite bgBottom;

        private UILabel rankLabel;
        private UI2DSprite rankUISprite;

        private UI2DSprite avatarSprite;
        private UILabel nameLabel;

        private UILabel scoreLabel;
        #endregion

        #region
        protected void Start()
        {

        }

        public void Initialize(ScoreData score, bool isMe = false)
        {
            int rank = score.rank;
            Score = score;

            bg = this.gameObject.AddUISprite("bgMask", "TRoot", "white10_10", 0, new Vector2(0, 0), new Vector2(0, 0), new Vector2(480, 74), false);
            // The row reacts to touch only through this background. The handlers below swap
            // colours on press, drag-out and release.
            bg.AddPressDragOutReleaseTrigger(new EventDelegate(this.OnPressed), new EventDelegate(this.OnDragOuted), new EventDelegate(this.OnReleased));

            // UIDragScrollView passes drags on the row to its enclosing NGUI scroll view. The
            // collider is what lets the background receive touches at all.
            bg.gameObject.AddComponent<UIDragScrollView>().AddCollider();
            if (isMe)
            {
                IsMe = isMe;
                bg.color = MeColor;
            }

            bgBottom = this.gameObject.AddUISprite("bgBottom", "TRoot", "white10_10", 0, new Vector2(0, 0), new Vector2(0, 0), new Vector2(480, 2), false);
            bgBottom.color = LightColor;
            bgBottom.pivot = UIWidget.Pivot.Bottom;
            // The row is 74 high, so its bottom edge sits at -37. With a bottom pivot, -37 + 1
            // starts the 2-pixel divider one unit above that edge.
            bgBottom.transform.localPosition = new Vector3(0, -37 + 1, 0);

            rankLabel = this.gameObject.AddTTLabel("RankLabel", Res.Arial, 32, new Vector2(0, 0), UIWidget.Pivot.Center);
            rankLabel.fontStyle = FontStyle.Bold;
            rankLabel.pivot = UIWidget.Pivot.Center;
            rankLabel.color = Color.black;
            rankLabel.text = score.rank.ToString(System.Globalization.CultureInfo.InvariantCulture);
            rankLabel.transform.localPosition = new Vector3(-206, 0 - 2.1f, 0);

            // Ranks 1 to 3, and any rank of 0 or below, take TopFontColor and show the star.
            if (rank <= 3)
            {
                rankLabel.color = TopFontColor;
            }
            else
            {
                rankLabel.color = NormalRankFontColor;
            }

            rankUISprite = this.gameObject.AddUISprite("rankUISprite", "leaderboard", "star", 2, new Vector2(0, 0), false);
            rankUISprite.gameObject.transform.localPosition = new Vector3(-186 - 0.5f, 15 - 0.1f, 0);
            if (rank <= 3)
            {
                rankUISprite.gameObject.SetActive(true);
            }
            else
            {
                rankUISprite.gameObject.SetActive(false);
            }

            // This black 65×65 square is the avatar's parent, so the 64×64 default avatar and any
            // downloaded texture are drawn over it and move with it.
            UI2DSprite bgMask = this.gameObject.AddUISprite("bgMask", "TRoot", "white10_10", 0, new Vector2(-124, 2), new Vector2(0, 0), new Vector2(65, 65), false);
            bgMask.color = new Color(0, 0, 0, 1);
            bgMask.transform.localPosition = new Vector3(-124 - 3.4f, 2 + 0, 0);

            avatarSprite = bgMask.gameObject.AddUISprite("AvatarSprite", "TRoot", "defaultAvatar", 2, new Vector2(0, 0), false);
            avatarSprite.width = 64;
            avatarSprite.height = 64;

            // userId is split on ':' and must give exactly two parts. For "facebook:12345" the
            // provider matches Facebook case-insensitively, so the avatar for 12345 is requested.
            // Any other provider, a missing colon, or extra colons leave the default avatar.
            if (!string.IsNullOrEmpty(score.userId))
            {
                string[] providerArray = score.userId.Split(new char[] { ':' });
                if( providerArray.Length == 2)
                {
                    string ProviderString = providerArray[0];
                    string ProviderUserId = providerArray[1];

                    if (string.Equals(ProviderString, Provider.FACEBOOK.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        // The callback can run after the row is gone. Unity's == treats a
                        // destroyed object as null, so the check drops the texture in that case.
                        // Otherwise a UITexture showing the downloaded image is added on top of
                        // the default avatar at the same 64×64 size.
                        Social.CacheAvatar(Provider.FACEBOOK, ProviderUserId, delegate (String profileId, Texture2D avatar)
                        {
                            if (avatarSprite == null)
                            {
                                return;
                            }
                            UITexture texture = NGUITools.AddWidget<UITexture>(avatarSprite.gameObject);
                            texture.material = new Material(Shader.Find("Unlit/Transparent Colored"))
                            {
                                mainTexture = avatar
                            };

                            UIWidget widget = texture.GetComponent<UIWidget>();
                            widget.height = widget.width = 64;
                        });
                    }
                }
            }
        
            nameLabel = this.gameObject.AddTTLabel("NameLabel", Res.Arial, 20, new Vector2(-88, 0), UIWidget.Pivot.Left);
            nameLabel.fontStyle = FontStyle.Normal;
            nameLabel.pivot = UIWidget.Pivot.Left;
            nameLabel.color = NormalNameFontColor;
            nameLabel.text = score.playerName;
            nameLabel.transform.localPosition = new Vector3(-88 + 7.6f, 0, 0);

            // With a right pivot, the score's right edge stays at x 213.8 and longer numbers grow
            // to the left.
            scoreLabel = this.gameObject.AddTTLabel("ScoreLabel", Res.Arial, 24, new Vector2(200, 0), UIWidget.Pivot.Right);
            scoreLabel.fontStyle = FontStyle.Normal;
            scoreLabel.color = NormalScoreFontColor;
            scoreLabel.text = score.score.ToString(System.Globalization.CultureInfo.InvariantCulture);
            scoreLabel.transform.localPosition = new Vector3(200 + 13.8f, 0, 0);
        }

        /// <summary>
        /// Changes the label texts, the rank text, colour and alpha, and the star. isMe is ignored.
        /// </summary>
        public void UpdateScore(ScoreData score, bool isMe = false)
        {
            // Needs Initialize to have run, since every widget written here is created there.
            // Score is replaced first so later touch handlers see the new rank. The background
            // colour and IsMe keep the values Initialize gave them.
            Score = score;
            rankLabel.text = score.rank.ToString(System.Globalization.CultureInfo.InvariantCulture);
            if (Score.rank <= 3)
            {
                rankLabel.color = TopFontColor;
                rankLabel.alpha = 1f;
                rankUISprite.gameObject.SetActive(true);
            }
            else
            {
                rankLabel.color = NormalRankFontColor;
                rankLabel.alpha = 0.6313726f;
                rankUISprite.gameObject.SetActive(false);
            }

            nameLabel.text = score.playerName;
            scoreLabel.text = score.score.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Highlights the row with a LightColor background and every label in SelectFontColor,
        /// which is opaque white.
        /// </summary>
        void OnPressed()
        {
          if(IsMe)
            {
                return;
            }

            bg.color = LightColor;
            if (Score.rank <= 3)
            {
                rankLabel.alpha = 1f;
                rankLabel.color = SelectFontColor;
            }
            else
            {
                rankLabel.alpha = 0.6313726f;
                rankLabel.color = SelectFontColor;
            }
            nameLabel.color = SelectFontColor;
            scoreLabel.color = SelectFontColor;
        }


        /// <summary>
        /// Undoes OnPressed when the finger leaves the row. The background goes back to NormalColor
        /// and each label to its normal colour for this rank.
        /// </summary>
        void OnDragOuted()
        {
            if (IsMe)
            {
                return;
            }

            bg.color = NormalColor;
            if (Score.rank <= 3)
            {
                rankLabel.alpha = 1f;
                rankLabel.color = TopFontColor;
            }
            else
            {
                rankLabel.alpha = 0.6313726f;
                rankLabel.color = NormalRankFontColor;
            }
            nameLabel.color = NormalNameFontColor;
            scoreLabel.color = NormalScoreFontColor;
        }

        /// <summary>
        /// Same restore as OnDragOuted, run when the press ends over the row.
        /// </summary>
        void OnReleased()
        {
            if (IsMe)
            {
                return;
            }

            bg.color = NormalColor;
            if (Score.rank <= 3)
            {
                rankLabel.alpha = 1f;
                rankLabel.color = TopFontColor;
            }
            else
            {
                rankLabel.alpha = 0.6313726f;
                rankLabel.color = NormalRankFontColor;
            }
            nameLabel.color = NormalNameFontColor;
            scoreLabel.color = NormalScoreFontColor;
        }
    }
    #endregion
}
