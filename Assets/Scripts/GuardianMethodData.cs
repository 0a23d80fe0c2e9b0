/*
 * Requests the guardian.data definitions and turns the JSON reply into Guardians objects. GetData
 * stores the callback and starts the request coroutine on the attached MonoBehaviour, and the base
 * class later calls OnRequestDataSuccess or OnRequestDataFailed. On a success code the reply must
 * hold a non-empty guardians array. Each entry becomes a Guardians with derived asset paths, a
 * level list and level dictionary, and skill data for each level. Any exception during validation
 * or parsing reaches the callback as code 500 with a null list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class GuardianMethodData : DataAPI_Method
{
	public class Code : API_Code
	{
		public const int EMPTY_LIST_CODE = 400;
	}

	/// <summary>
	/// guardiansList stays null on failure paths and is only filled when parsing succeeds.
	/// </summary>
	public delegate void DataCallback(int code, string message, List<Guardians> guardiansList = null);

	public override string methodName
	{
		get
		{
			return "guardian.data";
		}
	}

	protected override string fileName
	{
		get
		{
			return "Guardian";
		}
	}

	public DataCallback callback
	{
		get;
		set;
	}

	public void GetData(DataCallback callback)
	{
		this.callback = callback;

		var form = new WWWRequestForm();
		AddDefaultToServerRequestForm(form);
		var request = new WWWRequest(monoBehaviour, methodServerUrl, form);

		// monoBehaviour must be assigned before GetData, because the request coroutine is started
		// on it.
		monoBehaviour.StartCoroutine(RequestData(request));
	}

	public override void OnRequestDataSuccess(int code, string message, JSONObject result)
	{
		if (API_Helper.CodeIsSuccess(code))
		{
			List<Guardians> guardianList = null;
			try
			{
				// The key check runs first, then the empty check. A reply without guardians, or
				// with an empty array, throws, and the catch turns that into code 500 with the
				// exception message.
				ValidateHasGuardiansKey(result);
				ValidateHasGuardianList(result);
				guardianList = GetGuardianList(result);
			}
			catch(Exception ex)
			{
				code = 500;
				message = ex.Message;
			}
			callback(code, message, guardianList);
		}
		else
		{
			callback(code, message);
		}
	}

	public override void OnRequestDataFailed(int code, string message)
	{
		callback(code, message);
	}

	public static List<Guardians> GetGuardianList(JSONObject jsonObject)
	{
		try
		{
			List<Guardians> guardiansList = new List<Guardians>();
			jsonObject["guardians"].GetJsonObjectList().ForEach(delegate(JSONObject jsonGuardian)
				{
					guardiansList.Add(GetGuardians(jsonGuardian));
				}
			);
			return guardiansList;
		}
		catch(Exception ex)
		{
			throw ex;
		}
	}

	public static Guardians GetGuardians(JSONObject jsonObject)
	{
		var guardians = new Guardians();
		guardians.refID    = jsonObject["id"].GetAsInteger();
		guardians.name     = jsonObject["name"].GetAsString();
		guardians.path     = jsonObject["path"].GetAsString();
		// Example: path "Fire" gives linkage_name "guardian_fire", pathTexture
		// "Pets/guardian_fire/" and pathByte "Pets/guardian_fire/guardian_fire".
		guardians.linkage_name = "guardian_" + guardians.path.ToLower();
		guardians.pathTexture  = "Pets/" + guardians.linkage_name + "/";
		guardians.pathByte     = guardians.pathTexture + guardians.linkage_name;

		guardians.assetBundlePathID = jsonObject["assetBundleIndex"].GetInteger();

		guardians.star     = jsonObject["star"].GetAsInteger();
		guardians.element  = (ElementType)jsonObject["element"].GetAsInteger();

		//Build Guardians Level List and Dict
		guardians.guardianLevelList = new List<GuardianLevel>();
		guardians.guardianLevelDict = new Dictionary<int, GuardianLevel>();
		// Levels are kept in reply order in the list and keyed by level number in the dictionary.
		// A repeated level number makes Dictionary.Add throw ArgumentException, which fails the
		// whole parse with code 500.
		jsonObject["levels"].GetJsonObjectList().ForEach(delegate(JSONObject jsonGuardianLevel)
			{
				var level = GetGuardianLevel(jsonGuardianLevel);
				guardians.guardianLevelList.Add(level);
				guardians.guardianLevelDict.Add(level.level, level);
			}
		);
		return guardians;
	}

	public static GuardianLevel GetGuardianLevel(JSONObject jsonObject)
	{
		try
		{
			var guardianLevel = new GuardianLevel();
			guardianLevel.level    = jsonObject["level"].GetAsInteger();
			guardianLevel.attackDamage = jsonObject["damage"].GetAsInteger();
			guardianLevel.mg       = jsonObject["mg"].GetAsInteger();
			guardianLevel.hp       = jsonObject["hp"].GetAsInteger();
			guardianLevel.atk      = jsonObject["atk"].GetAsInteger();
			guardianLevel.cri      = jsonObject["cri"].GetAsInteger();
			guardianLevel.coin     = jsonObject["coin"].GetAsInteger();
			guardianLevel.healRate = jsonObject["heal"].GetAsInteger();
			guardianLevel.guardianRate = jsonObject["guar"].GetAsInteger();
			guardianLevel.maxSoul  = jsonObject["maxSoul"].GetAsInteger();
			// Each level's skill object is parsed into its own GuardianSkillData.
			guardianLevel.guardianSkillData = GetGuardianSkillData(jsonObject["skill"]);
			return guardianLevel;
		}
		catch(Exception ex)
		{
			throw ex;
		}
	}

	public static GuardianSkillData GetGuardianSkillData(JSONObject jsonObject)
	{
		var guardianSkillData = new GuardianSkillData();
		// The integer is cast directly to SkillType. C# enum casts accept numbers with no named
		// member, so an unknown type value does not fail here.
		guardianSkillData.type          = (SkillType)jsonObject["type"].GetAsInteger();
		guardianSkillData.value         = jsonObject["value"].GetAsInteger();
		guardianSkillData.turn          = jsonObject["turn"].GetAsInteger();
		guardianSkillData.frequency     = jsonObject["frequency"].GetAsInteger();
		guardianSkillData.mgUse         = jsonObject["mgUse"].GetAsInteger();
		guardianSkillData.skillName     = jsonObject["name"].GetAsString();
		guardianSkillData.summary       = jsonObject["description"].GetAsString();
		return guardianSkillData;
	}

	public static void ValidateHasGuardiansKey(JSONObject jsonObject)
	{
		var guardiansKey = "guardians";
		if (!jsonObject.HasField(guardiansKey))
		{
			throw new KeyNotFoundException("Not found " + guardiansKey + " key.");
		}
	}

	public static void ValidateHasGuardianList(JSONObject jsonObject)
	{
		var guardiansKey = "guardians";
		if (jsonObject[guardiansKey].Count < 1)
		{
			throw new EmptyListException("Guardians empty list.");
		}
	}

}
