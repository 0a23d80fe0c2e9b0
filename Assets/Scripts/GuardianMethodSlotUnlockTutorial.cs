/*
 * Sends the same slot-unlock request to the tutorial endpoint,
 * member.guardians.slot.unlock.tutorial.
 */
using UnityEngine;

public class GuardianMethodSlotUnlockTutorial : GuardianMethodSlotUnlock
{
    public override string methodName
    {
        get
        {
            return base.methodName + ".tutorial";
        }
    }
}
