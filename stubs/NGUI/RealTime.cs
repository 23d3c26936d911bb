// Small replacement of NGUI: RealTime, time not affected by the time scale.
using UnityEngine;

public static class RealTime
{
    public static float time { get { return Time.realtimeSinceStartup; } }
}
