using UnityEngine;
using Xunit;

[Collection("Game")]
public class ItemCodeTests
{
	// Types the code in the item code panel and taps Redeem; the popup's message, closed.
	private static string Redeem(string itemCode)
	{
		GameFixture.SignIn("coder");
		ItemCodeController panel = MonoInstance<ItemCodeController>.Instance;
		panel.SetItemCodePanel(true);
		panel.itemCodeObj.input.value = itemCode;
		GameFixture.Tap(panel.itemCodePanel.transform.Find("Redeem").gameObject);
		GameFixture.RunUntil(() => false, 2f);
		return FriendTests.AnswerDialog(d => d.confirmButton);
	}

	[Fact]
	public void ACodeBringsItsGiftToTheInboxOnce()
	{
		Assert.Equal("item_code_success_message", Redeem("welcome"));
		Assert.Contains(Singleton<InboxModelContainer>.Instance.TempInboxData.gifts, g => g.title == "Item code WELCOME");
		Assert.False(MonoInstance<ItemCodeController>.Instance.itemCodePanel.activeSelf);
		Assert.Equal("item_code_fail_redeemed_code", Redeem("WELCOME"));
	}

	[Theory]
	[InlineData("NOPE", "item_code_fail_wrong_code")]
	[InlineData("OLDCODE", "item_code_fail_expire_code")]
	public void AnUnknownOrExpiredCodeIsRefused(string itemCode, string message)
	{
		Assert.Equal(message, Redeem(itemCode));
	}

	[Fact]
	public void AnEmptyCodeIsRefusedBeforeItIsSent()
	{
		Assert.Contains("Form field \"itemCode\" is missing.", Redeem(""));
	}
}
