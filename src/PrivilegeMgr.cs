public enum Privileat
{
    DOUBLE_COINS
}

/// <summary>
/// Privileges bought by the player. None can be owned in this build, so Has is always false.
/// </summary>
public class PrivilegeMgr
{
    private static PrivilegeMgr _instance;

    public static PrivilegeMgr Instance
    {
        get { return _instance ?? (_instance = new PrivilegeMgr()); }
    }

    public bool Has(Privileat privilege)
    {
        return false;
    }
}
