/*
 * Works out when to schedule the game's local push notifications and hands each one to
 * LocalNotificationSystem with a fixed ID from ENUM_LocalNotificationType.
 * SetNotificationForAllNeed walks the push types the player has turned on and calls the matching
 * scheduler. Each scheduler computes seconds from now (AP refill, next AP award hour, campaign
 * end, lottery cooldowns, pet training finish) and skips anything not in the future.
 * CancelAllNotification clears every declared ID. Two values come from outside: the AP cooldown
 * deadline through SetAPColdDown and the limited-time campaign ID through SetCompaignID.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LocalNotificationData
{
    /// <summary>
    /// Values are passed as the unique notification IDs for both scheduling and cancelling. The
    /// PetTrainingFinish entries are consecutive, so a training list index can be added to the
    /// first one.
    /// </summary>
    public enum ENUM_LocalNotificationType
    {
        APFull					= 100,
        APAward					= 200,
        LimitTimeCompaignOpen	= 300,
        StoneFreeLotto_ItemMall = 400,
        StoneFreeLotto_Friend	= 401,
        PetFreeLotto_ItemMall	= 500,
        PetFreeLotto_Friend		= 501,
        PetTrainingFinish1		= 600,
        PetTrainingFinish2		= 601,
        PetTrainingFinish3		= 602,

        MAX                     = 603,
    }

    //<理智體力計時器的結束時間>
    private DateTime				m_APDeadlineTime		= new DateTime(1970, 1, 1, 0, 0, 0, 0);
    //<限時活動的圖文ID>
    private int						m_LimitTimeCompaignID   = -1;


    /// <summary>
    /// Returns at once when the master push switch is off. Otherwise it checks each type index from
    /// 0 to 5 against its own setting, and indices with no case do nothing.
    /// </summary>
    public void SetNotificationForAllNeed()
    {
        if (UI_SystemSoundSetting.Instance.GetPushNotificationOn() == false)
            return;

        for (int i = 0; i < 6; ++i)
        {
            if (UI_PushNotificationSetting.Instance.GetPushNotificationOn((ENUM_PushNotificationType)i) == false)
                continue;

            switch ((ENUM_PushNotificationType)i)
            {
                case ENUM_PushNotificationType.APFull:
                    this.NotificationForAPFull();
                    break;
                case ENUM_PushNotificationType.APAward:
                    this.NotificationForAPAward();
                    break;
                case ENUM_PushNotificationType.LimitTimeCompaignOpen:
                    this.NotificationForLimitTimeCompaignOpen();
                    break;
                case ENUM_PushNotificationType.StoneFreeLotto:
                    this.NotificationForStoneFreeLotto();
                    break;
                case ENUM_PushNotificationType.PetFreeLotto:
                    this.NotificationForPetFreeLotto();
                    break;
                case ENUM_PushNotificationType.PetTrainingFinish:
                    this.NotificationForPetTrainingFinish();
                    break;
                default:
                    break;
            }
        }
    }
    public void CancelAllNotification()
    {
        // Iterates every declared value, MAX included, so all fixed IDs from 100 up to 603 are
        // cancelled whatever was scheduled.
        foreach (ENUM_LocalNotificationType emType in Enum.GetValues(typeof(ENUM_LocalNotificationType)))
        {
            Project1App.instance.LocalNotificationSys.CancelNotification((int)emType);
        }
    }

    //<理智體力已滿可以叫醒玩家>
    public void NotificationForAPFull()
    {
        if (Project1App.RoleSys() == null)
            return;
        C_RoleDataEx pRoleData = Project1App.RoleSys().GetRoleData();
        if (pRoleData == null)
            return;

        //<取得目前能充值的量>
        int SP_Left = 100 - pRoleData.GetAPSP();
        //<取得目前還需要等待的時間>
        int SP_RefreshLeft = GetAPColdDownTime();
        // Example: AP 97 with 120 s left on the current refill gives SP_Left 3, reduced to 2
        // because the running refill covers one point, so the alert fires after 120 + 2 × 300 =
        // 720 s. With no refill running, the negative remainder becomes 0 and each missing point
        // costs 300 s.
        if (SP_RefreshLeft > 0)
        {
            //< -1秒後才要通知(下面重新補值會+上 一分鐘 + 零秒的部分)>
            SP_Left--;
        }
        else
        {
            //< 系列過程將會回傳負數 這裡重新賦值 0秒>
            SP_RefreshLeft = 0; 
        }
        //<已經補滿的話, 不用提醒>
        if (SP_Left < 0)
            return;

        //<換算體力補完需要的秒數>
        int SP_RefreshLeft_second = SP_RefreshLeft + SP_Left * (60 * 5);

        // Zero means AP is already at 100 with no refill pending, so nothing is scheduled.
        if (SP_RefreshLeft_second <= 0)
            return;

        string msg = GameDataDB.StrID(1450);
        Project1App.instance.LocalNotificationSys.AddNotification(Project1App.instance.GetGameTileName(), msg, SP_RefreshLeft_second, (int)ENUM_LocalNotificationType.APFull);
    }
    //<體力灌溉已經到時間可以提醒玩家>
    public void NotificationForAPAward()
    {
        // Schedules for the next of the fixed 12:00, 18:00 and 21:00 server-time marks on the same
        // day. For example, at 14:30 the target is 18:00 and the delay is 12600 s. From 21:00 on,
        // AimTime stays zero and nothing is scheduled.
        TimeSpan AimTime = new TimeSpan(0, 0, 0);
        DateTime DateNow = Project1App.instance.GetServerTimeNow();
        DateTime Award1 = new DateTime(DateNow.Year, DateNow.Month, DateNow.Day, 12, 0, 0, DateNow.Kind);
        DateTime Award2 = new DateTime(DateNow.Year, DateNow.Month, DateNow.Day, 18, 0, 0, DateNow.Kind);
        DateTime Award3 = new DateTime(DateNow.Year, DateNow.Month, DateNow.Day, 21, 0, 0, DateNow.Kind);

        // Only the hour is compared, so at 11:59 the 12:00 mark is chosen and the delay is 60 s.
        if (DateNow.Hour < Award1.Hour)
        {
            AimTime = Award1 - DateNow;
        }
        else if (DateNow.Hour < Award2.Hour)
        {
            AimTime = Award2 - DateNow;
        }
        else if (DateNow.Hour < Award3.Hour)
        {
            AimTime = Award3 - DateNow;
        }
        int AimTime_Total = (int)AimTime.TotalSeconds;
        if (AimTime_Total <= 0)
            return;

        string msg = GameDataDB.StrID(1451);
        Project1App.instance.LocalNotificationSys.AddNotification(Project1App.instance.GetGameTileName(), msg, AimTime_Total, (int)ENUM_LocalNotificationType.APAward);
    }
    //<限時促銷活動叫醒玩家>
    public void NotificationForLimitTimeCompaignOpen()
    {
        //<取得清最剩於時間是2小時>
        int iCompaignLeftTime = GetCompaignLeftTime();
        // Example: 10000 s left gives a notification in 2800 s. An unset or inactive campaign
        // returns -1, and nothing is scheduled.
        int leftTime = iCompaignLeftTime - 7200;
        if (leftTime <= 0)
            return;

        // The template is looked up only after the timing check passes.
        S_DungeonCompaign_Tmp pTemData = GameDataDB.DungeonCompaignDB.GetData(m_LimitTimeCompaignID);
        if (pTemData == null)
        {
            Debug.LogWarning("NotificationForLimitTimeCompaignOpen:無法取得活動ID[" + m_LimitTimeCompaignID + "]的樣版");
            return;
        }

        string msg = string.Format(GameDataDB.StrID(1452), pTemData.Name);
        Project1App.instance.LocalNotificationSys.AddNotification(Project1App.instance.GetGameTileName(), msg, leftTime, (int)ENUM_LocalNotificationType.LimitTimeCompaignOpen);
    }
    public void NotificationForStoneFreeLotto()
    {
        NotificationForFreeLotto(ENUM_ColdDownType.FreedStoneLotto_ItemMall);
        NotificationForFreeLotto(ENUM_ColdDownType.FreedStoneLotto_Friend);
    }
    public void NotificationForPetFreeLotto()
    {
        NotificationForFreeLotto(ENUM_ColdDownType.FreedPetLotto_ItemMall);
        NotificationForFreeLotto(ENUM_ColdDownType.FreedPetLotto_Friend);
    }
    /// <summary>
    /// Uses the cooldown's DeadlineTime directly as the delay in seconds; a missing cooldown, or
    /// one at zero or below, schedules nothing.
    /// </summary>
    public void NotificationForFreeLotto(ENUM_ColdDownType emType)
    {
        S_ColdDown pCD = Project1App.RoleSys().GetColdDown_ByType(emType);
        if (pCD == null)
            return;

        int PeriodLeft = pCD.DeadlineTime;
        if (PeriodLeft <= 0)
            return;

        string msg = string.Empty;
        int uniqueID = -1;
        // Each lottery cooldown type gets its own message string and its own notification ID.
        switch (emType)
        {
            case ENUM_ColdDownType.FreedStoneLotto_ItemMall:
                msg = GameDataDB.StrID(1454);
                uniqueID = (int)ENUM_LocalNotificationType.StoneFreeLotto_ItemMall;
                break;
            case ENUM_ColdDownType.FreedStoneLotto_Friend:
                msg = GameDataDB.StrID(1455);
                uniqueID = (int)ENUM_LocalNotificationType.StoneFreeLotto_Friend;
                break;
            case ENUM_ColdDownType.FreedPetLotto_ItemMall:
                msg = GameDataDB.StrID(1456);
                uniqueID = (int)ENUM_LocalNotificationType.PetFreeLotto_ItemMall;
                break;
            case ENUM_ColdDownType.FreedPetLotto_Friend:
                msg = GameDataDB.StrID(1457);
                uniqueID = (int)ENUM_LocalNotificationType.PetFreeLotto_Friend;
                break;
            default:
                break;
        }

        Project1App.instance.LocalNotificationSys.AddNotification(Project1App.instance.GetGameTileName(), msg, PeriodLeft, uniqueID);
    }
    /// <summary>
    /// Passes the list to UI_PetTraining.CheckPetTrainingData first. It then schedules one
    /// notification for each entry still in Training whose finish time is in the future; list
    /// position i picks ID 600 + i, so the second entry uses 601.
    /// </summary>
    public void NotificationForPetTrainingFinish()
    {
        List<S_PetTraining> list = Project1App.RoleSys().GetPetTrainingDatas();
        UI_PetTraining.CheckPetTrainingData(list);

        string msg = GameDataDB.StrID(1458);
        DateTime serverTime = Project1App.instance.GetServerTimeNow();
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i].State != ENUM_PetTrainingState.Training)
                continue;

            TimeSpan timeLeft = list[i].FinishTime - serverTime;
            int secondLeft = (int)timeLeft.TotalSeconds;

            if (secondLeft <= 0)
                continue;

            int uniqueID = (int)ENUM_LocalNotificationType.PetTrainingFinish1 + i;

            Project1App.instance.LocalNotificationSys.AddNotification(Project1App.instance.GetGameTileName(), msg, secondLeft, uniqueID);
        }
    }
    public void NotificationForSpecialOfferComingToEnd()
    {
    }

    /// <summary>
    /// Stored ID read by GetCompaignLeftTime; -1 means no campaign.
    /// </summary>
    public void SetCompaignID(int CompaignID)
    {
        m_LimitTimeCompaignID = CompaignID;
    }
    //<回傳限時活動的剩餘秒數>
    public int GetCompaignLeftTime()
    {
        // Returns -1 when no campaign is set, the campaign is not a daily limited one, or its
        // limit check fails. Otherwise it returns the whole seconds to the end time, which can be
        // negative.
        if (m_LimitTimeCompaignID == -1)
            return -1;
        if (UI_CompaignLimitTime.IsLimitTimeDayCompaign(m_LimitTimeCompaignID) == false)
            return -1;
        if (UI_CompaignLimitTime.CheckDayCompaignLimitTime(m_LimitTimeCompaignID) == false)
            return -1;

        DateTime systemNow = Project1App.instance.GetServerTimeNow();
        DateTime compaignEnd = UI_CompaignLimitTime.GetDayCompaignEndTime(m_LimitTimeCompaignID);
        TimeSpan timeLeft = compaignEnd - systemNow;
        return (int)timeLeft.TotalSeconds;
    }

    //<計頻道更新體力的時間>
    public void SetAPColdDown(int ColdDownTime)
    {
        // Stores the DateTime that GetDateTime_ByAddSecond gives for ColdDownTime. Until this is
        // first called, the 1970 default makes GetAPColdDownTime strongly negative, which
        // NotificationForAPFull treats as no refill running.
        m_APDeadlineTime = cUIColdDownTimerLab.GetDateTime_ByAddSecond(ColdDownTime);
    }
    //<回報使用體時間的剩餘秒數>
    public int GetAPColdDownTime()
    {
        // Measured against server time, the same clock the other schedulers use; fractions of a
        // second are truncated toward zero.
        DateTime systemNow = Project1App.instance.GetServerTimeNow();
        return (int)(m_APDeadlineTime - systemNow).TotalSeconds;
    }
}
