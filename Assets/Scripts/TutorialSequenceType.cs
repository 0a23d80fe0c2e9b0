// The tutorial's sequences in the order a new member plays them; the server stores the completed ones by this number.
public enum TutorialSequenceType
{
	/// <summary>
	/// GamePlay and CreateCharacter count as done once a character exists.
	/// </summary>
	GamePlay,
	CreateCharacter,
	OpenGacha,
	GuardianSubmit,
	EquipNewbieSword,
	Fusion,
	Sell,
	SkillUpgrade,
	SkillSubmit,
	TrainingSubmit,
	WorldMap,
	Friend
}
