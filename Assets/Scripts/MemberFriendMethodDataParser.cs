/*
 * Turns friend JSON from member replies into Friend objects and lists of them. ParseFriendData
 * builds one Friend by looking up the training level, the skill and four equipment items in the
 * model containers. The list helpers run it on every array element, then set the stance and IDs
 * their list needs. Several friend method classes call these static helpers inside a try/catch, so
 * one malformed entry aborts the whole list.
 */
using System.Collections.Generic;
using UnityEngine;

public class MemberFriendMethodDataParser : MonoBehaviour
{
    public static MemberFriendData GetMemberFriendData(JSONObject memberJson)
    {
        // The pending and request arrays are both parsed by GetPendingFriendList, so request
        // entries also get FriendStance.PendingList and a memberFriendID.
        MemberFriendData memberData = new MemberFriendData()
        {
            friendData = GetFriendList(memberJson["friends"]),
            pendingData = GetPendingFriendList(memberJson["pending"]),
            requestData = GetPendingFriendList(memberJson["request"])
        };

        return memberData;
    }

    /// <summary>
    /// Used for confirmed friends and for stage assist friends. Each entry gets
    /// FriendStance.FriendList, its memberFriendID, and two timestamps parsed by
    /// DateTimeUtils.SafetyParse. An empty array gives an empty list.
    /// </summary>
    public static List<Friend> GetFriendList(JSONObject friendsJson)
    {
        List<Friend> friendList = new List<Friend>();
        List<JSONObject> friendsListJson = friendsJson.GetJsonObjectList();
        friendsListJson.ForEach((friendJson) =>
        {
            Friend friend = ParseFriendData(friendJson);
            friend.friendStance = FriendStance.FriendList;
            friend.memberfriendID = friendJson["memberFriendID"].GetInteger();
            friend.energyGiftTimeStamp = DateTimeUtils.SafetyParse(friendJson["energyGiftTimeStamp"].GetString(true));
            friend.helpTimeStamp = DateTimeUtils.SafetyParse(friendJson["helpTimeStamp"].GetString(true));
            friendList.Add(friend);
        });

        return friendList;
    }

    public static List<Friend> GetPendingFriendList(JSONObject friendsJson)
    {
        List<Friend> pendingList = new List<Friend>();
        List<JSONObject> pendingListJson = friendsJson.GetJsonObjectList();
        pendingListJson.ForEach((friendJson) =>
        {
            Friend friend = ParseFriendData(friendJson);
            friend.friendStance = FriendStance.PendingList; ;
            friend.memberfriendID = friendJson["memberFriendID"].GetInteger();
            pendingList.Add(friend);
        });

        return pendingList;
    }

    /// <summary>
    /// Sets neither stance nor memberFriendID, so those fields keep Friend's defaults. Used for
    /// assist strangers.
    /// </summary>
    public static List<Friend> GetNonFriendList(JSONObject friendsJson)
    {
        List<Friend> pendingList = new List<Friend>();
        List<JSONObject> pendingListJson = friendsJson.GetJsonObjectList();
        pendingListJson.ForEach((friendJson) =>
        {
            Friend friend = ParseFriendData(friendJson);
            pendingList.Add(friend);
        });

        return pendingList;
    }

    public static Friend ParseFriendData(JSONObject friendJson)
    {
        // Training level, selected skill and each equipped item all come from container singleton
        // lookups keyed by a level or ID read from the JSON.
        int attackLevel = friendJson["trainingsAttackLevel"].GetInteger();
        TrainingLevel trainingData = Singleton<TrainingsModelContainer>.Instance.GetTrainingLevelByTypeAndLevel(TrainingType.Attack, attackLevel);

        int skillID = friendJson["selectedSkill"]["refID"].GetInteger();
        int skillLevel = friendJson["selectedSkill"]["level"].GetInteger();
        PlayerSkillModel us = new PlayerSkillModel();
        Skill usSkill = Singleton<SkillModelContainer>.Instance.GetSkillFromID(skillID);
        // The level from the JSON is written onto the object returned by GetSkillFromID before it
        // is set on the new PlayerSkillModel.
        usSkill.level = skillLevel;
        us.SetPlayerSelectedSkill(usSkill);

        JSONObject equippedBy = friendJson["equipped"];

        JSONObject weapon = equippedBy["weapon"];
        var weaponEquipmentData = Singleton<InventoryModelContainer>.Instance.GetEquipmentByRefID(weapon["refID"].GetInteger());
        // Each slot reads its refID to look up the equipment, then overwrites level on the
        // returned object. Shield, helm and suite follow the same two steps.
        weaponEquipmentData.level = weapon["level"].GetInteger();

        JSONObject shield = equippedBy["shield"];
        var shieldEquipmentData = Singleton<InventoryModelContainer>.Instance.GetEquipmentByRefID(shield["refID"].GetInteger());
        shieldEquipmentData.level = shield["level"].GetInteger();

        JSONObject helm = equippedBy["helm"];
        var helmEquipmentData = Singleton<InventoryModelContainer>.Instance.GetEquipmentByRefID(helm["refID"].GetInteger());
        helmEquipmentData.level = helm["level"].GetInteger();

        JSONObject suite = equippedBy["suite"];
        var suiteEquipmentData = Singleton<InventoryModelContainer>.Instance.GetEquipmentByRefID(suite["refID"].GetInteger());
        suiteEquipmentData.level = suite["level"].GetInteger();

        // eye is read from the upperFace key and mouth from lowerFace. The integer gender goes
        // through EnumUtil.ConvertToEnum.
        Friend friend = new Friend()
        {
            memberID = friendJson["id"].GetInteger(),
            jalnorexUserID = friendJson["userID"].GetString(false),
            name = friendJson["name"].GetString(false),
            level = friendJson["level"].GetInteger(),
            hair = friendJson["hair"].GetString(false),
            eye = friendJson["upperFace"].GetAsString(false),
            mouth = friendJson["lowerFace"].GetString(false),
            gender = EnumUtil.ConvertToEnum<Gender>(friendJson["gender"].GetInteger()),
            trainingAttack = trainingData,
            playerSkillModel = us,
            weapon = weaponEquipmentData,
            shield = shieldEquipmentData,
            helm = helmEquipmentData,
            suite = suiteEquipmentData
        };
        // Runs only after every field, including equipment, training and skill, has been assigned
        // in the initializer.
        friend.GenerateStat();
        return friend;
    }
}
