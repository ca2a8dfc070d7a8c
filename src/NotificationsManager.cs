/*
 * Schedules local Android notifications when the app goes to the background or quits, and cancels
 * them when it comes back. One instance survives scene loads. The notificationsSet flag stops a
 * pause followed by a quit from scheduling the same batch twice. Each scheduling pass sends the
 * daily, delayed and free-gift notifications in turn. Daily and delayed ones take a random text
 * from messages.
 */
using System;
using UnityEngine;
using Assets.SimpleAndroidNotifications;

public class NotificationsManager : ILoaderData
{
    public string[] messages;
    public string[] freeGiftMessages;

    public NotificationHour[] dailyNotifications;
    public DelayedNotification[] delayedNotifications;
    public DelayedNotification freeGiftNotification;

    private bool notificationsSet = false;



    public static NotificationsManager Instance { get; set; }

    /// <summary>
    /// The first instance becomes Instance and later copies destroy their own GameObject at once;
    /// it is detached from its parent because DontDestroyOnLoad only keeps root objects alive.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            transform.SetParent(null);
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }


    public override void LoadInitialData(float totalPercent)
    {
        GameLoader.UpdateStatus("Resetting notifications");
        NotificationManager.CancelAll();
        // Progress for this loader is reported as two halves of totalPercent around the reset.
        GameLoader.UpdateStatus(totalPercent * 0.5f);
        notificationsSet = false;
        GameLoader.UpdateStatus(totalPercent * 0.5f);
        if (GameLoader.Instance)
        {
            Debug.Log("Termino con el Notifications Manager");
            GameLoader.FinishLoad(GameLoader.Instance.NotificationsManagerLoadingPercent);
        }
        Debug.Log("Ahora sí que termino");
    }

    public void LoadInitialData()
    {
        NotificationManager.CancelAll();
        notificationsSet = false;
    }


    /// <summary>
    /// Scheduling happens only on going to the background with nothing yet scheduled and
    /// notifications enabled; otherwise, as on resume, every pending notification is cancelled so
    /// none fire during play and the next pause schedules afresh.
    /// </summary>
    private void OnApplicationPause(bool isInBg)
    {
        if(isInBg && notificationsSet == false && SessionData.NotificationsActive)
        {
            SetDailyNotifications();
            SetDelayedNotifications();
            SetFreePrizeNotification();
            notificationsSet = true;
        }
        else
        {
            NotificationManager.CancelAll();
            notificationsSet = false;
        }
    }

    private void OnApplicationQuit()
    {
        // On quit nothing is added if an earlier pause already scheduled the batch.
        if (notificationsSet == false && SessionData.NotificationsActive)
        {
            SetDailyNotifications();
            SetDelayedNotifications();
            SetFreePrizeNotification();
            notificationsSet = true;
        }
    }

    void SetFreePrizeNotification()
    {
        TimeSpan ts = RouletteController._TimeForNextRoulette;
        string messageToSend = "Free gift available!";
        // With under 180 seconds left on the roulette, the configured freeGiftNotification delay
        // and a random freeGiftMessages text are used; otherwise it fires when the roulette
        // becomes ready, with the default text.
        if (ts.TotalSeconds < 180f)
        {
            ts = freeGiftNotification.ToTimeSpan();
            messageToSend = freeGiftMessages[UnityEngine.Random.Range(0, freeGiftMessages.Length)];
        }
        NotificationManager.SendWithAppIcon(ts, "Diagonal Hell", messageToSend, Color.black, NotificationIcon.Bell);
    }

    void SetDailyNotifications()
    {
        if (dailyNotifications.Length > 0)
        {
            for (int i = 0; i < dailyNotifications.Length; i++)
            {
                NotificationHour notificationHour = dailyNotifications[i];
                DateTime date = System.DateTime.Now;
                bool isValidNotification = false;
            
                // A negative day offset is skipped. A same-day entry counts only if its hour is
                // later than the current hour. For example, at 18:30 hour 20 is kept but hour 18
                // is dropped, even with minutes 45.
                if(notificationHour.daysFromClosingApp > 0)
                {
                    isValidNotification = true;
                }
                else if(notificationHour.daysFromClosingApp == 0 && notificationHour.hour > date.Hour)
                {
                    isValidNotification = true;
                }
                else
                {
                    isValidNotification = false;
                }

                if(isValidNotification)
                {
                    date = date.AddDays(notificationHour.daysFromClosingApp);
                    int hour = notificationHour.hour;
                    int mins = notificationHour.minutes;
                    DateTime dateTime = new DateTime(date.Year, date.Month, date.Day,
                        hour, mins, 00);

                    // The delay is measured from a fresh Now, so at 18:30 a target of 20:15 today
                    // gives about 1 h 45 min.
                    TimeSpan ts = dateTime - System.DateTime.Now;
    
           
                    SendNotification(ts);
                }
            }
        }
    }

    void SetDelayedNotifications()
    {
        if (delayedNotifications.Length > 0)
        {
            for (int i = 0; i < delayedNotifications.Length; i++)
            {
                TimeSpan ts = delayedNotifications[i].ToTimeSpan();
                SendNotification(ts);
                Debug.Log("Delayed notification set at " + ts.TotalMinutes);
            }
        }
    }
    void SendNotification(TimeSpan ts)
    {
        string messageToSend = string.Empty;
        messageToSend = messages[UnityEngine.Random.Range(0, messages.Length)];
        // When LastLevelUnlocked is 8, texts holding the rank placeholder are re-drawn.
        if(SessionData.LastLevelUnlocked == 8)
        {
            while (messageToSend.Contains("[RANK]"))
            {
                messageToSend = messages[UnityEngine.Random.Range(0, messages.Length)];
            }
        }
        // The placeholder becomes the next level number, e.g. LastLevelUnlocked 3 gives "4".
        messageToSend = messageToSend.Replace("[RANK]", "" + (SessionData.LastLevelUnlocked + 1));

        NotificationManager.SendWithAppIcon(ts, "Diagonal Hell", messageToSend, Color.black, NotificationIcon.Bell);
    }
}
