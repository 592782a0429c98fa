/*
 * Connects the game to an Android notification plugin. Notifications are scheduled when the app
 * pauses while connected or quits, and all are cancelled at start and on resume. The plugin object
 * is created and initialised lazily on first use, and each schedule or cancel is a static call on
 * it. Deciding what to schedule is left to the owned LocalNotificationData, which calls back into
 * AddNotification and CancelNotification.
 */
using UnityEngine;
using System;

public class LocalNotificationSystem
{
    private AndroidJavaObject m_plugin;
    /// <summary>
    /// Creates the Java object and calls its static Init only on first access; later accesses reuse
    /// it.
    /// </summary>
    public AndroidJavaObject m_Plugin
    {
        get
        {
            if (m_plugin == null)
            {
                m_plugin = new AndroidJavaObject("com.nortano.localnotify.LocalNotification");
                m_plugin.CallStatic("Init");
            }
            return m_plugin;
        }
    }

    public LocalNotificationData localNotificationData = new LocalNotificationData();

    public void OnApplicationInit()
    {
        this.CleanNotification();
    }
    /// <summary>
    /// Schedules only when pausing while connected to the game server; resuming cancels every ID.
    /// </summary>
    public void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            if (Project1App.instance.serverSevice.IsConnectToGameServer() == false)
                return;

            SetNotificationForAllNeed();
        }
        else
            CleanNotification();
    }
    public void OnApplicationQuit()
    {
        this.SetNotificationForAllNeed();
    }
    /// <summary>
    /// The game title is sent as the ticker text, and the delay is in seconds from now.
    /// </summary>
    public void AddNotification(string title, string message, int addSeconds, int unique_id = -1)
    {
        string TickerText = Project1App.instance.GetGameTileName();
        this.SetNotification(TickerText, title, message, addSeconds, unique_id);
    }

    public void AddNotification(string title, string message, int hour, int minute, bool isRepeatDay, int unique_id = -1)
    {
        // Uses today's local date at the given hour and minute with the current second, converted
        // to UTC ticks for the plugin.
        DateTime newDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, hour,
            minute, DateTime.Now.Second);
        long UtcTicks = newDate.ToUniversalTime().Ticks;
        string TickerText = Project1App.instance.GetGameTileName();
        this.SetNotification(TickerText, title, message, UtcTicks, isRepeatDay, unique_id);
    }

    private void SetNotification(string tickerText, string title, string message, int addSeconds, int unique_id = -1)
    {
        m_Plugin.CallStatic("sendNotification", tickerText, title, message, addSeconds, unique_id);
    }

    private void SetNotification(string tickerText, string title, string message, long UtcTicks, bool isRepeatDay, int unique_id = -1)
    {
        m_Plugin.CallStatic("sendNotification", tickerText, title, message, UtcTicks, isRepeatDay, unique_id);
    }

    private void SetNotificationForAllNeed()
    {
        localNotificationData.SetNotificationForAllNeed();
        Debug.Log("Call SetNotificationForAllNeed Scuess!!");
    }

    public void CancelNotification(int unique_id)
    {
        m_Plugin.CallStatic("cancelNotification", unique_id);
    }

    private void CancelAllNotification()
    {
        localNotificationData.CancelAllNotification();
    }

    private void CleanNotification()
    {
        CancelAllNotification();
        
        Debug.Log("Call CleanNotification Scuess!!");
    }



    /// <summary>
    /// Builds today's local date at the given time with seconds set to zero and forwards it to the
    /// DateTime overload.
    /// </summary>
    public static void NotificationMessage(string title, string message, int hour, int Minute, bool isRepeatDay)
    {
        int year = DateTime.Now.Year;
        int month = DateTime.Now.Month;
        int day = DateTime.Now.Day;
        DateTime newDate = new DateTime(year, month, day, hour, Minute, 0);
        NotificationMessage(title, message, newDate, isRepeatDay);
    }

    public static void NotificationMessage(string title, string message, DateTime newDate, bool isRepeatDay)
    {
    }
}
