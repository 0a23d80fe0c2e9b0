/*
 * The inbox contents: a list of gifts and a list of mails.
 */
using System.Collections.Generic;

public class InboxData
{
	public List<GiftData> gifts;
	public List<MailData> mails;
}
