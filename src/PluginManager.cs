/*
 * Lazily created singleton whose Init starts the game's AppsFlyer tracking through
 * GameAppsFlyerManager.
 */
using UnityEngine;

public class PluginManager {
    static PluginManager s_pluginManager;

    public static PluginManager Instance() {
        if (s_pluginManager == null) {
            s_pluginManager = new PluginManager();
        }

        return s_pluginManager;
    }

    public void Init() {
        // * 若 SDK 在 ServerTool 下相同 publish，则此处可不用初始化
        GameAppsFlyerManager.Instance.Init();
    }
}
