/*
 * Holds the player's progress on one achievement level: ids, progress value, success and claim
 * flags, and links to the achievement and level definitions. Every value is set once by the
 * constructor, and the private setters block later changes from outside.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerAchievement : AbstractThumbData
	{

		public PlayerAchievement(
		int id
		, int memberAchievementLevelID
		, int value
		, bool isSuccess
		, bool isClaim
		, AchievementData achievementData
		, AchievementLevelData achievementLevelData 
	)
	{
		this.id = id;
		this.memberAchievementLevelID = memberAchievementLevelID;
		this.value = value;
		this.isSuccess = isSuccess;
		this.isClaim = isClaim;
		this.achievementData = achievementData;
		this.achievementLevelData = achievementLevelData;
	}

		/// <summary>
		/// Anti-Cheat Toolkit obscured types keep the values encrypted in memory and convert
		/// implicitly to int and bool in comparisons.
		/// </summary>
		public ObscuredInt id { get; private set; }
        public ObscuredInt memberAchievementLevelID { get; private set; }
        public ObscuredInt value { get; private set; }
        public ObscuredBool isSuccess { get; private set; }
        public ObscuredBool isClaim { get; private set; }

        public AchievementData achievementData { get; private set; }
        public AchievementLevelData achievementLevelData { get; private set; }

    }
