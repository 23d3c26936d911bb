using System;
using UnityEngine;

namespace Assets.Scripts.Util
{
    /// <summary>
    /// Helpers that build the UI tree: child objects, NGUI sprites and labels, scroll views and
    /// touch triggers. Every new child sits at local (0,0,0) with scale 1 under its parent and takes
    /// the given layer, or the parent's layer when none is given.
    /// </summary>
    public static class Extension
    {
        #region AddGo
        public static GameObject AddGo(this GameObject parent, string name, string layer = "")
        {
            return AddGo(parent, new GameObject(name), name, layer);
        }

        public static GameObject AddGo(this UnityEngine.Component parent, string name, string layer = "")
        {
            return AddGo(parent.gameObject, name, layer);
        }

        /// <summary>
        /// Puts an existing object (callers pass a fresh Instantiate of a prefab) under parent,
        /// renamed, active, at local (0,0,0) with scale 1.
        /// </summary>
        public static GameObject AddGo(this GameObject parent, GameObject child, string name, string layer = "")
        {
            child.name = name;
            child.transform.parent = parent.transform;
            child.transform.localPosition = Vector3.zero;
            child.transform.localScale = Vector3.one;
            child.layer = string.IsNullOrEmpty(layer) ? parent.layer : LayerMask.NameToLayer(layer);
            child.SetActive(true);
            return child;
        }

        public static GameObject AddGo(this UnityEngine.Component parent, GameObject child, string name, string layer = "")
        {
            return AddGo(parent.gameObject, child, name, layer);
        }
        #endregion

        #region AddUISprite
        public static UI2DSprite AddUISprite(this GameObject go, string name)
        {
            return AddUISprite(go, name, (Sprite)null, 0, default(Vector2), true);
        }

        public static UI2DSprite AddUISprite(this GameObject go, string name, Sprite sprite, int depth = 0, Vector2 pos = default(Vector2), bool makePixelPerfect = true)
        {
            UI2DSprite uiSprite = go.AddGo(name).AddComponent<UI2DSprite>();
            uiSprite.sprite2D = sprite;
            uiSprite.depth = depth;
            uiSprite.transform.localPosition = pos;
            if (makePixelPerfect)
                uiSprite.MakePixelPerfect();
            return uiSprite;
        }

        public static UI2DSprite AddUISprite(this GameObject go, string name, string atlas, string spriteName, int depth = 0, Vector2 pos = default(Vector2), bool makePixelPerfect = true)
        {
            return AddUISprite(go, name, Res.SpriteGet(atlas, spriteName), depth, pos, makePixelPerfect);
        }

        public static UI2DSprite AddUISprite(this UnityEngine.Component parent, string name, string atlas, string spriteName, int depth = 0, Vector2 pos = default(Vector2), bool makePixelPerfect = true)
        {
            return AddUISprite(parent.gameObject, name, atlas, spriteName, depth, pos, makePixelPerfect);
        }

        public static UI2DSprite AddUISprite(this GameObject go, string name, string atlas, string spriteName, int depth, Vector2 pos, UIWidget.Pivot pivot, bool makePixelPerfect = true)
        {
            UI2DSprite uiSprite = AddUISprite(go, name, atlas, spriteName, depth, pos, makePixelPerfect);
            uiSprite.pivot = pivot;
            return uiSprite;
        }

        /// <summary>
        /// A nine-sliced sprite of the given size; border (left, bottom, right, top) is the part of
        /// the image that does not stretch.
        /// </summary>
        public static UI2DSprite AddUISprite(this GameObject go, string name, string atlas, string spriteName, int depth, Vector2 pos, Vector4 border, Vector2 size, bool makePixelPerfect = true)
        {
            UI2DSprite uiSprite = AddUISprite(go, name, atlas, spriteName, depth, pos, makePixelPerfect);
            uiSprite.border = border;
            uiSprite.type = UIBasicSprite.Type.Sliced;
            uiSprite.width = Mathf.RoundToInt(size.x);
            uiSprite.height = Mathf.RoundToInt(size.y);
            return uiSprite;
        }

        public static UI2DSprite AddUISprite(this GameObject go, string name, string atlas, string spriteName, int depth, Vector2 pos, Vector4 border, Vector2 size, UIWidget.Pivot pivot)
        {
            UI2DSprite uiSprite = AddUISprite(go, name, atlas, spriteName, depth, pos, border, size, false);
            uiSprite.pivot = pivot;
            return uiSprite;
        }
        #endregion

        #region Labels
        /// <summary>
        /// A label drawn with a true-type font. The size is rounded to whole points.
        /// </summary>
        public static UILabel AddTTLabel(this GameObject go, string name, Font font, float fontSize, Vector2 pos = default(Vector2), int width = 100,
            UILabel.Overflow overflow = UILabel.Overflow.ResizeFreely, NGUIText.Alignment alignment = NGUIText.Alignment.Automatic, UIWidget.Pivot pivot = UIWidget.Pivot.Center)
        {
            UILabel label = NewLabel(go, name, fontSize, pos, width, overflow, alignment, pivot);
            label.trueTypeFont = font;
            return label;
        }

