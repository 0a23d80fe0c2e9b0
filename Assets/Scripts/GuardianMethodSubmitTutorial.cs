/*
 * Sends the same submit request to member.guardians.submit.tutorial; GuardianAPI chooses it while
 * the tutorial is incomplete.
 */
using UnityEngine;

public class GuardianMethodSubmitTutorial : GuardianMethodSubmit
{
    public override string methodName
    {
        get
        {
            return base.methodName + ".tutorial";
        }
    }
}
