/*
 * Holds an end time and works out the time left from a now supplied by the caller, never going
 * below zero. The caller drives it by calling UpdateRemainingTime.
 */
using System;

// A countdown to an end time: onChange on every update, onFinish once when it is reached.
public class TimeModel
{
	public DateTime endTime { get; private set; }

	public TimeSpan remainingTime { get; private set; }

	public bool isFinished { get; private set; }

	public Action onFinish;

	public Action onChange;

	public TimeModel(DateTime endTime, DateTime now, Action onFinish, Action onChange)
	{
		this.endTime = endTime;
		this.onFinish = onFinish;
		this.onChange = onChange;
		// An end already passed gives zero here, but isFinished stays false until the first update
		// fires onFinish.
		remainingTime = endTime > now ? endTime - now : TimeSpan.Zero;
	}

	public void UpdateRemainingTime(DateTime now)
	{
		if (isFinished)
		{
			return;
		}
		// Example: end 10:00:05 and now 10:00:07 give zero, so onChange runs, then onFinish; later
		// calls return at the isFinished check.
		remainingTime = endTime > now ? endTime - now : TimeSpan.Zero;
		if (onChange != null)
		{
			onChange();
		}
		if (remainingTime == TimeSpan.Zero)
		{
			isFinished = true;
			if (onFinish != null)
			{
				onFinish();
			}
		}
	}
}
