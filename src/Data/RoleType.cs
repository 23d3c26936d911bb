namespace Assets.Scripts.Data
{
    /// <summary>
    /// The playable animals. The names are stored in the saved data and build asset and text keys;
    /// Reindeer (0) has the row-0 skill.
    /// </summary>
    public enum RoleType
    {
        Reindeer = 0,
        Roundy,
        Hippo,
        Zebra,
        Elephants,
        Lion
    }
}
