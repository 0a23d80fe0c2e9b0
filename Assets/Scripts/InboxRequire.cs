/*
 * Identifies one inbox message for the gift, read and delete requests; the value is 0 when unset.
 */
using UnityEngine; 

public class InboxRequire  
{
	public int memberInboxID = 0;
}
