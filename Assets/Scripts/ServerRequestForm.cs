/*
 * Collects request fields as string pairs. Ints are stored as decimal text, and bools as "1" or
 * "0" through the int overload.
 */
using System.Collections.Generic;

public abstract class ServerRequestForm
{
	protected readonly Dictionary<string, string> fields = new Dictionary<string, string>();

	public void AddField(string key, string value)
	{
		// Adding a key again overwrites its value instead of throwing.
		fields[key] = value;
	}

	public void AddField(string key, int value)
	{
		AddField(key, value.ToString());
	}

	public void AddField(string key, bool value)
	{
		AddField(key, value ? 1 : 0);
	}

	public bool HasField(string key)
	{
		string value;
		return fields.TryGetValue(key, out value) && !string.IsNullOrEmpty(value);
	}
}
