/*
 * Redeems item codes through the settings' item code panel as the coder account and checks the
 * message of the popup that follows. Redeem opens the panel through SettingsTests.OpenSettings.
 * Submit types the code, taps Redeem and runs two seconds. It then confirms the dialog through
 * FriendTests.AnswerDialog and returns the dialog's message. The last test points the API at port
 * 1, then restores GAME_SERVER_PORT and reloads API_Config in a finally block so other tests reach
 * the server again.
 */
using UnityEngine;
using Xunit;

[Collection("Game")]
public class ItemCodeTests
{
	// Opens the item code panel from the settings and submits the code there.
	private static string Redeem(string itemCode)
	{
		GameFixture.Tap(SettingsTests.OpenSettings("ItemCode", "coder"));
		return Submit(itemCode);
	}

	// Types the code into the open panel and taps Redeem; the popup's message, closed.
	private static string Submit(string itemCode)
	{
		ItemCodeController panel = MonoInstance<ItemCodeController>.Instance;
		panel.itemCodeObj.input.value = itemCode;
		GameFixture.Tap(panel.itemCodePanel.transform.Find("Redeem").gameObject);
		GameFixture.RunUntil(() => false, 2f);
		return FriendTests.AnswerDialog(d => d.confirmButton);
	}

	[Fact]
	public void ACodeBringsItsGiftToTheInboxOnce()
	{
		// Codes match regardless of case: after "welcome" succeeds, the gift titled with the upper
		// case code is in the temporary inbox data, and "WELCOME" is refused as already redeemed.
		Assert.Equal(Localization.Get("item_code_success_message"), Redeem("welcome"));
		Assert.Contains(Singleton<InboxModelContainer>.Instance.TempInboxData.gifts, g => g.title == "Item code WELCOME");
		Assert.False(MonoInstance<ItemCodeController>.Instance.itemCodePanel.activeSelf);
		Assert.Equal(Localization.Get("item_code_fail_redeemed_code"), Redeem("WELCOME"));
	}

	[Theory]
	[InlineData("NOPE", "item_code_fail_wrong_code")]
	[InlineData("OLDCODE", "item_code_fail_expire_code")]
	public void AnUnknownOrExpiredCodeIsRefused(string itemCode, string message)
	{
		Assert.Equal(Localization.Get(message), Redeem(itemCode));
	}

	[Fact]
	public void AnEmptyCodeIsRefusedBeforeItIsSentAndThePopupCloses()
	{
		// An empty code still returns a message, but no dialog remains and the panel stays shown,
		// so another code can be submitted at once.
		Assert.Contains("Form field \"itemCode\" is missing.", Redeem(""));
		Assert.Null(GameFixture.LastDialog());
		Assert.True(MonoInstance<ItemCodeController>.Instance.itemCodePanel.activeSelf);
		Assert.Equal(Localization.Get("item_code_fail_wrong_code"), Submit("NOPE"));
	}

	[Fact]
	public void AServerThatCannotBeReachedIsRetried()
	{
		string port = System.Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
		GameFixture.Tap(SettingsTests.OpenSettings("ItemCode", "coder"));
		ItemCodeController panel = MonoInstance<ItemCodeController>.Instance;
		panel.itemCodeObj.input.value = "NOPE";
		try
		{
			System.Environment.SetEnvironmentVariable("GAME_SERVER_PORT", "1");
			// LoadDefaultValue must run after each change of the variable, or API_Config keeps the
			// old port.
			API_Config.LoadDefaultValue();
			// The Redeem tap happens while port 1 is in effect; the retry comes only after the
			// finally block restores the port.
			GameFixture.Tap(panel.itemCodePanel.transform.Find("Redeem").gameObject);
			GameFixture.RunUntil(() => false, 2f);
		}
		finally
		{
			System.Environment.SetEnvironmentVariable("GAME_SERVER_PORT", port);
			API_Config.LoadDefaultValue();
		}
		// Confirming the error dialog starts the retry, which now reaches the server and answers
		// wrong-code two seconds later.
		FriendTests.AnswerDialog(d => d.confirmButton);
		GameFixture.RunUntil(() => false, 2f);
		Assert.Equal(Localization.Get("item_code_fail_wrong_code"), FriendTests.AnswerDialog(d => d.confirmButton));
	}
}
