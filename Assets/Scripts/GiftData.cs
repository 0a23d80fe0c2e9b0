/*
 * A gift in the inbox, with its sender, dates and reward.
 */
using System;

public class GiftData
{
	public int giftID;
	public string title;
	public string message;
	public string sender;
	public DateTime sentDate;
	public DateTime expireDate;
	public Reward reward;
}
