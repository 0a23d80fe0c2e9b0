using System;

public static class API_Generator
{
	// A one-time value for the user's login request.
	public static string GenerateNonce(string userID)
	{
		// For example, userID "42" gives "42-" then 32 hex digits with no hyphens.
		return userID + "-" + Guid.NewGuid().ToString("N");
	}
}
