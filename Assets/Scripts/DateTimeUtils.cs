using System;
using System.Globalization;

public static class DateTimeUtils
{
	public const string DATE_TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

	// The server's time text ("yyyy-MM-dd HH:mm:ss" or any ISO form); DateTime.MinValue if it is not a time.
	public static DateTime SafetyParse(string value)
	{
		DateTime result;
		// The exact server format is tried first and the looser parse second. Null or unreadable
		// text falls through to MinValue.
		if (DateTime.TryParseExact(value, DATE_TIME_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out result)
			|| DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
		{
			return result;
		}
		return DateTime.MinValue;
	}

	public static string ConvertToStringFormat(this DateTime dateTime, string format = DATE_TIME_FORMAT)
	{
		return dateTime.ToString(format, CultureInfo.InvariantCulture);
	}

	// "hh:mm:ss", the hours counting the days too.
	public static string ToShortDateTime(this TimeSpan timeSpan)
	{
		// TotalHours is truncated: 1 day 2 h 3 min 4 s gives "26:03:04".
		return string.Format("{0:00}:{1:00}:{2:00}", (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds);
	}

	// The API counts the days 1 (Monday) to 7 (Sunday).
	public static DayOfWeek ConvertDayOfWeekApiToCSharp(int apiDayOfWeek)
	{
		// 7 % 7 = 0 maps Sunday; 1 to 6 already match Monday to Saturday.
		return (DayOfWeek)(apiDayOfWeek % 7);
	}
}
