/*
 * Wraps SimpleLocalNotification's NotificationManager to cancel notifications and to schedule ones
 * whose delays are given in whole hours. Each scheduling method converts hours to seconds in the
 * shared static seconds field, builds or passes the notification settings, sends them and writes a
 * prefixed Debug.Log line. CancelAll, SchedulewithCallBack and ScheduleRepeatingNotification catch
 * and log exceptions instead of throwing them; ScheduleSimple does not. Because seconds is static,
 * every call overwrites it.
 */
using System;
using UnityEngine;

namespace SimpleLocalNotifications
{
    public class LocalNotifications
    {
        /// <summary>
        /// Holds the most recent delay in seconds, shared by all instances and static calls.
        /// </summary>
        private static long seconds;
        public LocalNotifications()
        {
        }

        /// <summary>
        /// Static, so callers need no instance; any exception from the manager is logged and
        /// swallowed.
        /// </summary>
        public static void CancelAll()
        {
            try
            {
                SimpleLocalNotification.NotificationManager.CancelAll();
            }
            catch (Exception ex)
            {
                log(ex.ToString());
            }

        }

        /// <summary>
        /// Sends a one-shot notification after the given hours with a fixed tint; for example, hour
        /// 3 gives 10800 seconds. Unlike the other senders it has no try/catch, so manager
        /// exceptions reach the caller.
        /// </summary>
        public void ScheduleSimple(int hour, string title, string message)
        {

            seconds = hour * 60 * 60;

            // Send gets the delay, title, message, tint, Bell icon and a false flag; the log line
            // below runs only if Send returns without throwing.
            SimpleLocalNotification.NotificationManager.Send(TimeSpan.FromSeconds(seconds), title, message, new Color(1, 0.3f, 0.15f), SimpleLocalNotification.Enums.NotificationIcon.Bell, false);
            log("ScheduleSimple:" + title + ":" + message + ":" + hour);

        }
        public static void SchedulewithCallBack(int hours, string title, string message, bool testmode)
        {
            // Both branches send the same settings except RepeatInterval, which is 10 seconds in
            // test mode and derived from seconds otherwise, and both set Repeat to false.
            if (testmode){
                try
                {
                    seconds = hours * 60 * 60;
                    SimpleLocalNotification.Data.NotificationParams notify = new SimpleLocalNotification.Data.NotificationParams
                    {
                        Id = SimpleLocalNotification.Helpers.NotificationIdHandler.GetNotificationId(),


                        Delay = System.TimeSpan.FromSeconds(seconds),
                        Title = title,
                        Message = message,
                        Ticker = message,
                        Sound = true,
                        Vibrate = true,
                        Vibration = new int[] { 500, 500, 500, 500, 500, 500 },
                        Light = true,
                        LightOnMs = 1000,
                        LightOffMs = 1000,
                        LightColor = Color.green,
                        SmallIcon = SimpleLocalNotification.Enums.NotificationIcon.Crown,
                        SmallIconColor = new Color(0, 0.5f, 0),
                        LargeIcon = "app_icon",

                        ExecuteMode = SimpleLocalNotification.Enums.NotificationExecuteMode.Inexact,

                        Repeat = false,
                        RepeatInterval = TimeSpan.FromSeconds(10)
                    };
                    // Exceptions from building or sending the parameters are caught below and only
                    // logged.
                    SimpleLocalNotification.NotificationManager.SendCustom(notify);
                    
                    log("SchedulewithCallBack:" + title + ":" + message + ":" + hours);
                }
                catch (Exception ex)
                {
                    log(ex.ToString());
                }

                
            }
            else
            {
                try
                {
                    // For example, hours 2 gives a delay of 7200 seconds.
                    seconds = hours * 60 * 60;
                    SimpleLocalNotification.Data.NotificationParams notify = new SimpleLocalNotification.Data.NotificationParams
                    {
                        Id = SimpleLocalNotification.Helpers.NotificationIdHandler.GetNotificationId(),


                        Delay = System.TimeSpan.FromSeconds(seconds),
                        Title = title,
                        Message = message,
                        Ticker = message,
                        Sound = true,
                        Vibrate = true,
                        Vibration = new int[] { 500, 500, 500, 500, 500, 500 },
                        Light = true,
                        LightOnMs = 1000,
                        LightOffMs = 1000,
                        LightColor = Color.green,
                        SmallIcon = SimpleLocalNotification.Enums.NotificationIcon.Crown,
                        SmallIconColor = new Color(0, 0.5f, 0),
                        LargeIcon = "app_icon",

                        ExecuteMode = SimpleLocalNotification.Enums.NotificationExecuteMode.Inexact,

                        Repeat = false,
                        RepeatInterval = TimeSpan.FromSeconds(seconds*60*60)
                    };
                    SimpleLocalNotification.NotificationManager.SendCustom(notify);

                    log("SchedulewithCallBack:" + title + ":" + message + ":" + hours);
                }
                catch (Exception ex)
                {
                    log(ex.ToString());
                }
            }

        }
        /// <summary>
        /// The first notification fires after firstNotificationHour hours and later ones every
        /// repeatingHours hours; for example, 24 and 12 give an 86400-second delay and a
        /// 43200-second interval. The light is magenta rather than green.
        /// </summary>
        public void ScheduleRepeatingNotification(int firstNotificationHour, int repeatingHours, string title, string message)
        {
            try
            {
                seconds = firstNotificationHour * 60 * 60;
                SimpleLocalNotification.Data.NotificationParams notify = new SimpleLocalNotification.Data.NotificationParams
                {
                    Id = SimpleLocalNotification.Helpers.NotificationIdHandler.GetNotificationId(),


                    Delay = System.TimeSpan.FromSeconds(seconds),
                    Title = title,
                    Message = message,
                    Ticker = message,
                    Sound = true,
                    Vibrate = true,
                    Vibration = new int[] { 500, 500, 500, 500, 500, 500 },
                    Light = true,
                    LightOnMs = 1000,
                    LightOffMs = 1000,
                    LightColor = Color.magenta,
                    SmallIcon = SimpleLocalNotification.Enums.NotificationIcon.Crown,

                    SmallIconColor = new Color(0, 0.5f, 0),
                    LargeIcon = "app_icon",

                    ExecuteMode = SimpleLocalNotification.Enums.NotificationExecuteMode.Inexact,

                    Repeat = true,
                    RepeatInterval = TimeSpan.FromSeconds(repeatingHours * 60 * 60)
                };
                SimpleLocalNotification.NotificationManager.SendCustom(notify);
                log("ScheduleRepeatingNotification:" + title + ":" + message);
            }
            catch (Exception ex)
            {
                log(ex.ToString());
            }
        }
        /// <summary>
        /// Every message gets the "SimpleAndroidNotification:: " prefix, so these lines can be
        /// filtered in the Unity log.
        /// </summary>
        static void log(string msg)
        {
            UnityEngine.Debug.Log("SimpleAndroidNotification:: " + msg);
        }
    }
}
