/*
 * An exception for a failed Facebook call, holding its code beside the message.
 */
using System;

public class FacebookException : Exception
{
	public FacebookException(int code, string message) : base(message)
	{
		Code = code;
	}

	public int Code { get; private set; }
}
