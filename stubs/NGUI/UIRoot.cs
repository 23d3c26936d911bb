// Small replacement of NGUI: UIRoot, the top of a UI tree, scaling its transform so one UI unit is one screen pixel.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();

    public int manualWidth = 480;
    public int manualHeight = 800;

    protected virtual void Awake()
    {
        list.RemoveAll(r => r == null);
        list.Add(this);
        UpdateScale();
    }

    protected virtual void Update()
    {
        UpdateScale();
    }

    private void UpdateScale()
    {
        float s = 2f / manualHeight;
        transform.localScale = new Vector3(s, s, s);
    }
}
