// Small replacement of NGUI: UICamera, the touch delivery. Nothing polls the pointer here: the player calls
// Press/Move/Release with the object found by HitTest, and the object's UIEventTrigger lists are run.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    private static GameObject pressed;
    private static bool draggedOut;

    public static void Press(GameObject go)
    {
        pressed = go;
        draggedOut = false;
        UIEventTrigger t = Trigger(go);
        if (t != null) EventDelegate.Execute(t.onPress);
    }

    // Releases the currently pressed object, if any: runs onRelease, then onClick unless the press was dragged out.
    public static void Release()
    {
        GameObject go = pressed;
        pressed = null;
        if (go == null) return;
        bool click = !draggedOut;
        draggedOut = false;
        UIEventTrigger t = Trigger(go);
        if (t == null) return;
        EventDelegate.Execute(t.onRelease);
        if (click) EventDelegate.Execute(t.onClick);
    }

    // Pointer moved while held: the pressed object gets a drag-out once the pointer leaves its rectangle.
    public static void Move(Vector3 screenPos)
    {
        if (pressed == null || draggedOut) return;
        UIWidget w = pressed.GetComponent<UIWidget>();
        if (w != null && Contains(w, screenPos)) return;
        draggedOut = true;
        UIEventTrigger t = Trigger(pressed);
        if (t != null) EventDelegate.Execute(t.onDragOut);
    }

    // Top-most visible object with a UIEventTrigger whose widget rectangle holds the point.
    public static GameObject HitTest(Vector3 screenPos)
    {
        GameObject best = null;
        int bestPanel = int.MinValue, bestDepth = int.MinValue;
        var stack = new List<Transform>();
        foreach (GameObject root in EngineHost.Roots) stack.Add(root.transform);
        var order = new List<Transform>();
        while (stack.Count > 0)
        {
            Transform tr = stack[stack.Count - 1];
            stack.RemoveAt(stack.Count - 1);
            if (!tr.gameObject.activeInHierarchy) continue;
            order.Add(tr);
            for (int i = tr.childCount - 1; i >= 0; i--) stack.Add(tr.GetChild(i));
        }
        foreach (Transform tr in order)
        {
            UIEventTrigger t = tr.GetComponent<UIEventTrigger>();
            if (t == null || !t.enabled) continue;
            UIWidget w = tr.GetComponent<UIWidget>();
            if (w == null || !Contains(w, screenPos) || !IsVisible(tr.gameObject)) continue;
            int panel = PanelDepth(tr);
            if (panel > bestPanel || (panel == bestPanel && w.depth >= bestDepth))
            {
                best = tr.gameObject;
                bestPanel = panel;
                bestDepth = w.depth;
            }
        }
        return best;
    }

    public static bool IsVisible(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        for (Transform tr = go.transform; tr != null; tr = tr.parent)
        {
            UIRect r = tr.GetComponent<UIRect>();
            if (r != null && r.alpha <= 0.001f) return false;
        }
        return true;
    }

    // Screen corners (min x, min y, max x, max y) of a widget, from its size, pivot and the transforms up to the root
    // (position, scale and z rotation); the camera maps world (0,0) to the screen centre, Screen.height/2 pixels per unit.
    private static Vector4 ScreenRect(UIWidget w)
    {
        Vector2 po = w.pivotOffset;
        float x0 = -po.x * w.width, y0 = -po.y * w.height;
        Vector3 a = ToScreen(ToWorld(w.transform, new Vector3(x0, y0, 0f)));
        Vector3 b = ToScreen(ToWorld(w.transform, new Vector3(x0 + w.width, y0 + w.height, 0f)));
        Vector3 c = ToScreen(ToWorld(w.transform, new Vector3(x0, y0 + w.height, 0f)));
        Vector3 d = ToScreen(ToWorld(w.transform, new Vector3(x0 + w.width, y0, 0f)));
        return new Vector4(System.Math.Min(System.Math.Min(a.x, b.x), System.Math.Min(c.x, d.x)),
            System.Math.Min(System.Math.Min(a.y, b.y), System.Math.Min(c.y, d.y)),
            System.Math.Max(System.Math.Max(a.x, b.x), System.Math.Max(c.x, d.x)),
            System.Math.Max(System.Math.Max(a.y, b.y), System.Math.Max(c.y, d.y)));
    }

    private static Vector3 ToWorld(Transform tr, Vector3 p)
    {
        for (; tr != null; tr = tr.parent)
        {
            Vector3 s = tr.localScale;
            float x = p.x * s.x, y = p.y * s.y;
            double r = tr.localEulerAngles.z * System.Math.PI / 180.0;
            float cos = (float)System.Math.Cos(r), sin = (float)System.Math.Sin(r);
            Vector3 l = tr.localPosition;
            p = new Vector3(x * cos - y * sin + l.x, x * sin + y * cos + l.y, p.z * s.z + l.z);
        }
        return p;
    }

    private static bool Contains(UIWidget w, Vector3 p)
    {
        Vector4 r = ScreenRect(w);
        return p.x >= r.x && p.x <= r.z && p.y >= r.y && p.y <= r.w;
    }

    private static Vector3 ToScreen(Vector3 world)
    {
        return new Vector3(world.x * Screen.height / 2f + Screen.width / 2f, world.y * Screen.height / 2f + Screen.height / 2f, 0f);
    }

    internal static int PanelDepth(Transform tr)
    {
        for (; tr != null; tr = tr.parent)
        {
            UIPanel p = tr.GetComponent<UIPanel>();
            if (p != null) return p.depth;
        }
        return 0;
    }

    private static UIEventTrigger Trigger(GameObject go)
    {
        return go == null ? null : go.GetComponent<UIEventTrigger>();
    }
}
