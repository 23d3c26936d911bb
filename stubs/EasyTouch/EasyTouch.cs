// Small replacement of EasyTouch 3: only the swipe-end gesture, raised from the mouse pointer (button 0) when it goes
// down and comes up again after moving more than 40 px, mostly sideways (left or right swipes only).
using UnityEngine;

public class EasyTouch : MonoBehaviour
{
    public delegate void SwipeEndHandler(Gesture gesture);

    public enum SwipeType { Left, Right }

    private const float MinSwipe = 40f;

    private static EasyTouch instance;
    private static SwipeEndHandler swipeEnd;

    // Subscribing makes sure a watching instance exists.
    public static event SwipeEndHandler On_SwipeEnd
    {
        add
        {
            if (instance == null) new GameObject("EasyTouch").AddComponent<EasyTouch>();
            swipeEnd += value;
        }
        remove { swipeEnd -= value; }
    }

    private bool down;
    private Vector3 start;

    private void Awake()
    {
        instance = this;
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            down = true;
            start = Input.mousePosition;
        }
        if (down && Input.GetMouseButtonUp(0))
        {
            down = false;
            Vector3 d = Input.mousePosition - start;
            float ax = System.Math.Abs(d.x);
            if (ax >= System.Math.Abs(d.y) && ax > MinSwipe && swipeEnd != null)
                swipeEnd(new Gesture { swipe = d.x < 0 ? SwipeType.Left : SwipeType.Right });
        }
    }
}
