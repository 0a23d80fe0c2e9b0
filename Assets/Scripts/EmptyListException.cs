/*
 * An exception for an empty list under a JSON key, always reporting code 400.
 */
using System;

public class EmptyListException : Exception
{
	public const int EMPTY_LIST_CODE = 400;

	public EmptyListException(string jsonKey) : base("Empty list: " + jsonKey)
	{
	}

	public int Code
	{
		get { return EMPTY_LIST_CODE; }
	}
}
