/*
 * Base for full-screen pages: a static CurPage keeps at most one page shown, and Show moves a page
 * on screen or parks it off screen and deactivates it.
 */
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Component.Page
{
    public abstract class PageBase : MonoBehaviour
    {
        private static PageBase _curPage;
        public static PageBase CurPage
        {
            get { return _curPage; }
            // Setting a new page hides the previous one first.
            set
            {
                if (_curPage != null) _curPage.Show(false);
                _curPage = value;
            }
        }

        public virtual void Initialize() {}
        public virtual void Show(bool dispaly)
        {
            if (dispaly)
            {
                if (CurPage != this)
                {
                    // The setter below also hides the outgoing page, so it gets Show(false) twice.
                    if (CurPage != null)
                        CurPage.Show(false);
                    CurPage = this;
                }
                gameObject.transform.localPosition = new Vector3(0, 0);
                gameObject.SetActive(true);
            }
            else
            {
                // Clears every DOTween tween in the game, not just this page's.
                DOTween.Clear();
                // Parks the page two design widths to the right before deactivating it.
                gameObject.transform.localPosition = new Vector3(UIRoot.list[0].manualWidth * 2, UIRoot.list[0].manualHeight * 0);
                gameObject.SetActive(false);
            }
        }
        public bool IsActive()
        {
            return gameObject.activeSelf;
        }

        protected virtual void Update() { }
    }
}
