/// <summary>
/// Base for API methods that need a logged-in member. After the base defaults, every request form
/// gets the player's memberID and authToken, and validation also covers both keys.
/// </summary>
public abstract class MemberAPI_Method : API_Method
{
	#region ServerRequestForm

	public override void AddDefaultToServerRequestForm(ServerRequestForm serverRequestForm)
	{
		base.AddDefaultToServerRequestForm(serverRequestForm);
		serverRequestForm.AddField("memberID", Main.GameManager.player.memberID);
		serverRequestForm.AddField("authToken", Main.GameManager.authToken);
	}

	public override void ValidateServerRequestForm(ServerRequestForm serverRequestForm)
	{
		base.ValidateServerRequestForm(serverRequestForm);
		ValidateServerRequestFormByKey(serverRequestForm, "memberID");
		ValidateServerRequestFormByKey(serverRequestForm, "authToken");
	}

	#endregion
}
