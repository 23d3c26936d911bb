namespace Assets.Scripts.Util
{
    /// <summary>
    /// Shared constants of the game.
    /// </summary>
    public static class GameProc
    {
        public const string Text_Empty = "";
    }
}
