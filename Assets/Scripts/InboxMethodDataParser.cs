/*
 * Static helpers that turn server JSON into inbox models. GetInbox maps the "gift" and "mail"
 * arrays through GetGift and GetMail into one InboxData, and GetInboxGiftReceiveResult pairs a
 * member's reward with that member's rebuilt inbox. Date strings go through
 * DateTimeUtils.SafetyParse and a gift's reward through RewardParserHelper. No exceptions are
 * caught here, so callers decide how to report them.
 */
using System.Linq;
using UnityEngine;

public class InboxMethodDataParser : MonoBehaviour
{
	public static InboxData GetInbox(JSONObject inboxJson)
	{
		return new InboxData {
			gifts = inboxJson["gift"].GetJsonObjectList().Select(
				giftjson => GetGift(giftjson)
			).ToList(),
			mails = inboxJson["mail"].GetJsonObjectList().Select(
				mailjson => GetMail(mailjson)
			).ToList()
		};
	}

	public static GiftData GetGift(JSONObject giftJson)
	{
		return new GiftData {
			giftID = giftJson["id"].GetAsInteger(),
			title = giftJson["title"].GetAsString(false),
			message = giftJson["message"].GetAsString(false),
			sender = giftJson["sender"].GetAsString(false),
			sentDate = DateTimeUtils.SafetyParse(giftJson["sentDate"].GetAsString(true)),
			expireDate = DateTimeUtils.SafetyParse(giftJson["expireDate"].GetAsString(true)),
			reward = RewardParserHelper.GetReward(giftJson["reward"])
		};
	}
	
	public static MailData GetMail(JSONObject mailJson)
	{
		return new MailData {
			mailID = mailJson["id"].GetAsInteger(),
			title = mailJson["title"].GetAsString(false),
			message = mailJson["message"].GetAsString(false),
			sender = mailJson["sender"].GetAsString(false),
			sentDate = DateTimeUtils.SafetyParse(mailJson["sentDate"].GetAsString(true)),
			expireDate = DateTimeUtils.SafetyParse(mailJson["expireDate"].GetAsString(true)),
			isRead = mailJson["isRead"].GetAsBool()
		};
	}
	/// <summary>
	/// Expects a "member" object that holds both the reward fields read by MemberReward and a
	/// nested "inbox" object.
	/// </summary>
	public static InboxGiftReceiveData GetInboxGiftReceiveResult(JSONObject result)
	{
		JSONObject member = result["member"];
		return new InboxGiftReceiveData
		{
			memberReward = new MemberReward(member),
			inboxData = InboxMethodDataParser.GetInbox(member["inbox"])
		};
	}
}
