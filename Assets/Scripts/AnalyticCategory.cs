/// <summary>
/// The category argument of AnalyticManager.Send, one value per game feature area.
/// </summary>
public enum AnalyticCategory
{
	Achievement,
	Daily_Login_Bonus,
	Daily_Quest,
	Friend_Code,
	Gacha,
	Gameplay,
	Guardians,
	Inbox,
	Inventory,
	Item_Code,
	Region,
	Shop,
	Skill,
	Training,
	User
}