        public static UILabel AddTTLabel(this GameObject go, string name, Font font, float fontSize, Vector2 pos, UIWidget.Pivot pivot)
        {
            return AddTTLabel(go, name, font, fontSize, pos, 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, pivot);
        }

        /// <summary>
        /// A label drawn with a bitmap font (the score and combo digits).
        /// </summary>
        public static UILabel AddBMLabel(this GameObject go, string name, UIFont font, float fontSize, Vector2 pos = default(Vector2), int width = 100,
            UILabel.Overflow overflow = UILabel.Overflow.ResizeFreely, NGUIText.Alignment alignment = NGUIText.Alignment.Automatic)
        {
            UILabel label = NewLabel(go, name, fontSize, pos, width, overflow, alignment, UIWidget.Pivot.Center);
            label.bitmapFont = font;
            return label;
        }

        private static UILabel NewLabel(GameObject go, string name, float fontSize, Vector2 pos, int width,
            UILabel.Overflow overflow, NGUIText.Alignment alignment, UIWidget.Pivot pivot)
        {
            UILabel label = go.AddGo(name).AddComponent<UILabel>();
            label.fontSize = Mathf.RoundToInt(fontSize);
            label.transform.localPosition = pos;
            label.width = width;
            label.height = label.fontSize;
            label.overflowMethod = overflow;
            label.alignment = alignment;
            label.pivot = pivot;
            return label;
        }
        #endregion

        #region Scroll view, collider and triggers
        /// <summary>
        /// Makes the object a scroll view: a soft-clipped panel of the given size, centred on it,
        /// and a vertical UIScrollView (callers read it from the object or from the panel);
        /// returns the panel, where the list items go.
        /// </summary>
        public static UIPanel AddScrollView(this GameObject go, Vector2 size, int depth)
        {
            UIPanel panel = go.AddComponent<UIPanel>();
            panel.depth = depth;
            panel.clipping = UIDrawCall.Clipping.SoftClip;
            panel.baseClipRegion = new Vector4(0, 0, size.x, size.y);
            go.AddComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
            return panel;
        }

        /// <summary>
        /// NGUI gives the widget a box collider so it can be touched; touches here are tested against
        /// the widget rectangle itself, but callers size the collider, so a BoxCollider2D is added.
        /// </summary>
        public static T AddCollider<T>(this T widget) where T : UnityEngine.Component
        {
            if (widget.gameObject.GetComponent<BoxCollider2D>() == null)
                widget.gameObject.AddComponent<BoxCollider2D>();
            return widget;
        }

        public static T AddClickTrigger<T>(this T widget, EventDelegate onClick) where T : UnityEngine.Component
        {
            Add(Trigger(widget).onClick, onClick);
            return widget;
        }

        public static T AddPressReleaseTrigger<T>(this T widget, EventDelegate onPress, EventDelegate onRelease) where T : UnityEngine.Component
        {
            UIEventTrigger trigger = Trigger(widget);
            Add(trigger.onPress, onPress);
            Add(trigger.onRelease, onRelease);
            return widget;
        }

        public static T AddPressDragOutReleaseTrigger<T>(this T widget, EventDelegate onPress, EventDelegate onDragOut, EventDelegate onRelease) where T : UnityEngine.Component
        {
            UIEventTrigger trigger = Trigger(widget);
            Add(trigger.onPress, onPress);
            Add(trigger.onDragOut, onDragOut);
            Add(trigger.onRelease, onRelease);
            return widget;
        }

        private static UIEventTrigger Trigger(UnityEngine.Component widget)
        {
            UIEventTrigger trigger = widget.AddCollider().gameObject.GetComponent<UIEventTrigger>();
            return trigger != null ? trigger : widget.gameObject.AddComponent<UIEventTrigger>();
        }

        private static void Add(System.Collections.Generic.List<EventDelegate> list, EventDelegate del)
        {
            if (del != null)
                list.Add(del);
        }
        #endregion

        public static Sprite SpriteGet(this string atlas, string spriteName, bool flag = false)
        {
            return Res.SpriteGet(atlas, spriteName, flag);
        }

        /// <summary>
        /// The text of the member's [Description] attribute, or the member name without one.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            System.Reflection.FieldInfo field = value.GetType().GetField(value.ToString());
            System.ComponentModel.DescriptionAttribute attribute = field == null ? null
                : (System.ComponentModel.DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(System.ComponentModel.DescriptionAttribute));
            return attribute != null ? attribute.Description : value.ToString();
        }
    }
}
