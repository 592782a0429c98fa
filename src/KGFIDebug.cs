using UnityEngine;

/// <summary>
/// Logger contract: a name, Log taking either a record or a level, category and message with an
/// optional stack trace and object, and minimum-level accessors.
/// </summary>
public interface KGFIDebug
{
    string GetName();

    void Log(KGFDebug.KGFDebugLog theLog);
    void Log(KGFeDebugLevel theLevel, string theCategory, string theMessage);
    void Log(KGFeDebugLevel theLevel, string theCategory, string theMessage, string theStackTrace);
    void Log(KGFeDebugLevel theLevel, string theCategory, string theMessage, string theStackTrace, MonoBehaviour theObject);
    void SetMinimumLogLevel(KGFeDebugLevel theLevel);
    KGFeDebugLevel GetMinimumLogLevel();
}
