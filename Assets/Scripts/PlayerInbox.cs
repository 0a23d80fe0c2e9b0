/// <summary>
/// Empty class with no members, so instances carry no player inbox state.
/// </summary>
public class PlayerInbox
{

}
