/*
 * Spinning loading indicator. Initialize creates a container holding the loadingIcon sprite at the
 * given position. Setting IsLoading shows or hides that container, and Update rotates it while
 * loading.
 */
using Assets.Scripts.Util;
using UnityEngine;

namespace Assets.Scripts.Component.Element
{
    /// <summary>
    /// 加载效果类
    /// </summary>
    public class LoadingEle : MonoBehaviour
    {
        private bool _isLoading = false;
        /// <summary>
        /// The setter touches loadingGo, so Initialize must run before IsLoading is first assigned.
        /// </summary>
        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                _isLoading = value;
                if (_isLoading)
                {
                    loadingGo.SetActive(true);
                }
                else
                {
                    loadingGo.SetActive(false);
                }
            }
        }

        private GameObject loadingGo;

        #region
        protected void Start()
        {
        }

        public void Initialize(Vector3 pos)
        {
            this.loadingGo = this.gameObject.AddGo("loadingGo", "");
            UI2DSprite loadingSp = loadingGo.AddUISprite("UISprite", Res.SpriteGet("TRoot", "loadingIcon"), 120, pos);
        }
        #endregion

        protected void Update()
        {
            if (_isLoading)
            {
                // -360 degrees per second about z is one full turn each second, whatever the frame
                // rate.
                loadingGo.transform.localEulerAngles += new Vector3(0, 0, -360 * Time.deltaTime);
            }
        }
    }
}
