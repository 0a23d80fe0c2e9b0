/*
 * An API failure that keeps the method's name and the server's code with the message.
 */
using System;

public class MemberMethodException : Exception
{
	public MemberMethodException(string methodName, int code, string message) : base(message)
	{
		this.methodName = methodName;
		Code = code;
	}

	public string methodName { get; private set; }
	public int Code { get; private set; }
}
