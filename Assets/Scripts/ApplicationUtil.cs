public static class ApplicationUtil
{
	// The device's OS as the server counts it (OsType).
	public static int GetOperatingSystem()
	{
		// The enum's underlying number is what is returned.
		return (int)PGConstants.GetOsType();
	}
}
