namespace Assets.Scripts.Component.Page
{
    /// <summary>
    /// The phase of a running game.
    /// </summary>
    public enum GameState
    {
        NULL = 0,
        Start,
        Playing,
        WillOver,
        GameOver
    }
}
