/*
 * Builds and drives one level button on a level-selection screen. Initialize creates the button,
 * its number label and three hidden star sprites. Intial then binds the button to a scene and
 * level from SaveGameData, chooses a sprite set and label tint from the level's place in a block
 * of forty, and shows lit or dark stars from the level's best star count. Releasing an unlocked
 * button opens ChosePropertyPage for that level. Update runs tintScale each frame, which pulses
 * the element's scale while IsTintScale is set and otherwise holds it at 1.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using UnityEngine;

using Assets.Scripts.Util;


namespace Assets.Scripts.Component.Element
{
    public class SaveLevelEle : MonoBehaviour
    {
        public int CurSceneSerial = 1;
        public int CurSceneLevelSerial = 1;
        public SceneData CurSceneData;
        public SceneLevelData CurSceneLevelData;
        public bool IsFirst = false;
        /// <summary>
        /// Locked buttons show the locked background, hide their stars, turn off the button's auto
        /// effect and ignore release.
        /// </summary>
        public bool IsLocked = true;

        public Action SelectAction;

        private GameObject containerGo;
        public ButtonEle btnLevel;
        public UILabel levelLabel;
        public UIFont levelFont;
        public List<UI2DSprite> starSpriteList;

        /// <summary>
        /// These four sprites are refilled by Intial for the level's group and kept so lock state
        /// and star count can choose between them.
        /// </summary>
        private Sprite bgSpriteLocked;
        private Sprite bgSpriteUnLocked;
        private Sprite starDarkSprite;
        private Sprite starLightSprite;

        /// <summary>
        /// Scale currently applied by tintScale; it starts at 1 and swings between about 0.9 and
        /// 1.1 while pulsing.
        /// </summary>
        private float curScale = 1f;
        public bool IsTintScale;
        /// <summary>
        /// True while the pulse is shrinking and false while it grows, so a new pulse starts by
        /// growing.
        /// </summary>
        private bool tintScaleReduceFlag = false;

        protected void Start()
        {
        }

        /// <summary>
        /// Builds the child objects once and must precede Intial, which uses them. The background
        /// is a placeholder locked sprite until Intial replaces it, and the label and stars are
        /// parented to the button's back sprite so they move with it.
        /// </summary>
        public void Initialize(int inLevelSerial)
        {
            containerGo = gameObject.AddGo("containerGo", string.Empty);
            btnLevel = containerGo.gameObject.AddGo("btnSelectEle", string.Empty).AddComponent<ButtonEle>();
            btnLevel.Initialize(2, new Vector2(0, 0), Res.SpriteGet("choose_savelevel", "Scene_1_Locked", false), null, null, true);
            // The button's own sound is off; OnBtnSelectRelease plays the click itself, and only
            // for unlocked levels.
            btnLevel.IsPlaySound = false;
            btnLevel.OnRelease += OnBtnSelectRelease;
            // NGUI's UIDragScrollView lets a drag that starts on the button scroll the enclosing
            // scroll view instead of being taken by the button.
            btnLevel._backSprite.gameObject.AddComponent<UIDragScrollView>();

            levelLabel = btnLevel._backSprite.gameObject.AddTTLabel("starLabel", Res.Arial, 22, new Vector2(0f, 0f), 100, UILabel.Overflow.ResizeFreely);
            levelLabel.spacingX = 1;
            levelLabel.spacingY = 2;
            levelLabel.fontStyle = FontStyle.Bold;
            levelLabel.pivot = UIWidget.Pivot.Center;
            levelLabel.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            levelLabel.effectStyle = UILabel.Effect.Outline8;
            levelLabel.effectColor =  Color.grey;
            levelLabel.text = string.Empty;
            levelLabel.transform.localPosition = new Vector3(0, -4, 0);

            starSpriteList = new List<UI2DSprite>();
            // All three stars start at the origin with a placeholder sprite and hidden; Intial
            // sets their sprite, position and visibility.
            UI2DSprite starSprite_1 = btnLevel._backSprite.gameObject.AddUISprite("starSprite_1", Res.SpriteGet("choose_savelevel", "Scene_1_Star_1", false), 10);
            starSprite_1.transform.localPosition = new Vector3(0, 0, 0);
            starSprite_1.gameObject.SetActive(false);
            starSpriteList.Add(starSprite_1);
            UI2DSprite starSprite_2 = btnLevel._backSprite.gameObject.AddUISprite("starSprite_2", Res.SpriteGet("choose_savelevel", "Scene_1_Star_1", false), 10);
            starSprite_2.transform.localPosition = new Vector3(0, 0, 0);
            starSprite_2.gameObject.SetActive(false);
            starSpriteList.Add(starSprite_2);
            UI2DSprite starSprite_3 = btnLevel._backSprite.gameObject.AddUISprite("starSprite_3", Res.SpriteGet("choose_savelevel", "Scene_1_Star_1", false), 10);
            starSprite_3.transform.localPosition = new Vector3(0, 0, 0);
            starSprite_3.gameObject.SetActive(false);
            starSpriteList.Add(starSprite_3);
        }



        /// <summary>
        /// Looks up the scene and level data, so both serials must exist in SaveGameData. IsFirst
        /// and IsTintScale are reset on every call, which also stops any pulse when a button is
        /// rebound to another level.
        /// </summary>
        public void Intial(int inSceneSerial, int inSceneLevelSerial, bool inIsLocked)
        {
            CurSceneSerial = inSceneSerial;
            CurSceneLevelSerial = inSceneLevelSerial;
            CurSceneData = SaveGameData.Instance.SceneDataGet(CurSceneSerial);
            CurSceneLevelData = CurSceneData.SceneLevelDataGet(CurSceneLevelSerial);
            IsLocked = inIsLocked;

            IsFirst = false;
            btnLevel._autoEffect = false;
            IsTintScale = false;
            // Position within a block of forty levels: 0, 10, 20 and 30 are the first level of
            // each group of ten and get the large First sprites, while 1 to 9, 11 to 19 and so on
            // get the group's normal sprites. For level 23, num is 22, giving the Scene_3 normal
            // set; level 41 gives num 0, the Scene_1 First set. A serial of 0 or less makes num
            // negative, matching no branch, so the previous sprites stay.
            int num = (CurSceneLevelSerial-1) % 40;


            if (num == 0)
            {
                IsFirst = true;

                bgSpriteLocked = Res.SpriteGet("choose_savelevel", "Scene_1_First_Locked", false);
                bgSpriteUnLocked = Res.SpriteGet("choose_savelevel", "Scene_1_First_UnLocked", false);
                starDarkSprite = Res.SpriteGet("choose_savelevel", "Scene_1_First_Star_1", false);
                starLightSprite = Res.SpriteGet("choose_savelevel", "Scene_1_First_Star_2", false);

                // Locked labels get a grey outline; unlocked ones take the group's tint, and the
                // first and third groups share the same tint.
                if (IsLocked)
                {
                    levelLabel.effectColor = Color.grey;
                }
                else
                {
                    levelLabel.effectColor = new Color(0f / 255f, 35f / 255f, 134f / 255f, 1.0f);
                }
            }
            else if (num >= 1 && num <= 9)
            {
                bgSpriteLocked = Res.SpriteGet("choose_savelevel", "Scene_1_Locked", false);
                bgSpriteUnLocked = Res.SpriteGet("choose_savelevel", "Scene_1_UnLocked", false);
                starDarkSprite = Res.SpriteGet("choose_savelevel", "Scene_1_Star_1", false);
                starLightSprite = Res.SpriteGet("choose_savelevel", "Scene_1_Star_2", false);

                if (IsLocked)
                {
                    levelLabel.effectColor = Color.grey;
                }
                else
                {
                    levelLabel.effectColor = new Color(0f / 255f, 35f / 255f, 134f / 255f, 1.0f);
                }
            }

            // This chain is separate from the one above, but no two ranges overlap, so at most one
            // branch across all four groups runs.
            if (num == 10)
            {
                IsFirst = true;

                bgSpriteLocked = Res.SpriteGet("choose_savelevel", "Scene_2_First_Locked", false);
                bgSpriteUnLocked = Res.SpriteGet("choose_savelevel", "Scene_2_First_UnLocked", false);
                starDarkSprite = Res.SpriteGet("choose_savelevel", "Scene_2_First_Star_1", false);
                starLightSprite = Res.SpriteGet("choose_savelevel", "Scene_2_First_Star_2", false);

                if (IsLocked)
                {
                    levelLabel.effectColor = Color.grey;
                }
                else
                {
                    levelLabel.effectColor = new Color(191f / 255f, 31f / 255f, 13f / 255f, 1.0f);

                }
            }
            else if (num >= 11 && num <= 19)
            {
                bgSpriteLocked = Res.SpriteGet("choose_savelevel", "Scene_2_Locked", false);
                bgSpriteUnLocked = Res.SpriteGet("choose_savelevel", "Scene_2_UnLocked", false);
                starDarkSprite = Res.SpriteGet("choose_savelevel", "Scene_2_Star_1", false);
                starLightSprite = Res.SpriteGet("choose_savelevel", "Scene_2_Star_2", false);

                if (IsLocked)
                {
                    levelLabel.effectColor = Color.grey;
                }
                else
                {
                    levelLabel.effectColor = new Color(191f / 255f, 31f / 255f, 13f / 255f, 1.0f);
                }
            }

            if (num == 20)
            {
                IsFirst = true;

                bgSpriteLocked = Res.SpriteGet("choose_savelevel", "Scene_3_First_Locked", false);
                bgSpriteUnLocked = Res.SpriteGet("choose_savelevel", "Scene_3_First_UnLocked", false);
                starDarkSprite = Res.SpriteGet("choose_savelevel", "Scene_3_First_Star_1", false);
                starLightSprite = Res.SpriteGet("choose_savelevel", "Scene_3_First_Star_2", false);

                if (IsLocked)
                {
                    levelLabel.effectColor = Color.grey;
                }
                else
                {
                    levelLabel.effectColor = new Color(0f / 255f, 35f / 255f, 134f / 255f, 1.0f);
                }
            }
            else if (num >= 21 && num <= 29)
            {
                bgSpriteLocked = Res.SpriteGet("choose_savelevel", "Scene_3_Locked", false);
                bgSpriteUnLocked = Res.SpriteGet("choose_savelevel", "Scene_3_UnLocked", false);
                starDarkSprite = Res.SpriteGet("choose_savelevel", "Scene_3_Star_1", false);
                starLightSprite = Res.SpriteGet("choose_savelevel", "Scene_3_Star_2", false);

                if (IsLocked)
                {
                    levelLabel.effectColor = Color.grey;
                }
                else
                {
                    levelLabel.effectColor = new Color(0f / 255f, 35f / 255f, 134f / 255f, 1.0f);
                }
            }

            if (num == 30)
            {
                IsFirst = true;

                bgSpriteLocked = Res.SpriteGet("choose_savelevel", "Scene_4_First_Locked", false);
                bgSpriteUnLocked = Res.SpriteGet("choose_savelevel", "Scene_4_First_UnLocked", false);
                starDarkSprite = Res.SpriteGet("choose_savelevel", "Scene_4_First_Star_1", false);
                starLightSprite = Res.SpriteGet("choose_savelevel", "Scene_4_First_Star_2", false);

                if (IsLocked)
                {
                    levelLabel.effectColor = Color.grey;
                }
                else
                {
                    levelLabel.effectColor = new Color(46f / 255f, 17f / 255f, 71f / 255f, 1.0f);
                }
            }
            else if (num >= 31 && num <= 39)
            {
                bgSpriteLocked = Res.SpriteGet("choose_savelevel", "Scene_4_Locked", false);
                bgSpriteUnLocked = Res.SpriteGet("choose_savelevel", "Scene_4_UnLocked", false);
                starDarkSprite = Res.SpriteGet("choose_savelevel", "Scene_4_Star_1", false);
                starLightSprite = Res.SpriteGet("choose_savelevel", "Scene_4_Star_2", false);

                if (IsLocked)
                {
                    levelLabel.effectColor = Color.grey;
                }
                else
                {
                    levelLabel.effectColor = new Color(46f / 255f, 17f / 255f, 71f / 255f, 1.0f);
                }
            }

            // Every star is hidden first; the loop below decides their final visibility.
            for (int i = 0; i < starSpriteList.Count; i++)
            {
                UI2DSprite star = starSpriteList[i];
                star.gameObject.SetActive(false);
            }

            if (IsLocked)
            {
                btnLevel._autoEffect = false;
                btnLevel.Sprite = bgSpriteLocked;
            }
            else
            {
                btnLevel._autoEffect = true;
                btnLevel.Sprite = bgSpriteUnLocked;
            }
            btnLevel._backSprite.MakePixelPerfect();

            // First levels show the number at size 52 and the others at 26, both as the level
            // serial turned into text.
            if (IsFirst)
            {
                levelLabel.fontSize = 52;
                levelLabel.text = CurSceneLevelSerial + ""; 
            }
            else
            {
                levelLabel.fontSize = 26;
                levelLabel.text = CurSceneLevelSerial + ""; 
            }

            for (int i = 0; i < starSpriteList.Count; i++)
            {
                UI2DSprite star = starSpriteList[i];
                if (IsLocked)
                {
                    star.gameObject.SetActive(false);   
                }
                else
                {
                    star.gameObject.SetActive(true);
                }

                // Stars below MaxStarNum are lit: with a best of 2, stars 0 and 1 get the light
                // sprite and star 2 the dark one, and a value of 0 leaves all three dark.
                if (i< CurSceneLevelData.MaxStarNum)
                {
                    star.sprite2D = starLightSprite;
                }
                else
                {
                    star.sprite2D = starDarkSprite;
                }
                    
                star.MakePixelPerfect();

                // Stars sit in a downward arc of left, lower middle and right, spread wider on
                // First buttons; any index from 2 upward takes the right-hand position.
                if (i == 0)
                {
                    if (IsFirst)
                    {
                        star.transform.localPosition = new Vector3(-41.2f, -41.3f, 0);
                    }
                    else
                    {
                        star.transform.localPosition = new Vector3(-24.3f, -20.5f, 0);
                    }
                }
                else if (i == 1)
                {
                    if (IsFirst)
                    {
                        star.transform.localPosition = new Vector3(0f, -49.7f, 0);  
                    }
                    else
                    {
                        star.transform.localPosition = new Vector3(0f, -27.7f, 0);  
                    }
                }
                else
                {
                    if (IsFirst)
                    {
                        star.transform.localPosition = new Vector3(41.2f, -41.3f, 0);   
                    }
                    else
                    {
                        star.transform.localPosition = new Vector3(24.3f, -20.5f, 0);   
                    }
                }
            }
        }

        /// <summary>
        /// Registered in Initialize as the button's release handler; a locked level ignores the
        /// release entirely, including the click sound.
        /// </summary>
        private void OnBtnSelectRelease(GameObject go)
        {
            if (IsLocked)
            {
                return;
            }

            if (CommonSetting.Instance.IsSound)
            {
                AudioSource.PlayClipAtPoint(Res.AudioClips["button_click"], transform.position);
            }
            // The page is shown before Intial fills it with the scene name, scene serial and this
            // level's serial.
            ChosePropertyPage.Instance.Show(true);
            ChosePropertyPage.Instance.Intial(CurSceneData.SceneName, CurSceneData.SceneSerial, CurSceneLevelData.LevelSerial);
        }


        #region 修改显示方式

        /// <summary>
        /// Grows curScale by 0.16 per second until it reaches 1.1, then shrinks it at the same rate
        /// to 0.9, so a full swing takes 1.25 seconds. Bounds are checked after each step, so the
        /// scale can pass them by one frame's step. With IsTintScale off it snaps back to 1 once
        /// and then does nothing.
        /// </summary>
        private void tintScale()
        {
            if (!IsTintScale)
            {
                if (curScale != 1.0f)
                {
                    curScale = 1.0f;
                    transform.localScale = new Vector3(1f, 1f, 1);
                }
                return;
            }


            if (tintScaleReduceFlag)
            {
                curScale -= 0.16f * Time.deltaTime;
                transform.localScale = new Vector3(curScale, curScale, 1);
                if (curScale <= 0.9f)
                {
                    tintScaleReduceFlag = false;
                }
            }
            else
            {
                curScale += 0.16f * Time.deltaTime;
                transform.localScale = new Vector3(curScale, curScale, 1);
                if (curScale >= 1.1f)
                {
                    tintScaleReduceFlag = true;
                }
            }
        }

        #endregion

        protected void Update()
        {
            tintScale();
        }
    }
}
