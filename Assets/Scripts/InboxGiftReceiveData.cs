/*
 * Result of a gift claim: the member reward and the inbox data, both filled by
 * InboxMethodDataParser.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class InboxGiftReceiveData
{
	public MemberReward memberReward;
	public InboxData inboxData;
}
