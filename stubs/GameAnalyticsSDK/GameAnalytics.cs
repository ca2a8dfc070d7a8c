// Stand-in for the GameAnalytics SDK: each event prints an [analytics] line and is kept for tests.
using System;
using System.Collections.Generic;

namespace GameAnalyticsSDK
{
	public class GameAnalytics
	{
		/// <summary>Every event sent, as "id value" lines.</summary>
		public static readonly List<string> Events = new List<string>();

		static void Send(string line)
		{
			Events.Add(line);
			Console.WriteLine("[analytics] " + line);
		}

		public static void NewDesignEvent(string eventName) { Send(eventName); }
		public static void NewDesignEvent(string eventName, float eventValue) { Send(eventName + " " + eventValue.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
		{
			Send("business " + itemType + ":" + itemId + " " + amount + " " + currency + " (" + cartType + ")");
		}
	}
}
