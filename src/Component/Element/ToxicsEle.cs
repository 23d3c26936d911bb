/*
 * Sets up a fan of six ToxicEle pulses from this object's first six children, each turned 25
 * degrees further and started 0.1 s later, so the pulses ripple around the fan; SetDepth then
 * passes one depth to all of them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.Component.Element
{
    public class ToxicsEle : MonoBehaviour
    {
        const int ToxicEffectCount=6;
        List<GameObject> ToxicList;


        protected void Start()
        {

        }


        public void Initialize()
        {
            ToxicList = new List<GameObject>();
            for (int i = 0; i < ToxicEffectCount; i++)
            {
                // Needs at least six children, ordered as the fan should run; with fewer, GetChild
                // throws.
                GameObject go = this.gameObject.transform.GetChild(i).gameObject;
                ToxicEle toxicEle = go.GetComponent<ToxicEle>();
                toxicEle.Initialize();
                go.transform.localEulerAngles = new Vector3(0, 0, -25 * i);
                toxicEle.PeriodTime = 1f;
                toxicEle.DelayUpdateTime = 0.1f * i ;


                ToxicList.Add(go);
            }
        }

        public void SetDepth(int depth)
        {
            for (int i = 0; i < ToxicList.Count; i++)
            {
                GameObject go = ToxicList[i];
                ToxicEle ele = go.GetComponent<ToxicEle>();
                ele.SetDepth(depth);
            }
        }


        protected void Update()
        {

        }
    }
}
