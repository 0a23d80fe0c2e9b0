using UnityEngine;

public static class ScreenUtil
{
	// The screen's height to width.
	public static float ratio
	{
		// Float division: a 1080 by 1920 portrait screen gives 1920 / 1080 = 1.78.
		get { return (float)Screen.height / Screen.width; }
	}
}
