using System;

public class TimeUtil : MonoSingleton<TimeUtil>
{
	// The time left from now to endTime, "hh:mm:ss" (with days "d hh:mm:ss"); zero once passed.
	public string GetTimeSpan(DateTime now, DateTime endTime)
	{
		return GetTimeSpan(endTime > now ? endTime - now : TimeSpan.Zero);
	}

	public string GetTimeSpan(float seconds)
	{
		// Negative seconds show as 00:00:00; fractions of a second are dropped.
		return GetTimeSpan(TimeSpan.FromSeconds(Math.Max(0f, seconds)));
	}

	public static string GetTimeSpan(TimeSpan timeSpan)
	{
		string time = string.Format("{0:00}:{1:00}:{2:00}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
		// For example, 90061 seconds gives "1d 01:01:01".
		return timeSpan.Days > 0 ? timeSpan.Days + "d " + time : time;
	}
}
