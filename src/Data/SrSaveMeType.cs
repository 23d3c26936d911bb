namespace Assets.Scripts.Data
{
    /// <summary>
    /// Why a save-Roundy game offers the save-me popup.
    /// </summary>
    public enum SrSaveMeType
    {
        None,
        Drown,
        NoShootBubble,
        Poisoned
    }
}
