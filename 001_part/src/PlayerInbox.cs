public class PlayerInbox
{

}
