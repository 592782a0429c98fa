/*
 * Shows one role-attribute bonus description in a UI slot. Init caches the label and the slot's
 * starting position, SetSlotPos moves the slot sideways into one of three columns, and ShowAttr
 * looks up the bonus template and writes its effect lines to the label. Init must run first,
 * because both other methods use what it caches.
 */
using System.Collections.Generic;
using UnityEngine;

public class cUIItemEnchanceAttrInfoSlot : cUISlotBase
{
  private NGUILabel m_AttrLab;
  private Vector3 m_OrgPos;

  public void Init(GameObject RootGameObj)
  {
    this.m_RootGameObj = RootGameObj;
    this.m_AttrLab = GameFramework.NGUICustomTools.GetChild<NGUILabel>(RootGameObj, "AttrInfoLab");
    // SetSlotPos changes only x, so this saved position keeps the slot's original y and z.
    this.m_OrgPos = this.GetLocalPosition();
  }

  /// <summary>位置就設定這邊帶進來的值</summary>
  public void SetSlotPos(int PosIndex)
  {
    float num = 0.0f;
    switch (PosIndex)
    {
      case -1:
        num = -173.9f;
        break;
      case 0:
        num = 0.0f;
        break;
      case 1:
        num = 173.9f;
        break;
      // Any other index logs a warning and leaves num at 0, so the slot falls back to the centre
      // column.
      default:
        Debug.LogWarning((object) ("SetSlotPos:給的PosIndex錯誤[" + (object) PosIndex + "]"));
        break;
    }
    Vector3 orgPos = this.m_OrgPos;
    orgPos.x = num;
    this.SetPosition(orgPos);
  }

  /// <summary>顯示屬性說明</summary>
  public void ShowAttr(int RoleAttrID, bool bWriteColor)
  {
    string str = string.Empty;
    str = RoleAttrID.ToString();
    S_RoleAttrPlus_Tmp data = GameDataDB.RoleAttrPlusDB.GetData(RoleAttrID);
    if (data == null)
    {
      // When no template is found, the label keeps whatever text it had.
      Debug.LogWarning((object) ("無法取指定的RoleAttrPlusID[" + (object) RoleAttrID + "]的樣版"));
    }
    else
    {
      S_RoleAttr roleAttr = new S_RoleAttr();
      List<string> rst_EffectValueDesc = new List<string>();
      cUIShowInfo.GetRoleAttrPlusInfo(data.RoleAttr_Plus, roleAttr, rst_EffectValueDesc, false);
      str = cUIShowInfo.GetShowString(rst_EffectValueDesc, "\n", 5);
      if (bWriteColor)
        str = "[ffffff]" + str + "[-]";
      this.m_AttrLab.Text = str;
    }
  }
}
