/*
 * Lazily created singleton loading screen that passes its NGUI prefab path to the UI_IOnLoading
 * base. The constructor is private, so callers reach it through Instance.
 */
using UnityEngine;

public class UI_OnLoadingCN : UI_IOnLoading
{
    private const string GUI_PREFAB_PATH = "Characters/NGUI/OnLoadingCNGUI";

    private static UI_OnLoadingCN _instance = null;

    private UI_OnLoadingCN()
        : base(GUI_PREFAB_PATH)
    {

    }

    public static UI_OnLoadingCN Instance
    {
        get
        {
            // The first read creates the object, and later reads return that same object.
            if (_instance == null)
            {
                _instance = new UI_OnLoadingCN();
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
