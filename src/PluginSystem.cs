using UnityEngine;

/// <summary>
/// Calls static methods on an Android Java plugin class and passes the current Unity activity as
/// the context.
/// </summary>
public static class PluginSystem
{
    public static void OpenWebBrowser(string WebPath)
    {
        // Android uses the Java plugin; other platforms open the URL through Unity.
#if UNITY_ANDROID
        DoAndroidOpenWebBrowser(WebPath);
#else
        Application.OpenURL(WebPath);
#endif
    }

    private static void DoAndroidOpenWebBrowser(string WebPath)
    {
            AndroidJavaClass PlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject ActivityContext = PlayerClass.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaClass pluginClass =  new AndroidJavaClass("tw.com.nortano.p1paymentsdk.MainActivity");
            pluginClass.CallStatic("OpenWebBrowser", ActivityContext , WebPath);
    }
    private static void DoiOSOpenWebBrowser(string WebPath)
    {
    }


    public static void OpenGooglePlay(string BundleID)
    {
            AndroidJavaClass PlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject ActivityContext = PlayerClass.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaClass pluginClass =  new AndroidJavaClass("tw.com.nortano.p1paymentsdk.MainActivity");
            pluginClass.CallStatic("OpenGooglePlay" , ActivityContext , BundleID);
    }

    public static void OpeniTunes(string AppID)
    {
    }
}
