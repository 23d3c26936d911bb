using UnityEngine;

/// <summary>
/// Stand-in for the cloud save service: there is no cloud, so UpAllLocal only notes the upload
/// it would make; the data stays in the local save.
/// </summary>
public class CloudData
{
    private static CloudData _instance;

    public static CloudData Instance
    {
        get { return _instance ?? (_instance = new CloudData()); }
    }

    public void UpAllLocal()
    {
        EngineHost.Note("cloud upload skipped (no cloud service)");
    }
}
