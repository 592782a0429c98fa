/*
 * Drives one daily-target treasure chest widget. Init binds the icon, light, percent label and
 * button under the given object, places it where the placeholder sprite was and picks the chest
 * record at position m_index in DTTreasureDB. RefreshUI then draws the chest from that record and
 * the role system's state: closed and gray until the finish percent reaches the record's Percent,
 * closed and lit once claimable, open once received. Init must run before RefreshUI or any click,
 * since both read the bound widgets and the chosen record.
 */
using GameFramework;
using System;
using UnityEngine;

//每日目標寶箱屬性
public class cUIDailyTargetTreasure
{
    /// <summary>
    /// Added to the zero-based index to form the one-based number in the chest sprite names.
    /// </summary>
    private const int START_TREASURE_NUMBER = 1;
    private NGUISprite m_icon;
    private NGUISprite m_light;
    private NGUILabel m_PercentLabel;
    
    private int m_index;
    private S_DTTreasure_Tmp m_treasure;
    private GameObject m_gameObject;

    public cUIDailyTargetTreasure() { }

    public void Init(GameObject gameObject, int index, NGUISprite treasureSprite)
    {
        m_gameObject = gameObject;
        m_index = index;
        //重置父物件之座標，以方便計算座標
        Vector3 newPos = treasureSprite.GetGameObject().transform.localPosition;
        // Copies the placeholder's local position so the chest sits where the placeholder was; the
        // icon also takes the placeholder's width and height.
        m_gameObject.transform.localPosition = new Vector3(newPos.x, newPos.y, newPos.z);
        m_icon = NGUICustomTools.GetChild<NGUISprite>(m_gameObject, "Icon");
        m_icon.GetUISprite().width = (int)treasureSprite.GetWidth();
        m_icon.GetUISprite().height = (int)treasureSprite.GetHeight();
        m_light = NGUICustomTools.GetChild<NGUISprite>(m_gameObject, "Light");
        m_PercentLabel = NGUICustomTools.GetChild<NGUILabel>(m_gameObject, "PercentNameLabel");
        NGUIButton treasureButton = NGUICustomTools.GetChild<NGUIButton>(m_gameObject, "Button");
        treasureButton.OnClickCallBack = OnClickGetReward;

        // Rewinds the table's cursor and reads records in order; the loop stops right after
        // reading position m_index, so index 2 keeps the third record, and an index past the end
        // keeps the last record read.
        GameDataDB.DTTreasureDB.ResetByOrder();
        for (int i = 0; i < GameDataDB.DTTreasureDB.GetDataSize(); i++)
        {
            m_treasure = GameDataDB.DTTreasureDB.GetDataByOrder();
            if (i == m_index)
            {
                break;
            }
        }

        SetIconOpen(false);
    }

    public void RefreshUI()
    {
        m_PercentLabel.Text = string.Format("{0}%", m_treasure.Percent);

        if (IsReceived())
        {
            m_light.SetVisible(false);
            SetIconOpen(true);
        }
        else
        {
            SetIconOpen(false);
            m_light.SetVisible(CanReceive());
            m_icon.SetColor(CanReceive() ? Color.white : Color.gray);
        }
    }

    public void ShowRewardUI()
    {
        //顯示獎勵
        UI_ShowGiftBox.Instance.ShowDailyTargetTreasureInfo(m_treasure, m_icon, true);
    }

    //-----------------------------------------------------------------------
    //功能函式
    //-----------------------------------------------------------------------
    void OnClickGetReward(NGUIElement Element, System.Object UserData)
    {
        // The order of checks matters: a chest below its percent only shows the preview (false
        // flag), and the server request is sent only when the chest is claimable and not yet
        // received.
        if (!CanReceive())
        {
            //條件尚未達成，顯示獎勵提示畫面
            UI_ShowGiftBox.Instance.ShowDailyTargetTreasureInfo(m_treasure, m_icon, false);
            return;
        }
        if (IsReceived())
        {
            Debug.Log(string.Format("OnclickGetReward treasure is already received."));            
            return;
        }

        Project1App.RoleSys().RequestDailyTargetTreasure(m_index);
    }

    private bool CanReceive()
    {
        if (m_treasure == null)
        {
            UnityEngine.Debug.LogWarning(string.Format("DTTreasureDB:無法取得 index:{0} 的樣版", m_index));
            return false;
        }
        int finishPercent = Project1App.RoleSys().GetDailyTargetTreasureFinishPercent();
        // Example: a finish percent of 60 against a record Percent of 50 is claimable; 40 is not.
        return (finishPercent >= m_treasure.Percent);
    }

    bool IsReceived()
    {
        return Project1App.RoleSys().IsDailyTargetTreasureReceived(m_index);
    }

    private void SetIconOpen(bool isOpen)
    {
        if (isOpen)
        {
            // Index 0 gives "box1-b" here and "box1-a" in the closed branch.
            m_icon.SetSpriteName(string.Format("box{0}-b", m_index + START_TREASURE_NUMBER));
        }
        else
        {
            m_icon.SetSpriteName(string.Format("box{0}-a", m_index + START_TREASURE_NUMBER));
        }
    }
}
