using System;
using UnityEngine;

/// <summary>
/// Stand-in for the web view that shows the free-games page: no page is shown; Show and Close
/// are noted in the player's output, and Close runs CloseAction as the web view does when its
/// page is dismissed.
/// </summary>
public class UnityWebViewManager : MonoBehaviour
{
    private static UnityWebViewManager _instance;

    public static Action CloseAction;

    public static UnityWebViewManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = new GameObject("UnityWebViewManager").AddComponent<UnityWebViewManager>();
            return _instance;
        }
    }

    public void Show()
    {
        EngineHost.Note("web view shown");
    }

    public void Close()
    {
        EngineHost.Note("web view closed");
        if (CloseAction != null)
            CloseAction();
    }
}
