/*
 * Drives the training scene as the veteran. A paid LifeUp training must charge its price, start a
 * timer and a local notification, then offer acceptance that raises the level; an unaffordable
 * Attack training must stop at the no-coin dialog.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class TrainingTests
{
	private static TrainingSceneController Open()
	{
		GameFixture.SignIn("veteran");
		Main.GameManager.ChangeScene(GameManager.Scene.Training);
		Assert.True(GameFixture.RunUntil(() => Main.GameManager.onScene == GameManager.Scene.Training && TrainingSceneController.Instance != null, 30f));
		GameFixture.RunUntil(() => false, 1f);
		return TrainingSceneController.Instance;
	}

	private static AlertDialog Dialog()
	{
		// The most recent active AlertDialog, or null when none is showing, so a missing dialog
		// fails at its first member access.
		return Object.FindObjectsOfType<AlertDialog>().LastOrDefault(d => d.gameObject.activeInHierarchy);
	}

	// Start: the price in coin, the countdown, the notification for its end; end: the accept button takes the next level.
	[Fact]
	public void TrainingRunsToItsEndAndBringsTheNextLevel()
	{
		TrainingObj hp = Open().hpObj;
		PlayerTrainingData training = Main.GameManager.player.trainings.GetPlayerTrainingDataByType(TrainingType.LifeUp);
		int level = training.trainingLevel.level, coin = Main.GameManager.player.playerCoin, price = training.trainingLevel.price;
		GameFixture.Tap(hp.trainingButton);
		GameFixture.Tap(Dialog().yesButton);
		// Waiting for the LifeUp timer entry puts the coin check after the start has taken effect.
		Assert.True(GameFixture.RunUntil(() => Main.PG_TimeManager.trainingTimeModelDict[TrainingType.LifeUp] != null, 30f));
		Assert.Equal(coin - price, (int)Main.GameManager.player.playerCoin);
		Assert.True(hp.trainDuty.activeSelf);
		Assert.NotNull(LocalNotification.Find(6));
		System.DateTime end = System.DateTime.Now.AddSeconds(10);
		// The 1e7-second limit never binds; the loop stops on the accept button or after ten
		// wall-clock seconds, whichever comes first.
		GameFixture.RunUntil(() => hp.acceptButton.activeSelf || System.DateTime.Now > end, 1e7f);
		Assert.True(hp.acceptButton.activeSelf);
		GameFixture.Tap(hp.acceptButton);
		Assert.True(GameFixture.RunUntil(() => Main.GameManager.player.trainings.GetPlayerTrainingLevelByType(TrainingType.LifeUp).level == level + 1, 30f));
		Assert.False(hp.acceptButton.activeSelf);
	}

	// The client refuses a training the member's coin does not cover: the no-coin alert, no request.
	[Fact]
	public void TrainingNeedsItsPriceInCoin()
	{
		TrainingObj atk = Open().atkObj;
		Player player = Main.GameManager.player;
		int coin = player.playerCoin;
		// One coin short of the price makes the client refuse; the real balance is put back after
		// a second of frames, before any assertion can fail.
		player.playerCoin = player.trainings.GetPlayerTrainingLevelByType(TrainingType.Attack).price - 1;
		GameFixture.Tap(atk.trainingButton);
		GameFixture.RunUntil(() => false, 1f);
		player.playerCoin = coin;
		Assert.Equal(Localization.Get("dialog_no_coin"), Dialog().titleLabel.text);
		Assert.Null(Main.PG_TimeManager.trainingTimeModelDict[TrainingType.Attack]);
	}
}
