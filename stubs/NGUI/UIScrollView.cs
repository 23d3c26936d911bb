// Small replacement of NGUI: UIScrollView, keeping its settings (no dragging is simulated).
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical }

    public Movement movement = Movement.Horizontal;
    public float momentumAmount = 35f;

    public void ResetPosition()
    {
    }

    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
    }
}
