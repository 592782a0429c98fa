/*
 * Lazily created singleton loading screen that passes its NGUI prefab path to the UI_IOnLoading
 * base. The constructor is private, so callers reach it through Instance.
 */
using UnityEngine;

public class UI_OnLoadingTW : UI_IOnLoading
{
    private const string GUI_PREFAB_PATH = "Characters/NGUI/OnLoadingTWGUI";

    private static UI_OnLoadingTW _instance = null;

    private UI_OnLoadingTW()
        : base(GUI_PREFAB_PATH)
    {

    }

    public static UI_OnLoadingTW Instance
    {
        get
        {
            // The first read creates the object, and later reads return that same object.
            if (_instance == null)
            {
                _instance = new UI_OnLoadingTW();
            }
            return _instance;
        }
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();
    }

}
