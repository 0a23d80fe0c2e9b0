/*
 * Reads the member's state after a submit out of the reply into any BaseStageSubmitData.
 */
using System.Collections.Generic;

public class StageSubmitParserHelper {
	/// <summary>
	/// level, exp, coin, diamond, energy, guardians and inventories come from the "member" object,
	/// while unlocked achievements come from the top level of the reply. The callers shown catch
	/// any exception raised here and report it as code 500.
	/// </summary>
	public static void ParserToSetBaseStageSubmitData(BaseStageSubmitData stageSubmitData, JSONObject resultJson) {
		JSONObject memberJsonObject = resultJson["member"];

		int level = memberJsonObject["level"].GetInteger();
		int exp = memberJsonObject["exp"].GetInteger();
		int coin = memberJsonObject["coin"].GetInteger();
		int diamond = memberJsonObject["diamond"].GetInteger();
		int energy = memberJsonObject["energy"].GetInteger();
		List<Guardians> guardians = MemberMethodDataParser.GetMemberGuardiansList(memberJsonObject);
		PlayerInventories playerInventories = MemberMethodDataParser.GetPlayerInventories(memberJsonObject);
		UnlockedAchievements unlockedAchievements = UnlockedAchievementsParser.GetUnlockedAchievements(resultJson["unlockedAchievements"]);
		stageSubmitData.SetBaseStageSubmitData(level, exp, coin, diamond, energy, guardians, playerInventories, unlockedAchievements);
	}

	/// <summary>
	/// Used by the diamond mine, barbel tower and boss submits, whose result has no fields beyond
	/// the base.
	/// </summary>
	public static StageSpecialSubmitData GetStageSpecialSubmitData(JSONObject resultJson) {
		var stageSpecialSubmitData = new StageSpecialSubmitData();
		ParserToSetBaseStageSubmitData(stageSpecialSubmitData, resultJson);

		return stageSpecialSubmitData;
	}
}
