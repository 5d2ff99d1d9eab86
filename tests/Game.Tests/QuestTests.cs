/*
 * Plays battles, quests, story boards and the tutorial end to end through GameRun. Touches reach
 * the battle by Input.SetTouch, at x 320 for the left side and 960 for the right. WinBattle
 * alternates sides each simulated second until the level complete dialog shows its map button.
 * Tests check quest toasts, rewards and the server log, that a collected quest cannot pay twice,
 * the achievement share, the order of pre-battle story boards and how tutorial steps block input.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Xunit;

public class QuestTests
{
	/// <summary>
	/// Plays a battle from the level's play button, tapping both sides, until the level complete dialog.
	/// </summary>
	static void WinBattle()
	{
		// Waits for the Game scene, then runs at most 60 rounds of one simulated second each,
		// touching the right on even rounds and the left on odd ones. A battle still running after
		// that fails the final assert.
		Assert.True( EngineHost.RunUntil( () => GameRun.OnScene( Scenes.Game ), 1000 ) );
		for ( int i = 0; i < 60 && EngineHost.Find( "mapButton" ) == null; i++ )
		{
			Input.SetTouch( new Vector2( i % 2 == 0 ? 960f : 320f, 360f ) );
			GameRun.Settle();
		}
		Assert.NotNull( EngineHost.Find( "mapButton" ) );
	}

	[Fact]
	public void BattleKillsCompleteTheQuestThatIsToastedOnceAndCollectedWithItsReward()
	{
		using GameRun run = GameRun.OnMap();

		GameRun.Click( "1" );
		GameRun.Click( "playButton" );
		WinBattle();
		// Level 1 asks for 3 kills, so one win falls short of the quest's 5, and the restarted
		// battle completes it.
		GameRun.Click( "restartButton" );
		WinBattle();
		GameRun.Click( "mapButton" );
		Assert.True( EngineHost.RunUntil( () => GameRun.OnScene( Scenes.RegionalMap ), 1000 ) );

		GameObject toast = EngineHost.Find( "toastText" );
		Assert.Equal( "Defeat 5 enemies", toast.GetComponent<TextMeshProUGUI>().text );
		// The toast must be gone within 6 seconds of game time.
		GameRun.Settle( 6f );
		Assert.Null( EngineHost.Find( "toastText" ) );

		int coins = User.Instance.Items["SoftCurrency"];
		GameRun.Open<QuestDialogController>();
		GameRun.Click( "collectButton" );

		// Collecting pays 100 coins, records the quest as completed, and after continuing the
		// dialog shows the next goal.
		Assert.Equal( coins + 100, User.Instance.Items["SoftCurrency"] );
		Assert.Contains( "KillEnemies", User.Instance.QuestsCompleted );
		Assert.Equal( "100 Coins", EngineHost.Find( "bannerText" ).GetComponent<TextMeshProUGUI>().text );
		GameRun.Click( "continueButton" );
		Assert.Equal( "Collect 200 Coins", EngineHost.Find( "goalText" ).GetComponent<TextMeshProUGUI>().text );
		GameRun.Click( "closeButton" );
		Assert.Equal( new[] { "SetQuestProgressCommand", "FinishQuestProgressCommand", "SetQuestProgressCommand" }, run.Server.Log.GetRange( run.Server.Log.Count - 3, 3 ).ToArray() );
	}

	[Fact]
	public void CollectingTheQuestASecondTimeGrantsNothingMoreAndSendsNothing()
	{
		using GameRun run = GameRun.OnMap();
		QuestProgress quest = User.Instance.QuestProgresses["KillEnemies"];
		// Filling progress to its target makes the quest collectible without a battle.
		quest.Progress = quest.ProgressTarget;
		GameRun.Open<QuestDialogController>();
		Button collectButton = EngineHost.Find( "collectButton" ).GetComponent<Button>();
		collectButton.onClick.Invoke();
		GameRun.Click( "continueButton" );
		GameRun.Click( "closeButton" );
		int coins = User.Instance.Items["SoftCurrency"];
		int sent = run.Server.Log.Count;

		GameRun.Open<QuestDialogController>();
		// Both the stale button reference and a direct Collect call must do nothing on a quest
		// already collected: no banner, no coins, no command, and no second QuestsCompleted entry.
		collectButton.onClick.Invoke();
		quest.Collect();
		GameRun.Settle();
		Assert.Null( EngineHost.Find( "continueButton" ) );
		GameRun.Click( "closeButton" );

		Assert.Equal( coins, User.Instance.Items["SoftCurrency"] );
		Assert.Equal( sent, run.Server.Log.Count );
		Assert.Single( User.Instance.QuestsCompleted );
	}

	[Fact]
	public void PlatformAchievementProgressIsTheShareOfTheTargetReached()
	{
		using GameRun run = GameRun.OnMap();
		QuestProgress quest = User.Instance.QuestProgresses["KillEnemies"];

		quest.Progress = 1;

		// With a target of 5, progress 1 gives 1 / 5 × 100 = 20 percent.
		Assert.Equal( 20f, quest.QuestDefinition.NetworkAchievementProgress );
	}

	[Fact]
	public void PreStoryBoardChainOfTwoPlaysInOrderThenItsFinishDelegateStartsTheBattle()
	{
		using GameRun run = GameRun.OnMap();
		// Level 2 needs level 1 done, and its play button shows two story boards first.
		User.Instance.UpdateLevelProgress( "1", 0, 1, 10 );
		GameRun.Click( "2" );
		GameRun.Click( "playButton" );

		Assert.Equal( "The forest has fallen silent.", Object.FindObjectOfType<StoryBoardDialogController>().text.text );
		GameRun.Click( "continueButton" );
		Assert.Equal( "Only you can find out why.", Object.FindObjectOfType<StoryBoardDialogController>().text.text );
		// Nothing loads between the boards; the battle loads only after the second board finishes.
		Assert.DoesNotContain( Scenes.Preload, run.ScenesLoaded );
		GameRun.Click( "continueButton" );

		Assert.Null( Object.FindObjectOfType<StoryBoardDialogController>() );
		Assert.True( EngineHost.RunUntil( () => GameRun.OnScene( Scenes.Game ), 1000 ) );
	}

	static bool Showing( string text )
	{
		return EngineHost.FindAll( "text" ).Exists( shown => shown.GetComponent<TextMeshProUGUI>().text == text );
	}

	[Fact]
	public void TutorialStepBlocksTheOtherSideUntilItsOwnSideCompletesIt()
	{
		using GameRun run = GameRun.OnMap();
		GameRun.Click( "1" );
		GameRun.Click( "playButton" );
		string step1 = MetaData.Instance.tutorialDefinitions["Basics1"].text;
		Assert.True( EngineHost.RunUntil( () => Showing( step1 ), 3000 ) );

		// While step one is shown, a left touch leaves it up, with left input and actions blocked.
		Input.SetTouch( new Vector2( 320f, 360f ) );
		GameRun.Settle();
		Assert.True( Showing( step1 ) );
		Assert.True( TutorialController.BlockLeftInput && TutorialController.blockActions );

		// A right touch completes the step. The next step blocks right input until a left touch
		// ends the Basics chain and unblocks actions.
		Input.SetTouch( new Vector2( 960f, 360f ) );
		GameRun.Settle();
		Assert.False( Showing( step1 ) );
		Assert.True( EngineHost.RunUntil( () => TutorialController.BlockRightInput, 3000 ) );
		Input.SetTouch( new Vector2( 320f, 360f ) );
		GameRun.Settle();

		Assert.False( TutorialController.blockActions );
		Assert.Contains( "Basics", GameController.gameController.battleReportBuilder.completedTutorialChains );
	}
}
