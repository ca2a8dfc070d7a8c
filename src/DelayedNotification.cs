/*
 * Inspector-set delay; ToTimeSpan totals minutes, e.g. 1 day 2 hours 30 minutes → 1590.
 */
using System;
using UnityEngine;

[Serializable]
public struct DelayedNotification {

	[Range (0, 30)]
	public int days;
	[Range (0, 23)]
	public int hours;
	[Range (0, 59)]
	public int minutes;

	public TimeSpan ToTimeSpan()
	{
		return TimeSpan.FromMinutes (((days*24+hours)*60+minutes));
	}
}
