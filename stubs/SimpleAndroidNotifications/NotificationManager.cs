// Stand-in for the Simple Android Notifications asset: scheduled and cancelled notifications print
// [notification] lines and the pending ones are kept for tests.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
	public enum NotificationIcon { Bell }

	public static class NotificationManager
	{
		/// <summary>Pending notifications as (delay, title, message).</summary>
		public static readonly List<(TimeSpan delay, string title, string message)> Pending = new List<(TimeSpan, string, string)>();
		static int nextId;

		public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon)
		{
			Pending.Add((delay, title, message));
			Console.WriteLine("[notification] in " + delay.ToString(@"d\.hh\:mm\:ss") + ": " + title + ": " + message);
			return ++nextId;
		}

		public static void CancelAll()
		{
			Console.WriteLine("[notification] cancel all (" + Pending.Count + " pending)");
			Pending.Clear();
		}

		internal static void Reset() { Pending.Clear(); }
	}
}
