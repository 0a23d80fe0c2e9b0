/*
 * A mail in the inbox, with its sender, dates and read flag.
 */
using System;

public class MailData
{
	public int mailID;
	public string title;
	public string message;
	public string sender;
	public DateTime sentDate;
	public DateTime expireDate;
	public bool isRead;
}
