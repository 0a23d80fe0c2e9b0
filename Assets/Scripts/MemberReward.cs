/*
 * Reads a member JSON object into coin, diamond and energy values plus inventories and guardians,
 * all fixed at construction by private setters; inventory and guardian parsing is handed to
 * MemberMethodDataParser.
 */
using System.Collections.Generic;

public class MemberReward
{
    public int coin { get; private set; }
    public int diamond { get; private set; }
    public int energy { get; private set; }
    public PlayerInventories playerInventory { get; private set; }
    public List<Guardians> playerGuardians { get; private set; }

    public MemberReward (JSONObject memberJson)
    {
        coin = memberJson ["coin"].GetInteger ();
        diamond = memberJson ["diamond"].GetInteger ();
        energy = memberJson ["energy"].GetInteger ();
        playerInventory = MemberMethodDataParser.GetPlayerInventories (memberJson);
        playerGuardians = MemberMethodDataParser.GetMemberGuardiansList (memberJson);
    }
}
