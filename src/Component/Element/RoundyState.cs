namespace Assets.Scripts.Component.Element
{
    /// <summary>
    /// The character's animation state. Idle is its normal state; the game also calls it Normal
    /// and Nomal, so both name the same value.
    /// </summary>
    public enum RoundyState
    {
        Idle = 0,
        Normal = Idle,
        Nomal = Idle,
        Nervous,
        Throw,
        NervousThrow,
        Win,
        Fail
    }
}
