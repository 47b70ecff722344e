// Stand-in for the SimpleLocalNotification Android plugin (not the plugin): the device keeps what is
// scheduled, with its id, title, message, delay, repeat and interval, and CancelAll empties it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SimpleLocalNotification
{
	public static class NotificationManager
	{
		public static readonly List<Data.NotificationParams> Scheduled = new List<Data.NotificationParams>();

		public static void Send(TimeSpan delay, string title, string message, Color smallIconColor, Enums.NotificationIcon smallIcon, bool sound)
		{
			SendCustom(new Data.NotificationParams { Id = Helpers.NotificationIdHandler.GetNotificationId(), Delay = delay, Title = title, Message = message, SmallIconColor = smallIconColor, SmallIcon = smallIcon, Sound = sound });
		}

		/// <summary>
		/// No notification is posted. The params are only added to Scheduled.
		/// </summary>
		public static void SendCustom(Data.NotificationParams notificationParams) { Scheduled.Add(notificationParams); }

		public static void CancelAll() { Scheduled.Clear(); }
	}
}

namespace SimpleLocalNotification.Data
{
	public class NotificationParams
	{
		public int Id { get; set; }
		public TimeSpan Delay { get; set; }
		public string Title { get; set; }
		public string Message { get; set; }
		public string Ticker { get; set; }
		public bool Sound { get; set; }
		public bool Vibrate { get; set; }
		public int[] Vibration { get; set; }
		public bool Light { get; set; }
		public int LightOnMs { get; set; }
		public int LightOffMs { get; set; }
		public Color LightColor { get; set; }
		public Enums.NotificationIcon SmallIcon { get; set; }
		public Color SmallIconColor { get; set; }
		public string LargeIcon { get; set; }
		public Enums.NotificationExecuteMode ExecuteMode { get; set; }
		public bool Repeat { get; set; }
		public TimeSpan RepeatInterval { get; set; }
	}
}

namespace SimpleLocalNotification.Enums
{
	public enum NotificationIcon { Bell, Crown }
	public enum NotificationExecuteMode { Inexact }
}

namespace SimpleLocalNotification.Helpers
{
	public static class NotificationIdHandler
	{
		static int last;
		/// <summary>A new id each call.</summary>
		public static int GetNotificationId() { return ++last; }
	}
}
