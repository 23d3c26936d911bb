// Small replacement of NGUI: NGUITools (only AddWidget).
using UnityEngine;

public static class NGUITools
{
    // Adds a child object holding a new T widget, drawn above every widget already under go.
    public static T AddWidget<T>(GameObject go) where T : UIWidget
    {
        int depth = MaxDepth(go.transform, -1);
        GameObject child = new GameObject(typeof(T).Name);
        child.layer = go.layer;
        child.transform.parent = go.transform;
        child.transform.localPosition = Vector3.zero;
        child.transform.localScale = Vector3.one;
        T widget = child.AddComponent<T>();
        widget.depth = depth + 1;
        return widget;
    }

    private static int MaxDepth(Transform tr, int depth)
    {
        UIWidget w = tr.GetComponent<UIWidget>();
        if (w != null && w.depth > depth) depth = w.depth;
        for (int i = 0; i < tr.childCount; i++) depth = MaxDepth(tr.GetChild(i), depth);
        return depth;
    }
}
