/*
 * Base class for popups. It keeps a static stack of open popups whose last entry is on top, gives
 * each shown popup an NGUI panel drawn above the one beneath it, and keeps
 * GameRoot.Instance.CurLayer and CurPop pointing at the top popup, or at the UI layer when none is
 * open. Subclasses call Initialize once and then Show; Close removes the entry and hands focus to
 * the next popup down. Escape closes only the current popup, and at most once per frame across all
 * popups.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Component.Popup
{
    public abstract class Pop : MonoBehaviour
    {
        /// <summary>
        /// Shared stack of open popups; the last element is the topmost.
        /// </summary>
        public static List<Pop> PopList;
        public bool IsInitialize;

        public UIPanel Panel;

        public delegate void CloseDelegate();

        /// <summary>
        /// Showup resets this to null, so a callback has to be assigned after Show to run on the
        /// next Close.
        /// </summary>
        public CloseDelegate DoCloseDelegate;

        public bool _autoClose = true;

        /// <summary>
        /// Shared by all popups, so one Escape press closes only one of them.
        /// </summary>
        protected static int _escapeHandledFrame = -1;

        protected Pop()
        {
        }

        /// <summary>
        /// Creates PopList on first use. Showup and Close dereference it, so Initialize must run
        /// before either of them.
        /// </summary>
        public virtual void Initialize()
        {
            if (IsInitialize) return;
            IsInitialize = true;

            if (PopList == null) PopList = new List<Pop>();

            Panel = gameObject.AddComponent<UIPanel>();
            // Base values for the lowest popup. Showup overwrites them relative to the popup
            // below.
            Panel.renderQueue = UIPanel.RenderQueue.StartAt;
            Panel.startingRenderQueue = 6000;
            Panel.depth = 10;
        }

        public virtual void Show(bool autoClose = true)
        {
            _autoClose = autoClose;
            Showup(autoClose);
        }

        public virtual void Showup(bool autoClose = true)
        {
            _autoClose = autoClose;
            //先关掉弹出窗口队列里排序靠前的全部POP
            if (_autoClose && PopList != null && PopList.Count > 0)
            {
                // Iterates from the end because each Close removes its entry from PopList, which
                // shifts the later indices.
                for (var i = PopList.Count - 1; i >= 0; i--)
                {
                    var popA = PopList[i];
                    popA.Close();
                }
            }

            //若_PopList中包含本身则先移除
            if (PopList.Contains(this))
                PopList.Remove(this);

            //然后在PopList的末尾为本Pop设置优先级
            if (PopList.Count > 0)
            {
                // Places this popup 10 above the current top in both render queue and depth. For
                // example, a top at 6000/10 gives 6010/20 here, and another popup after it gets
                // 6020/30.
                Panel.startingRenderQueue = PopList[PopList.Count - 1].Panel.startingRenderQueue + 10;
                Panel.depth = PopList[PopList.Count - 1].Panel.depth + 10;
                PopList.Add(this);
            }
            else
            {
                Panel.startingRenderQueue = 6000;
                Panel.depth = 10;
                PopList.Add(this);
            }

            //更改POP的状态
            gameObject.SetActive(true);
            GameRoot.Instance.CurLayer = "POP";
            GameRoot.Instance.CurPop = this;
            DoCloseDelegate = null;
        }

        public virtual void Close()
        {
            //Close方法一旦被调用，从POP优先级队列中剔除本Pop
            if (PopList.Contains(this))
                PopList.Remove(this);
            gameObject.SetActive(false);
            // Invoked after the popup is removed and deactivated, so the callback sees it already
            // closed.
            if (DoCloseDelegate != null) DoCloseDelegate();

            //将优先级队列的头一个Pop设置为CurPop，若是没有CurPop的话
            //把CurLayer设置为UI层。
            if (PopList.Count > 0)
            {
                GameRoot.Instance.CurLayer = "POP";
                GameRoot.Instance.CurPop = PopList[PopList.Count - 1];
            }
            else
            {
                GameRoot.Instance.CurLayer = "UI";
                GameRoot.Instance.CurPop = null;
            }
        }

        protected virtual void Update()
        {
            //当此Pop是当前活动的，并且用户按下键盘上的“esc”键调用Close方法。
            if (Input.GetKeyDown(KeyCode.Escape) && GameRoot.Instance.CurPop == this && _escapeHandledFrame != Time.frameCount)
            {
                // Records the frame first, so the popup that becomes CurPop after this Close
                // ignores the same key press in this frame.
                _escapeHandledFrame = Time.frameCount;
                Close();
            }
        }
    }
}
