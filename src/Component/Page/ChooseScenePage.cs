/*
 * Builds and runs a scene-selection page as a lazily created singleton. On first access it lays
 * out a background, an earth element, arrows, a save-mode button, a hidden daily-challenge button
 * and a cloud. The save-mode button carries a badge, a tilted label and an animated frame sprite
 * with a circling effect. Each time the page is shown, the earth element is set up again.
 * Releasing the save-mode button opens the save-level page, and Escape returns to the home page
 * only while GameRoot exists and its current layer is "UI".
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using Assets.Scripts.Component.Element;
using Assets.Scripts;
using Assets.Scripts.Component.Effect;
using Assets.Scripts.Util;

namespace Assets.Scripts.Component.Page
{
    public class ChooseScenePage : PageBase
    {
        /// <summary>
        /// Set once by the Instance getter and returned on every later access, so Initialize runs
        /// only once per cached page.
        /// </summary>
        private static ChooseScenePage _instance;

        private UI2DSprite bg;
        private EarthEle earthEle;

        private ButtonEle buttonEleSaveModel;
        private ButtonEle buttonEleChallenge;

        public static ChooseScenePage Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }
                // The page is created under the first entry of UIRoot.list, so a UIRoot must
                // already exist before the first access. Initialize runs right away, so callers
                // never get a page without its children.
                _instance = UIRoot.list[0].gameObject.AddGo("ChooseScenePage","UI").AddComponent<ChooseScenePage>(); ;
                _instance.Initialize();
                return _instance;
            }
        }

        public override void Initialize()
        {
            // The base setup runs before any children are added, and the fields assigned below are
            // used later by Show and the release handlers.
            base.Initialize();
            bg = gameObject.AddUISprite("bg", "Background", "di");
            earthEle = gameObject.AddGo("earth").AddComponent<EarthEle>();
            earthEle.Initialize();
            earthEle.transform.localPosition = new Vector3(0, -100, 0);
            ArrowsEle arrowsEle = gameObject.AddGo("Arrows").AddComponent<ArrowsEle>();
            arrowsEle.Initialize();
            arrowsEle.transform.localPosition = new Vector3(0, 26, 0);

            //主按钮底框
            buttonEleSaveModel = gameObject.AddGo("SaveModel").AddComponent<ButtonEle>();
            buttonEleSaveModel.Initialize(12, new Vector2(0, 0), Res.SpriteGet("choose_bg", "bg_roundy"));
            buttonEleSaveModel.OnRelease += OnSaveModelRelease;
            buttonEleSaveModel.transform.localPosition = new Vector3(94, 262);

            // The badge, label and animated frame below are added under the button's back sprite
            // rather than the page, so they move with the button.
            UI2DSprite popStone = buttonEleSaveModel._backSprite.gameObject.AddUISprite("HelpTitle2DSprite", "choose_bg", "help_roundy", 30);
            popStone.pivot = UIWidget.Pivot.Center;
            popStone.transform.localPosition = new Vector3(-108, 47);

            UILabel label = buttonEleSaveModel._backSprite.gameObject.AddTTLabel("SaveModelLabel", Res.Arial, 28f);
            label.color = new Color(0.196078f, 0.741176f, 0.972549f);
            label.fontStyle = FontStyle.Bold;
            label.effectStyle = UILabel.Effect.Shadow;
            label.pivot = UIWidget.Pivot.Center;
            label.transform.localPosition = new Vector3(-12.2f, -46.2f);
            // The -18 degree rotation about z tilts the label; the text itself comes from the
            // words table.
            label.transform.localEulerAngles = new Vector3(0, 0, -18);
            label.text = Res.WordsGet("words_1", "PUZZLE_ROUNDY", true);


            //点缀
            List<Sprite> listSpRoundy = new List<Sprite>();
            // Collects the sprites roundy_0, roundy_1 and roundy_2 in index order, giving three
            // frames for FrameEle.
            for (int i = 0; i < 3; i++) {
                Sprite sp = Res.SpriteGet("choose_bg", "roundy_" + i);
                listSpRoundy.Add(sp);
            }
            FrameEle foxFrameEle= buttonEleSaveModel._backSprite.gameObject.AddGo("roundy").AddComponent<FrameEle>();
            foxFrameEle.Initialize(2 ,listSpRoundy, true);
            foxFrameEle.SpriteFrameEndDelayDefault = 4;
            foxFrameEle.SpriteFrameDelayDefault = 0.2f;
            // The offset and 0.4 scale are applied to the uiSprite's transform, not to the
            // FrameEle object's own transform.
            foxFrameEle.uiSprite.transform.localPosition = new Vector3(17, 32);
            foxFrameEle.uiSprite.transform.localScale = new Vector3(0.4f, 0.4f, 1);

            CircleEff circleEff = foxFrameEle.gameObject.AddComponent<CircleEff>();
            // The frame object's local position is read at this point and passed to CircleEff as
            // its starting position.
            circleEff.Intial(foxFrameEle.transform.localPosition, 48, 50);

            //主按钮 每日挑战
            buttonEleChallenge = gameObject.AddGo("Challenge").AddComponent<ButtonEle>();
            buttonEleChallenge.Initialize(12, new Vector2(0, 0), Res.SpriteGet("choose_bg", "daily_challenge"));
            buttonEleChallenge.OnRelease += OnChallengeRelease;
            buttonEleChallenge.transform.localPosition = new Vector3(-166, 166);
            buttonEleChallenge.transform.localScale = new Vector3(0.9f,0.9f,1);
            // The button is fully built and wired but starts inactive, so it is neither drawn nor
            // released until something activates it.
            buttonEleChallenge.gameObject.SetActive(false);

            //动画
            UpDownEff upDownEff = buttonEleChallenge.gameObject.AddComponent<UpDownEff>();
            // Integer Random.Range excludes the upper bound, so the fourth argument is a whole
            // number from -12 to 11, chosen once per page build.
            upDownEff.Intial(buttonEleChallenge.transform.localPosition, 6, 12, Random.Range(-12, 12), 1);


            //云朵
            UI2DSprite cloudSprite = gameObject.AddUISprite("Cloud", "choose_bg", "cloud_01", 30);
            // With a TopLeft pivot, (-240, 400) places the cloud's top-left corner, not its
            // centre.
            cloudSprite.pivot = UIWidget.Pivot.TopLeft;
            cloudSprite.transform.localPosition = new Vector3(-240, 400);
            

        }

        public override void Show(bool dispaly)
        {
            base.Show(dispaly);
            // Only showing does extra work: earthEle.Intial runs on every show, while hiding just
            // goes to the base class.
            if (dispaly)
            {
                earthEle.Intial();
            }
            else
            {
            }
        }

        private void OnBackRelease(GameObject go) 
        {
            // If GameRoot.Instance is null or its layer is not "UI", the release does nothing.
            if (GameRoot.Instance != null && GameRoot.Instance.CurLayer == "UI")
            {
                HomePage.Instance.Show(true);
            }
        }

        private void OnSaveModelRelease(GameObject go)
        {
            ChooseSaveLevelPage.Instance.Show(true);
        }

        private void OnChallengeRelease(GameObject go)
        {

        }

        protected override void Update()
        {
            base.Update();
            // Update polls Escape once per frame; it opens HomePage under the same GameRoot check
            // as OnBackRelease.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (GameRoot.Instance != null && GameRoot.Instance.CurLayer == "UI")
                {
                    HomePage.Instance.Show(true);
                }
            }
        }

    }
}
