namespace Assets.Scripts.Data
{
    /// <summary>
    /// The shooters (batteries); the names are stored in the saved data.
    /// </summary>
    public enum BatteryType
    {
        bt1,
        bt2,
        bt3,
        bt4,
        bt5
    }
}
