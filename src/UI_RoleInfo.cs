/*
 * Lazily created singleton for the role information panel, built from the RoleInfoGUI prefab; its
 * behaviour comes from UI_IRoleInfo, and Initialize only forwards to the base.
 */
using UnityEngine;

using GameFramework;

//角色資訊 UI
public class UI_RoleInfo : UI_IRoleInfo
{
    private const string			GUI_PREFAB_PATH = "RoleInfoGUI";

    private static UI_RoleInfo		_instance;

    // Helper class
    //Singleton:
    private UI_RoleInfo()
        : base(GUI_PREFAB_PATH)
    {

    }

    public static UI_RoleInfo Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_RoleInfo();
            }

            return _instance;
        }
    }

    // Functions
    //override:GameCharacter

    //實例化(Awake也會使用)
    public override void Initialize()
    {
        base.Initialize();


    }

} //end of class UI_RoleInfo
