using System.ComponentModel;

namespace Assets.Scripts.Data
{
    /// <summary>
    /// The scene themes. The names are stored in the saved data and build asset names; Default (0)
    /// uses the numbered background art.
    /// </summary>
    public enum SceneType
    {
        [Description("Default")]
        Default = 0,
        [Description("Christmas")]
        Christmas,
        [Description("Valentine")]
        Valentine
    }
}
