/*
 * Lazily created singleton pet panel that adds a quality sprite and a lock icon to the base role
 * info view. Initialize must run before ShowPetInfoForOverride, which uses both sprites found by
 * child name in the base GUI.
 */
using GameFramework;
using UnityEngine;

public class UI_PetInfo : UI_IRoleInfo
{
    private const string GUI_PREFAB_PATH = "PetInfoGUI";

    private static UI_PetInfo _instance;
    private NGUISprite m_PetQualitySprite;
    private NGUISprite m_PetLockIconSprite;

    /// <summary>
    /// Private, so the only instance comes from Instance.
    /// </summary>
    private UI_PetInfo() : base(GUI_PREFAB_PATH)
    {
    }

    public static UI_PetInfo Instance
    {
        get
        {
            // Created on first access and then reused.
            if (_instance == null)
            {
                _instance = new UI_PetInfo();
            }
            return _instance;
        }
    }

    public override void Initialize()
    {
        base.Initialize();

        m_PetQualitySprite = NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, "PetQualitySprite");
        m_PetLockIconSprite = NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, "PetLockIconSprite");
    }

    public override void ShowPetInfoForOverride(S_PetData pPetData)
    {
        // With null data the base display is skipped too, so the panel is not changed.
        if (pPetData == null)
        {
            return;
        }

        base.ShowPetInfoForOverride(pPetData);

        S_Pet_Tmp tSPetTmp = pPetData.GetPetTmp();
        // Without a template the base fields are already updated but the quality and lock icon
        // keep their old state.
        if (tSPetTmp == null)
        {
            Debug.LogWarning("UIRole_AttrInfo.ShowPetInfo:無法取得PetID[" + pPetData.iPetID + "]的樣版");
            return;
        }

        UITools.ShowQuality(m_PetQualitySprite, tSPetTmp.emQuality, UINumberType.No3);
        
        m_PetLockIconSprite.SetVisible(pPetData.IsLocked());
    }
}
