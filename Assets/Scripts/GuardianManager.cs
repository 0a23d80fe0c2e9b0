using System.Collections.Generic;
using UnityEngine;

public class GuardianManager : MonoBehaviour
{
	public GuardianModelContainer modelContainer = Singleton<GuardianModelContainer>.Instance;

	// The guardians whose level went up, waiting for their level-up dialog.
	public List<GuardianLevelupBean> guardianLevelUpList = new List<GuardianLevelupBean>();

	// Notes the guardians of the server's list that are above the player's current level of them.
	public void CheckGuardianLevelUpList(List<Guardians> serverGuardians)
	{
		Dictionary<int, Guardians> playerGuardians = Main.GameManager.player.guardians.idGuardiansDict;
		foreach (Guardians guardian in serverGuardians)
		{
			Guardians old;
			// Guardians missing from the player's dictionary are skipped, and only a strictly
			// higher level counts. The list is never cleared here, so calling this twice adds the
			// same guardian twice.
			if (playerGuardians.TryGetValue(guardian.id, out old) && (int)guardian.guardianLevel.level > (int)old.guardianLevel.level)
			{
				guardianLevelUpList.Add(new GuardianLevelupBean(guardian, old.guardianLevel.level, guardian.guardianLevel.level));
			}
		}
	}
}
