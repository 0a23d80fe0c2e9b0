/*
 * Fills a deck's slot thumbs from its guardian list, locking every slot whose position is at or
 * past the number of unlocked player slots.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuardianDeckWidget : MonoBehaviour
{
	public GuardianDeckThumb[] guardianSlot;

	
	// Use this for initialization	
	public void Init(GuardiansDeck deck)
	{
		List<Guardians> gs = deck.guardiansList;
		// Uses a count, not which slots are unlocked: with 2 unlocked, positions 0 and 1 show
		// guardians and position 2 shows a lock.
		int unlocked = GetSlockUnlocked();
		for(int i = 0 ; i < gs.Count;i++)
		{
			if (i >= unlocked)
			{
				guardianSlot[i].InitLockSlot();
			}
			else
			{
				if(gs[i].IsNotNull()) {
					guardianSlot[i].Init(gs[i]);
				}
				
			}
			
		}
	}

	/// <summary>
	/// Counts the player's guardian slots whose isUnlock flag is set.
	/// </summary>
	int GetSlockUnlocked()
	{
		List<PlayerGuardianSlot> slots = Main.GameManager.player.guardians.guardianSlots;
		int unlocked = 0;
		slots.ForEach(slotUnlocked =>
		{
			if(slotUnlocked.isUnlock)
			{
				unlocked++;
			}
		});
		return unlocked;
	}
}
