// Small replacement of EasyTouch 3: Gesture, what a swipe handler receives.
public class Gesture
{
    public EasyTouch.SwipeType swipe;
}
