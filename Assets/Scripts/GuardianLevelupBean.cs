/*
 * Pairs a guardian with its level before and after a level-up.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class GuardianLevelupBean
{
	public Guardians guardian;
	public int oldLevel;
	public int newLevel;

	public GuardianLevelupBean(Guardians gd, int oldLevel, int newLevel)
	{
		guardian = gd;
		this.oldLevel = oldLevel;
		this.newLevel = newLevel;
	}
}
