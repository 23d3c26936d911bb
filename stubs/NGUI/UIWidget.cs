// Small replacement of NGUI: UIWidget, a rectangle of the UI with a depth, pivot, size and colour (nothing is drawn).
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public int depth;
    public Pivot pivot = Pivot.Center;
    public int width = 100;
    public int height = 100;
    public Color color = Color.white;
    public Vector4 border;
    public Material material;

    // Fraction of the size left/below of the position: (0,0) bottom-left .. (1,1) top-right.
    public Vector2 pivotOffset
    {
        get
        {
            float x = pivot == Pivot.TopLeft || pivot == Pivot.Left || pivot == Pivot.BottomLeft ? 0f
                : pivot == Pivot.TopRight || pivot == Pivot.Right || pivot == Pivot.BottomRight ? 1f : 0.5f;
            float y = pivot == Pivot.BottomLeft || pivot == Pivot.Bottom || pivot == Pivot.BottomRight ? 0f
                : pivot == Pivot.TopLeft || pivot == Pivot.Top || pivot == Pivot.TopRight ? 1f : 0.5f;
            return new Vector2(x, y);
        }
    }
}
