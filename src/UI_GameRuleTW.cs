/*
 * Singleton game-rule window that uses its own prefab path and otherwise takes all of its behavior
 * from UI_IGameRule.
 */
using UnityEngine;

public class UI_GameRuleTW : UI_IGameRule
{
    const string GUI_PREFAB_PATH = "GameRuleTWGUI";
    private static UI_GameRuleTW _instance = null;
    public static UI_GameRuleTW Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_GameRuleTW();
            }
            return _instance;
        }
    }

    private UI_GameRuleTW() : base(GUI_PREFAB_PATH)
    {
    }

    public override void Initialize()
    {
        base.Initialize();
    }
}
