// Stand-in for the notification SDK's Java class com.peltaro.android.PELTARONotifyAlarm: it keeps the alarms set
// (seconds, title, text) until cancelAlarm cancels them all, and says what it did.
using System.Collections.Generic;
using UnityEngine;

namespace Android
{
	internal sealed class PELTARONotifyAlarm
	{
		internal sealed class Alarm
		{
			internal int seconds;
			internal string title;
			internal string text;
		}

		internal static readonly List<Alarm> alarms = new List<Alarm>();
		internal static readonly List<Alarm> cancelled = new List<Alarm>();

		internal static void setAlarm(AndroidJavaObject context, int seconds, string title, string text)
		{
			alarms.Add(new Alarm { seconds = seconds, title = title, text = text });
			Debug.Log("PELTARONotifyAlarm: alarm set in " + seconds + " s: " + title + " / " + text);
		}

		internal static void cancelAlarm(AndroidJavaObject context)
		{
			cancelled.AddRange(alarms);
			Debug.Log("PELTARONotifyAlarm: " + alarms.Count + " alarm(s) cancelled");
			alarms.Clear();
		}
	}
}
