/*
 * Converts the member JSON returned by the server into the client's player models, with one static
 * method per section of the member object: profile, achievements, daily quests, trainings,
 * tutorials, guardians, skills, free gacha, stages, inventory and equipment. Most sections read
 * ids and progress values from the JSON and join them with static definitions fetched by id from
 * the model container singletons. Some methods depend on earlier results: guardian decks resolve
 * ids through a PlayerGuardians whose guardian list is already set, and GetPlayerEquipped looks
 * equipment up in the PlayerInventories built by GetPlayerInventories. The class has no fields, so
 * no state is shared between calls.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Linq;

public class MemberMethodDataParser
{
    #region Parser Member Json

    /// <summary>
    /// Maps the scalar profile fields. The JSON keys "upperFace" and "lowerFace" fill eye and
    /// mouth, "userID" fills jalnorexUserID, and the integer gender is converted to the Gender
    /// enum.
    /// </summary>
    public static Player GetPlayer(JSONObject jsonMember)
    {
        var member = new Player
        {
            memberID            = jsonMember["id"].GetAsInteger(),
            jalnorexUserID      = jsonMember["userID"].GetAsString(safetyParse: false),
            name                = jsonMember["name"].GetAsString(safetyParse: false),
            playerDiamond       = jsonMember["diamond"].GetAsInteger(),
            playerCoin          = jsonMember["coin"].GetAsInteger(),
            exp                 = jsonMember["exp"].GetAsInteger(),
            level               = jsonMember["level"].GetAsInteger(),
            hair                = jsonMember["hair"].GetAsString(safetyParse: false),
            eye                 = jsonMember["upperFace"].GetAsString(safetyParse: false),
            mouth               = jsonMember["lowerFace"].GetAsString(safetyParse: false),
            gender              = EnumUtil.ConvertToEnum<Gender>(jsonMember["gender"].GetAsInteger())
        };


        // Energy is stored as a value together with a time stamp. The stamp string is read with
        // safetyParse true and converted by DateTimeUtils.SafetyParse.
        var energyInt = jsonMember["energy"].GetAsInteger();
        var energyDateTimeString = jsonMember["energyTimeStamp"].GetAsString(safetyParse: true);
        var energyDateTim = DateTimeUtils.SafetyParse(energyDateTimeString);
        member.energy = new PlayerEnergy(value: energyInt, timeStamp: energyDateTim);

        member.isCreatedCharacter           = jsonMember["isCreatedCharacter"].GetAsBool();       
        member.isTutorialComplete           = jsonMember["isTutorialComplete"].GetAsBool();
        member.isFriendCodeRedeemed         = jsonMember["isFriendCodeRedeemed"].GetAsBool();



        return member;
    }

    public static PlayerAchievements GetPlayerAchievements(JSONObject jsonMember)
    {
        var playerAchievementList = new List<PlayerAchievement>();
        // The result holds one PlayerAchievement per JSON entry, in JSON order.
        var jsonPlayerAchievementList = jsonMember["achievements"].GetJsonObjectList();
        jsonPlayerAchievementList.ForEach(memberAchievementJson =>
        {
            var achievement = GetPlayerAchievement(memberAchievementJson);
            playerAchievementList.Add(achievement);
        });
        var playerAchievements = new PlayerAchievements(playerAchievementList);
        return playerAchievements;
    }

    public static PlayerAchievement GetPlayerAchievement(JSONObject memberAchievementJson)
    {
        // The id, achievementID and progress value come from the entry itself. The achievement
        // level id, level number and success and claim flags come from its nested "currentLevel"
        // object.
        var playerAchievementID = memberAchievementJson["id"].GetInteger();
        var achievementID       = memberAchievementJson["achievementID"].GetInteger();
        var value               = memberAchievementJson["value"].GetInteger();
        var currentLevelJson    = memberAchievementJson["currentLevel"];
        var achievementLevelID  = currentLevelJson["id"].GetInteger();
        var playerLevel         = currentLevelJson["level"].GetInteger();
        var success             = currentLevelJson["success"].GetAsBool();
        var claim               = currentLevelJson["claim"].GetAsBool();

        // The achievement definition is looked up by achievementID, then its level data by the
        // current level number. Both are combined with the server's progress values in the
        // PlayerAchievement.
        var achievementModelContainer       = AchievementsModelContainer.Instance;
        var achievement                     = achievementModelContainer.GetAchievementByID(id: achievementID);
        var achievementLevelData            = achievement.GetAchievementLevelDataByLevel(playerLevel);

        var playerAchievement               = new PlayerAchievement(
            id: playerAchievementID, memberAchievementLevelID: achievementLevelID,
            value: value, isSuccess: success, isClaim: claim, 
            achievementData: achievement, achievementLevelData: achievementLevelData);
        return playerAchievement;
    }

    public static PlayerDailyQuests GetPlayerDailyQuest(JSONObject jsonMember)
    {
        var playerDailyQuestList      = new List<PlayerDailyQuest>();
        var playerDailyQuestJson      = jsonMember["dailyQuests"];
        var jsonPlayerDailyQuestList  = playerDailyQuestJson.GetJsonObjectList();
        jsonPlayerDailyQuestList.ForEach(playerDailyQuestJson =>
        {
            var id              = playerDailyQuestJson["id"].GetAsInteger();            
            var value           = playerDailyQuestJson["value"].GetAsInteger();
            var success         = playerDailyQuestJson["success"].GetAsBool();
            var claim           = playerDailyQuestJson["claim"].GetAsBool();
            var dailyQuestID    = playerDailyQuestJson["dailyQuestID"].GetAsInteger();
            // Each quest's static data is looked up by dailyQuestID and combined with the server's
            // progress value and its success and claim flags.
            var dailyQuestData  = DailyQuestsModelContainer.Instance.GetDailyQuestByID(dailyQuestID);

            var playerDailyQuest            = new PlayerDailyQuest(
                id: id, dailyQuestData: dailyQuestData,
                value: value, isSuccess: success, isClaim: claim);

            playerDailyQuestList.Add(playerDailyQuest);
        });
        var playerDailyQuests = new PlayerDailyQuests(playerDailyQuestList);
        return playerDailyQuests;
    }

    public static PlayerTrainings GetPlayerTrainings(JSONObject jsonMember)
    {
        var playerTrainings = new PlayerTrainings();
        // GetPlayerTraining builds each entry with an empty time stamp. The stamp from the JSON is
        // assigned here afterwards, read with safetyParse true.
        var playerTrainingDataList = jsonMember["trainings"].GetJsonObjectList()
                                            .Select(playerTrainingJson =>
                                            {
                                                var playerTrainingData = GetPlayerTraining(playerTrainingJson);
                                                var timeStamp = playerTrainingJson["timeStamp"].GetAsString(safetyParse: true);
                                                playerTrainingData.timeStamp = timeStamp;
                                                return playerTrainingData;
                                            }).ToList();
        playerTrainings.SetPlayerTrainingData(playerTrainingDataList);

        return playerTrainings;

    }

    public static PlayerTrainingData GetPlayerTraining(JSONObject playerTrainingJson)
    {
        var id = playerTrainingJson["id"].GetAsInteger();
        var type = (TrainingType)playerTrainingJson["type"].GetAsInteger();
        var level = playerTrainingJson["level"].GetAsInteger();
        var isTraining = playerTrainingJson["isTraining"].GetAsBool();

        // Training level data is resolved from the type and level pair. The time stamp is left
        // empty for the caller to fill in, as GetPlayerTrainings does.
        var trainingLevel = TrainingsModelContainer.Instance.GetTrainingLevelByTypeAndLevel(type, level);
        var playerTrainingData = new PlayerTrainingData(id, trainingLevel, string.Empty, isTraining);
        return playerTrainingData;
    }

    public static PlayerTutorials GetPlayerTutorials(JSONObject jsonMember)
    {
        var memberTutorialJsonList = jsonMember["tutorials"].GetJsonObjectList();
        var playerTutorialList  = GetPlayerTutorialListFromJson(memberTutorialJsonList);

        // Every TutorialSequenceType starts as incomplete, and each sequence listed in the JSON
        // replaces its default with a completed entry. For example, with sequence types A, B and C
        // and a JSON list holding only B, the result has A and C incomplete and B complete. A
        // sequence listed twice only overwrites its own key and does not throw.
        var playerTutorialDict = GetPlayerTutorialDictDefault();
        playerTutorialList.ForEach(playerTutorial =>
        {
            playerTutorialDict[playerTutorial.sequenceType] = playerTutorial;
        });


        var playerTutorials = new PlayerTutorials(playerTutorialDict.Values.ToList());
        return playerTutorials;
    }

    private static Dictionary<TutorialSequenceType, PlayerTutorial> GetPlayerTutorialDictDefault()
    {
        var tutorialSequenceList = EnumUtil.GetListOfEnum<TutorialSequenceType>();

        var playerTutorialDefaultDict = tutorialSequenceList
            .Select(tutorialSequenceType => { return new PlayerTutorial(tutorialSequenceType, false); })
            .ToDictionary(playerTutorial => playerTutorial.sequenceType);

        return playerTutorialDefaultDict;
    }

    private static List<PlayerTutorial> GetPlayerTutorialListFromJson(List<JSONObject> memberTutorialJsonList)
    {
        var playerTutorialList = memberTutorialJsonList.Select(playerTutorialJson => { return GetPlayerTutorial(playerTutorialJson); }).ToList();
        return playerTutorialList;
    }

    public static PlayerTutorial GetPlayerTutorial(JSONObject tutorialJson)
    { 
        // Only presence matters: any tutorial the server lists counts as complete, since no other
        // field of the entry is read.
        var sequenceType    = EnumUtil.ConvertToEnum<TutorialSequenceType>(tutorialJson["sequenceType"].GetInteger());
        var playerTutorial  = new PlayerTutorial(sequenceType: sequenceType, isComplete: true);
        return playerTutorial;
    }

    /// <summary>
    /// Unlike GetPlayerTraining, this reads the time stamp in the same pass, with safetyParse
    /// false.
    /// </summary>
    public static PlayerTrainingData GetPlayerTrainingSubmitData(JSONObject playerTrainingJson)
    {
        var id = playerTrainingJson["id"].GetAsInteger();
        var type = (TrainingType)playerTrainingJson["type"].GetAsInteger();
        var level = playerTrainingJson["level"].GetAsInteger();
        var isTraining = playerTrainingJson["isTraining"].GetAsBool();
        var timeStamp = playerTrainingJson["timeStamp"].GetAsString(safetyParse: false);

        var trainingLevel = TrainingsModelContainer.Instance.GetTrainingLevelByTypeAndLevel(type, level);
        var playerTrainingData = new PlayerTrainingData(id, trainingLevel, timeStamp, isTraining);
        return playerTrainingData;
    }


    public static PlayerGuardians GetPlayerGuardians(JSONObject jsonMember)
    {       
        // The guardian list must be set before the decks are built, because GetMemberGuardianDecks
        // resolves deck ids through this same playerGuardians object. Slots and the selected deck
        // are applied afterwards.
        var playerGuardians = new PlayerGuardians();
        playerGuardians.SetPlayerGuardiansList(GetMemberGuardiansList(jsonMember));
        playerGuardians.SetPlayerGuardiansDeckList(GetMemberGuardianDecks(playerGuardians, jsonMember));
        playerGuardians.SetPlayerGuardianSlotsList(GetMemberGuardianSlots(jsonMember));

        // The selected deck is given by its position in the "guardianDecks" array, which is the
        // deckIndex each deck received.
        int selectedIndex = jsonMember["selectedGuardianDeckIndex"].GetAsInteger();
        playerGuardians.SetPlayerSelectedGuardianDeckByIndex(selectedIndex);

        return playerGuardians;
    }

    public static List<Guardians> GetMemberGuardiansList(JSONObject jsonMember)
    {
        // Starts from a clone of every guardian definition, keyed by refID, so the returned list
        // contains every guardian in the container, owned or not. Owned ones receive the player's
        // id, level and soul below. ToDictionary throws ArgumentException if two definitions share
        // a refID.
        var guardianDict = GuardianModelContainer.Instance.guardiansDict.Values.ToDictionary(keySelector: guardian => { return guardian.refID; }, elementSelector: guardian => { return (Guardians)guardian.Clone(); } );

        var jsonGuardiansList           = jsonMember["guardians"].GetJsonObjectList();
        jsonGuardiansList.ForEach(guardianJson =>
        {
            var refIDInt            = guardianJson["refID"].GetAsInteger();
            var refID               = (ObscuredInt)refIDInt;
            // The refID is cast to ObscuredInt to match the dictionary key type. A refID that is
            // absent from the container makes the indexer throw KeyNotFoundException.
            var guardianModel       = guardianDict[refID];
            guardianModel.id        = guardianJson["id"].GetAsInteger();
            guardianModel.level = guardianJson["level"].GetAsInteger();
            guardianModel.soul = guardianJson["soul"].GetAsInteger();
        });

        return guardianDict.Values.ToList();
    }

    public static List<GuardiansDeck> GetMemberGuardianDecks(PlayerGuardians playerGuardians, JSONObject jsonMember)
    {
        List<GuardiansDeck> guardianDecks = new List<GuardiansDeck>();

        var jsonDecksList = jsonMember["guardianDecks"].GetJsonObjectList();

        //Loop every decks 
        for (int i = 0; i < jsonDecksList.Count; i++)
        {
            var deckJson = jsonDecksList[i];
            // deckIndex is the deck's position in the JSON array.
            var guardianDeck = new GuardiansDeck()
            {
                deckIndex = i,
                guardiansList = new List<Guardians>()
            };
            
            //Loop every guardian in the deck
            deckJson.GetJsonObjectList().ForEach(memberGuardianIdJson =>
            {
                Guardians guardians = null;
                // Each element is a bare guardian id. An id of 0 or below marks an empty slot and
                // is added as null, so slot positions are kept. For example, [3, 0, 7] gives
                // guardian 3, null, guardian 7.
                int id = memberGuardianIdJson.GetInteger();
                if(id > 0)
                {
                    guardians = playerGuardians.GetPlayerGuardianByID(id);
                }

                guardianDeck.guardiansList.Add(guardians);
            });

            guardianDecks.Add(guardianDeck);
        }

        return guardianDecks;
    }

    public static List<PlayerGuardianSlot> GetMemberGuardianSlots(JSONObject jsonMember)
    {
        var playerGuardianSlotsList = new List<PlayerGuardianSlot>();
        int memberGuardianSlotUnlock = jsonMember["guardianSlotUnlock"].GetAsInteger();

        // Always builds PGConstants.MAX_GUARDIAN_SLOT slots whatever the JSON holds, and the first
        // guardianSlotUnlock of them are unlocked. For example, guardianSlotUnlock 2 unlocks
        // indexes 0 and 1 (ids 1 and 2). A value of 0 or below locks all slots, and a value above
        // the maximum unlocks all of them.
        for (int i = 0; i < PGConstants.MAX_GUARDIAN_SLOT; i++)
        {
            PlayerGuardianSlot playerGuardianSlot = new PlayerGuardianSlot()
            {
                id = i+1,
                index = i,
                isUnlock = i < memberGuardianSlotUnlock
            };

            playerGuardianSlotsList.Add(playerGuardianSlot);
        }

        return playerGuardianSlotsList;
    }


    public static PlayerSkillModel GetPlayerSkills(JSONObject jsonMember)
    {
        var playerSkills        = new PlayerSkillModel();
        // The value of "selectedSkillID" is applied as a refID, through
        // SetPlayerSelectedSkillByRefID.
        var playerSkillRefID    = jsonMember["selectedSkillID"].GetAsInteger();
        playerSkills.SetPlayerSkillList(GetPlayerSkillList(jsonMember));
        playerSkills.SetPlayerSelectedSkillByRefID(playerSkillRefID);

        return playerSkills;
    }

    public static List<Skill> GetPlayerSkillList(JSONObject jsonMember)
    {
        try
        {
            var playerSkillList = jsonMember["skills"].GetJsonObjectList()
                                                      .Select(playerSkillJson =>
                                                      {
                                                          return GetPlayerSkill(playerSkillJson);
                                                      }).ToList();
            return playerSkillList;
        }
        catch (Exception ex)
        {
            // Failures are rethrown as a plain Exception whose message is prefixed with the method
            // name. A failure in one skill gives, for example, "[GetPlayerSkillList]
            // [GetPlayerSkill] <original message>", and the whole list fails.
            throw new Exception($"[GetPlayerSkillList] {ex.Message}");
        }
    }

    public static Skill GetPlayerSkill(JSONObject playerSkillJson)
    {
        try
        {
            // The definition is fetched by refID, and the player's id and level are written onto
            // the object that SkillModelContainer returns.
            var skill = SkillModelContainer.Instance.GetSkillFromID(playerSkillJson["refID"].GetAsInteger());
            skill.id    = playerSkillJson["id"].GetAsInteger();
            skill.level = playerSkillJson["level"].GetAsInteger();
            return skill;
        }
        catch (Exception ex)
        {
            throw new Exception($"[GetPlayerSkill] {ex.Message}");
        }
    }

    public static PlayerFreeGacha GetPlayerFreeGacha(JSONObject jsonMember)
    {
        var playerFreeGacha = new PlayerFreeGacha();
        var jsonFreeGachaList = jsonMember["freeGacha"].GetJsonObjectList();
        jsonFreeGachaList.ForEach(freeGachaJson =>
        {
            // Each entry sets the time stamp for one GachaType. The string is read with
            // safetyParse true and parsed by DateTimeUtils.SafetyParse.
            GachaType type = (GachaType)freeGachaJson["type"].GetAsInteger();
            var timeStampString = freeGachaJson["timeStamp"].GetAsString(safetyParse: true);
            DateTime dateTime = DateTimeUtils.SafetyParse(timeStampString);
            playerFreeGacha.SetTimeStamp(type: type, timeStamp: dateTime);
        });
        return playerFreeGacha;
    }

    public static PlayerStages GetPlayerStages(JSONObject jsonMember)
    {
        var playerStages = new PlayerStages();
        var stageList = new List<StageGeneral>();
        var jsonStageList = jsonMember["stageGenerals"].GetJsonObjectList();
        jsonStageList.ForEach(stageJson =>
        {
            // Only stages present in the JSON are included. Each is the StageGeneral fetched by
            // stageGeneralID, with the player's star count written onto it.
            var refID = stageJson["stageGeneralID"].GetAsInteger();
            var star = stageJson["star"].GetAsInteger();
            var stageGeneral = StageModelContainer.Instance.GetStageGeneralByRefID(refID);
            stageGeneral.star = star;
            stageList.Add(stageGeneral);
        });

        playerStages.SetPlayerStageList(stageList);

        return playerStages;
    }

    public static PlayerInventories GetPlayerInventories(JSONObject jsonMember)
    {
        var garbageList     = new List<GarbageInventory>();
        var equipmentList   = new List<EquipmentInventory>();

        var jsonInventoriesList = jsonMember["inventory"].GetJsonObjectList();
        jsonInventoriesList.ForEach(inventoryJson =>
        {
            var id          = inventoryJson["id"].GetAsInteger();
            var reftID      = inventoryJson["refID"].GetAsInteger();
            var type        = (InventoryType)inventoryJson["type"].GetAsInteger();

            // Entries are split by type into two lists, and an InventoryType with no case here is
            // skipped without error. Equipment also takes level and exp from the JSON, while
            // garbage takes only its id.
            switch (type)
            {
                case InventoryType.Garbage:
                    {
                        GarbageInventory garbageInventory = InventoryModelContainer.Instance.GetGarbageByRefID(reftID);
                        garbageInventory.id = id;
                        garbageList.Add(garbageInventory);                        
                        break;
                    }
                case InventoryType.Equipment:
                    {
                        EquipmentInventory equipmentInventory   = InventoryModelContainer.Instance.GetEquipmentByRefID(reftID);
                        equipmentInventory.id                   = id;
                        equipmentInventory.level                = inventoryJson["level"].GetAsInteger();
                        equipmentInventory.exp                  = inventoryJson["exp"].GetAsInteger();

                        equipmentList.Add(equipmentInventory);                        
                        break;
                    }
            }
        });

        var playerInventories = new PlayerInventories();
        playerInventories.SetPlayerGarbageList(garbageList);
        playerInventories.SetPlayerEquipmentList(equipmentList);

        return playerInventories;
    }

    public static PlayerEquipped GetPlayerEquipped(PlayerInventories playerInventories, JSONObject jsonMember)
    {
        // Each of the four slots (weapon, shield, helm, suite) is found by inventory id in the
        // supplied playerInventories. Pass the PlayerInventories produced by GetPlayerInventories
        // for the same member JSON.
        var playerEquipped = new PlayerEquipped();

        var jsonEquipped        = jsonMember["equipped"];
        var jsonEquippedWeapon  = jsonEquipped["weapon"];
        playerEquipped.weapon   = playerInventories.GetEquipmentByID(jsonEquippedWeapon["id"].GetAsInteger());

        var jsonEquippedShield  = jsonEquipped["shield"];
        playerEquipped.shield   = playerInventories.GetEquipmentByID(jsonEquippedShield["id"].GetAsInteger());

        var jsonEquippedHead    = jsonEquipped["helm"];
        playerEquipped.helm     = playerInventories.GetEquipmentByID(jsonEquippedHead["id"].GetAsInteger());

        var jsonEquippedGloves  = jsonEquipped["suite"];
        playerEquipped.suite    = playerInventories.GetEquipmentByID(jsonEquippedGloves["id"].GetAsInteger());

        return playerEquipped;
    }

    #endregion
}
