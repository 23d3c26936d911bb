namespace Assets.Scripts.Component.Element
{
    /// <summary>
    /// What a bubble is doing (the spellings Breth and Disappar are the game's own).
    /// </summary>
    public enum BubbleState
    {
        Normal = 0,
        Idle,
        Move,
        Wait,
        Breth,
        Effect,
        WillFall,
        Fall,
        Down,
        Disappar
    }
}
