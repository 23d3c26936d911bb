/*
 * Shows the remaining-shot number as a label whose style warns as the count drops. Above 10 it is
 * blue with a steady white outline. From 6 to 10 the outline blinks red. At 5 or fewer the text
 * turns red and pulses in and out. SetRemainShootNum sets the text and picks the mode, and Update
 * runs both animations each frame; only the flags chosen for the current mode make either
 * animation act. Initialize must run first, because TintAlpha reads the label on every frame.
 */
using UnityEngine;
using Assets.Scripts.Util;

namespace Assets.Scripts.Component.Element
{
public class RemainShootNumEle : MonoBehaviour {
    int RemainShootNum;
    Color remainShootBubbleColor = new Color(0f, 0.545098f, 0.952941f);
    Color remainShootBubbleEffectColor = new Color(1,1,1);
    Color remainShootBubbleEffectColor1 = new Color(0.705882f, 0f, 0f);
    /// <summary>
    /// The red shared by the blinking outline and the low-count text.
    /// </summary>
    Color remainShootBubbleColor1 = new Color(0.705882f, 0f, 0f);

    UILabel RemainShootLabel;

    //描边Alpha值
    bool isOutlineAlpha;
    bool isOutlineShow;
    /// <summary>
    /// Counts down to the next outline toggle. Each toggle reloads it with the 0.6 s default.
    /// </summary>
    float outlineAlphaDelay;
    float outlineAlphaDelayDefault = 0.6f;


    //文本Alpha值
    bool isTintAlpha;
    bool isTintAlphaReduce = true;
    /// <summary>
    /// Alpha change per second, so one fade from 1 to 0 takes about 0.56 s.
    /// </summary>
    float tintAlphaSpeed = 1.8f;

    // Use this for initialization
    void Start () {
		
	}

    public void Initialize(int depth)
    {
        RemainShootLabel = Extension.AddTTLabel(gameObject, "RemainShootLabel", Res.Arial, 26, new Vector2(0,0), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
        RemainShootLabel.spacingX = 2;
        RemainShootLabel.spacingY = 2;
        RemainShootLabel.fontStyle = FontStyle.Bold;
        RemainShootLabel.pivot = UIWidget.Pivot.Center;
        RemainShootLabel.color = remainShootBubbleColor;
        RemainShootLabel.effectStyle = UILabel.Effect.Outline8;
        RemainShootLabel.effectColor = remainShootBubbleEffectColor;
        RemainShootLabel.text = string.Empty;
        RemainShootLabel.transform.localPosition = new Vector3(0, 0);
    }

    public void SetRemainShootNum(int inRemainShootNum, bool inIsLeft = false)
    {
        RemainShootNum = inRemainShootNum;
        RemainShootLabel.text = RemainShootNum.ToString();
        // With inIsLeft the number changes but the colours and animation flags stay as they were.
        if (inIsLeft)
            return;
        if (RemainShootNum > 10)
        {
            isOutlineAlpha = false;
            isTintAlpha = false;
            RemainShootLabel.color = remainShootBubbleColor;
            RemainShootLabel.effectStyle = UILabel.Effect.Outline8;
            RemainShootLabel.effectColor = remainShootBubbleEffectColor;
        }
        else if (RemainShootNum > 5 && RemainShootNum <= 10)
        {
            isOutlineAlpha = true;
            // Zeroing the delay makes the first blink toggle happen on the very next frame.
            outlineAlphaDelay = 0;
            isTintAlpha = false;
            RemainShootLabel.color = remainShootBubbleColor;
            RemainShootLabel.effectStyle = UILabel.Effect.Outline8;
            RemainShootLabel.effectColor = remainShootBubbleEffectColor1;
        }
        else
        {
            isOutlineAlpha = false;
            isTintAlpha = true;
            RemainShootLabel.color = remainShootBubbleColor1;
            RemainShootLabel.effectStyle = UILabel.Effect.None;
            RemainShootLabel.effectColor = remainShootBubbleEffectColor1;
        }
    }

    public void TintOutlineAlpha()
    {
        if (isOutlineAlpha == true)
        {
            if (outlineAlphaDelay > 0)
            {
                outlineAlphaDelay -= Time.deltaTime;
            }
            else
            {
                // Flips the outline between red Outline8 and none every 0.6 s, so one full on-off
                // cycle lasts about 1.2 s.
                outlineAlphaDelay = outlineAlphaDelayDefault;
                isOutlineShow = !isOutlineShow;
                if (isOutlineShow == true)
                {
                    RemainShootLabel.effectStyle = UILabel.Effect.Outline8;
                    RemainShootLabel.effectColor = remainShootBubbleEffectColor1;
                }
                else
                {
                    RemainShootLabel.effectStyle = UILabel.Effect.None;
                    RemainShootLabel.effectColor = remainShootBubbleEffectColor;
                }
            }
        }
    }

    public void TintAlpha()
    {
        if (isTintAlpha == true)
        {
            // Alpha bounces between 0 and 1, and isTintAlphaReduce flips at each end. The
            // direction carries over between activations.
            if (isTintAlphaReduce == true)
            {
                RemainShootLabel.alpha -= tintAlphaSpeed * Time.deltaTime;
                if (RemainShootLabel.alpha <= 0)
                {
                    RemainShootLabel.alpha = 0;
                    isTintAlphaReduce = false;
                }
            }
            else
            {
                RemainShootLabel.alpha += tintAlphaSpeed * Time.deltaTime;
                if (RemainShootLabel.alpha >= 1)
                {
                    RemainShootLabel.alpha = 1;
                    isTintAlphaReduce = true;
                }
            }
        }
        else
        {
            // Outside the low-count mode, any alpha left mid-pulse is restored to full.
            if (RemainShootLabel.alpha != 1)
                RemainShootLabel.alpha = 1;
        }
    }

    // Update is called once per frame
    void Update () {
        TintOutlineAlpha();
        TintAlpha();
	}
}
}
