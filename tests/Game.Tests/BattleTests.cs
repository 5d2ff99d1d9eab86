/*
 * Plays level 1 through the stub engine and checks how battles play out and end. Most tests open a
 * GameRun on the regional map, seed user state, enter the battle by clicking named buttons, then
 * step frames with simulated touches. They assert on the static game singletons (GameController,
 * User.Instance, Session), the battle report and the server's command log. The helpers read
 * GameController.gameController, so they only work after EnterBattle has created it. The fade test
 * resets the engine itself and runs without a GameRun or a scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The battle and its end: played from the regional map through the level info dialog into the
/// Game scene, with taps fed as a player gives them.
/// </summary>
public class BattleTests
{
	/// <summary>
	/// Touch points a quarter and three quarters across the screen at half height, one on each side
	/// of the centre line. At a width of 800, for example, Right is x 600 and Left is x 200. Being
	/// static readonly, both are fixed when the class is first used.
	/// </summary>
	static readonly Vector2 Right = new Vector2( Screen.width * 0.75f, Screen.height * 0.5f );
	static readonly Vector2 Left = new Vector2( Screen.width * 0.25f, Screen.height * 0.5f );

	/// <summary>
	/// Presses play on level 1 (a kill goal) and waits for the battle's pre-game delay to begin.
	/// </summary>
	static void EnterBattle()
	{
		// Buttons are found by object name: "1" is level 1 on the map, then play in the level info
		// dialog.
		GameRun.Click( "1" );
		GameRun.Click( "playButton" );
		// Fails if the Game scene's controller has not appeared within 2000 frames of running.
		Assert.True( EngineHost.RunUntil( () => GameController.gameController != null, 2000 ) );
	}

	/// <summary>
	/// Level 1 once won before: no tutorial, pause offered.
	/// </summary>
	static void LevelOneWonBefore()
	{
		// The third argument is the star count; the later test that passes 3 reads it back with
		// StarCount(0). Marking "Basics" done stops the tutorial from blocking taps.
		User.Instance.UpdateLevelProgress( "1", 0, 1, 30 );
		User.Instance.tutorialsCompleted.Add( "Basics" );
	}

	/// <summary>
	/// A tap and the frame after it with no finger down.
	/// </summary>
	static void Tap( Vector2 side )
	{
		Input.SetTouch( side );
		// Three frames pass after the touch is set. The game sees the press, then a frame with no
		// finger down, before the caller checks anything.
		EngineHost.Run( 3 );
	}

	/// <summary>
	/// Taps towards the nearest obstacle in reach, as a player reacts (and the side a tutorial step
	/// asks for), until the battle is over.
	/// </summary>
	static void FightUntilOver()
	{
		// At most 6000 turns of 3 frames (a tap) or 1 frame (no tap), so at most 18000 frames. The
		// loop stops as soon as GameOver is set, and the Assert below fails if the cap comes
		// first.
		for ( int frame = 0; frame < 6000 && !GameController.gameController.GameOver; frame++ )
		{
			PlayerController player = GameController.playerController;
			// While the tutorial blocks actions, the side it leaves open is tapped. The right
			// obstacle is checked before the left, so when both are in reach the right one is
			// taken.
			if ( TutorialController.blockActions )
				Tap( TutorialController.BlockRightInput ? Left : Right );
			else if ( player.InTargetingRange( GameController.obstacleMovementController.nearestRightObstacle ) )
				Tap( Right );
			else if ( player.InTargetingRange( GameController.obstacleMovementController.nearestLeftObstacle ) )
				Tap( Left );
			else
				EngineHost.Frame();
		}
		Assert.True( GameController.gameController.GameOver );
	}

	/// <summary>
	/// Read afresh from the current GameController, so after a scene reload it gives the new
	/// battle's report. A test that needs the old one must keep it first.
	/// </summary>
	static BattleReportCommand Report
	{
		get { return GameController.gameController.battleReportBuilder.report; }
	}

	static void WaitForDialog<T>() where T : DialogController
	{
		Assert.True( EngineHost.RunUntil( () => Object.FindObjectOfType<T>() != null, 1000 ), typeof( T ).Name + " not shown" );
	}

	/// <summary>
	/// The first enemy on the right, once it has come within the hero's reach.
	/// </summary>
	static EnemyController RightEnemyInReach()
	{
		EnemyController enemy = null;
		// The enemy is assigned inside the condition so the last one found can be returned. An
		// enemy with a negative Direction is taken as one on the right.
		Assert.True( EngineHost.RunUntil( () => ( enemy = GameController.obstacleMovementController.EnemyControllers.FirstOrDefault( e => e.Direction < 0 ) ) != null
			&& GameController.playerController.InTargetingRange( enemy ), 2000 ) );
		return enemy;
	}

	[Fact]
	public void ShortLevelIsWonByTapping()
	{
		using GameRun run = GameRun.OnMap();
		// Without LevelOneWonBefore, the Basics tutorial runs in this battle.
		EnterBattle();

		// Taps in the pre-game delay, and on the side the tutorial holds shut, change nothing.
		Tap( Right );
		Assert.False( GameController.gameController.GameOn );
		Assert.True( EngineHost.RunUntil( () => TutorialController.blockActions, 1000 ) );
		// Left is the side the tutorial holds shut here. The empty attack queue and madeMove false
		// show that neither tap registered.
		Tap( Left );
		Assert.Empty( GameController.playerController.attackQueue );
		Assert.False( GameController.playerController.madeMove );

		FightUntilOver();

		Assert.True( GameController.playerController.Alive );
		Assert.True( GameController.gameController.battleReportBuilder.Won );
		// Level 1 has a kill goal, so winning means at least killGoal kills.
		Assert.True( GameController.gameController.KillGoalEnemiesKilled >= Session.LevelDefinition.killGoal );
	}

	[Fact]
	public void HeroWhoDiesIsOfferedAReviveAndLosesWithoutIt()
	{
		using GameRun run = GameRun.OnMap();
		LevelOneWonBefore();
		EnterBattle();

		// With no taps the hero is eventually killed; up to 20000 frames are allowed.
		Assert.True( EngineHost.RunUntil( () => !GameController.playerController.Alive, 20000 ) );
		WaitForDialog<ReviveDialogController>();
		// While the revive dialog is up, the battle is not yet over. Declining with continueButton
		// ends it.
		Assert.False( GameController.gameController.GameOver );
		GameRun.Click( "continueButton" );

		Assert.True( GameController.gameController.GameOver );
		Assert.False( Report.won );
		Assert.Equal( GameResult.DEFEATED, Report.loseReason );
		WaitForDialog<LevelDefeatDialogController>();
	}

	[Fact]
	public void DeathInTheStepThatMeetsTheGoalEndsTheBattleWithoutARevive()
	{
		using GameRun run = GameRun.OnMap();
		LevelOneWonBefore();
		EnterBattle();
		EnemyController enemy = RightEnemyInReach();
		PlayerController player = GameController.playerController;

		// The goal is met and the lethal damage is dealt before a single frame runs, so both fall
		// in the same step.
		for ( int kill = 0; kill < Session.LevelDefinition.killGoal; kill++ )
			GameController.gameController.IncrementEnemyKilled( enemy );
		// MaxArmor plus MaxHealth is enough to empty the armour and then the health at the normal
		// damage multiplier.
		player.ReceiveDamage( new Damage( player.MaxArmor + player.MaxHealth ), enemy );
		EngineHost.Frame();

		Assert.True( GameController.gameController.GameOver );
		// Allows time for a revive dialog to appear, so its absence means none was offered.
		GameRun.Settle( 3f );
		Assert.Null( Object.FindObjectOfType<ReviveDialogController>() );
	}

	[Fact]
	public void ReviveCountdownRunsOnTheDevicesClockWhateverTheServersSkew()
	{
		using GameRun run = GameRun.OnMap();
		// A large server clock skew; the timer text must still start from the full duration.
		Session.clientServerTimeSkew = 1000;

		// Shown directly, with no battle running.
		DialogController.Get<ReviveDialogController>().ShowWithDelegatesAndDelay();
		GameRun.Settle();

		Assert.Equal( ReviveConstants.allowReviveDuration.ToString(), EngineHost.Find( "timerText" ).GetComponent<TMPro.TextMeshProUGUI>().text );
	}

	[Fact]
	public void AnnihilationKillsAnArmouredHeroWhoTakesLessDamage()
	{
		using GameRun run = GameRun.OnMap();
		LevelOneWonBefore();
		User.Instance.CurrentHeroProgress.armorLevel = 1;
		EnterBattle();
		EnemyController enemy = RightEnemyInReach();
		PlayerController player = GameController.playerController;
		// This halves received damage. The Annihilate call must still empty the armour and kill
		// the hero.
		player.playerValueArray.SetMultiplier( PlayerStat.ReceiveDamageMultiplier, 0.5f, "Test" );

		player.Annihilate( enemy );

		Assert.Equal( 0f, player.Armor );
		Assert.False( player.Alive );
	}

	[Fact]
	public void EffectRemovedWhileFadingInFadesOutFromWhereItWas()
	{
		// Resets only the engine, with no GameRun, because the token needs nothing but simulated
		// time.
		EngineHost.Reset();
		FloatLerpToken token = new FloatLerpToken( 1f, 1f, 2f, 0.2f );
		EngineHost.RunSeconds( 0.5f );
		// The value partway through fading in, after 0.5 seconds.
		float reached = token.Value;

		token.ForceRemoval();
		// Removal must not make the value jump; it is compared to 3 decimal places.
		Assert.Equal( reached, token.Value, 3 );
		EngineHost.RunSeconds( 0.1f );
		// A tenth of a second later it has moved down from where it was but has not yet reached
		// zero.
		Assert.InRange( token.Value, 0.01f, reached - 0.01f );
		EngineHost.RunSeconds( 0.5f );

		Assert.True( token.Completed );
		Assert.Equal( 0f, token.Value );
	}

	[Fact]
	public void AttackHitsAnEnemyInRangeAndMissesWithNothingInRange()
	{
		using GameRun run = GameRun.OnMap();
		LevelOneWonBefore();
		EnterBattle();
		PlayerController player = GameController.playerController;

		EnemyController enemy = RightEnemyInReach();
		Tap( Right );
		// The enemy's lost health shows the hit landed. The combo count and the miss count confirm
		// it was one clean hit.
		Assert.True( EngineHost.RunUntil( () => enemy.Health < enemy.MaxHealth, 100 ) );
		Assert.Equal( 1, GameController.gameController.ComboCount );
		Assert.Equal( 0, player.totalMisses );

		Assert.False( player.InTargetingRange( GameController.obstacleMovementController.nearestLeftObstacle ) );
		// Waits for the first attack to finish before attempting the second.
		Assert.True( EngineHost.RunUntil( () => player.State.CanAttemptAttack, 200 ) );
		Tap( Left );
		// A tap with nothing in range is a miss: the hero is dazed and totalMisses becomes 1.
		Assert.True( EngineHost.RunUntil( () => player.State == player.dazedState, 100 ) );
		Assert.Equal( 1, player.totalMisses );
	}

	[Fact]
	public void DamageGoesToArmourBeforeHealth()
	{
		using GameRun run = GameRun.OnMap();
		LevelOneWonBefore();
		User.Instance.CurrentHeroProgress.armorLevel = 1;
		EnterBattle();
		PlayerController player = GameController.playerController;
		// armorLevel 1 is what gives the hero armour in this battle.
		Assert.True( player.MaxArmor > 0 );

		// With no taps, enemies hit the hero. After the first hit only the armour has dropped.
		Assert.True( EngineHost.RunUntil( () => player.totalHitsTaken == 1, 5000 ) );
		Assert.True( player.Armor < player.MaxArmor );
		Assert.Equal( player.MaxHealth, player.Health );

		Assert.True( EngineHost.RunUntil( () => player.Health < player.MaxHealth, 10000 ) );
		// Strength is read from the first enemy in the list, so the check assumes the hit came
		// from an enemy with that strength.
		float strength = GameController.obstacleMovementController.EnemyControllers.First().Strength;
		Assert.Equal( 0f, player.Armor );
		Assert.Equal( player.MaxHealth - strength, player.Health );
	}

	[Fact]
	public void ProjectileHitByTheHeroIsDeflectedBackIntoItsShooter()
	{
		using GameRun run = GameRun.OnMap();
		LevelOneWonBefore();
		EnterBattle();
		PlayerController player = GameController.playerController;
		EnemyController shooter = null;
		// Shot from where a gunner stands.
		Assert.True( EngineHost.RunUntil( () => ( shooter = GameController.obstacleMovementController.EnemyControllers.FirstOrDefault() ) != null
			&& shooter.CachedPosition.x - player.CachedPosition.x < MetaData.Instance.enemyDefinitions["Gunner"].attackRange, 2000 ) );
		ProjectileController shot = ProjectileController.SpawnProjectile( MetaData.Instance.projectileDefinitions["Bullet"], shooter, true );
		Assert.True( EngineHost.RunUntil( () => player.InTargetingRange( shot ), 500 ) );
		Tap( Right );

		// A deflected shot no longer targets the player, and its Direction becomes 1.
		Assert.True( EngineHost.RunUntil( () => !shot.targetingPlayer, 100 ) );
		Assert.Equal( 1, shot.Direction );
		Assert.True( EngineHost.RunUntil( () => shooter.Health < shooter.MaxHealth, 500 ) );
		// The shooter is hurt by its own bullet and the hero is never hit.
		Assert.Equal( 0, player.totalHitsTaken );
	}

	[Fact]
	public void WonBattleIsReportedAndItsRewardsAreInTheUsersItems()
	{
		using GameRun run = GameRun.OnMap();
		ItemDefinition softCurrency = CurrencyConstants.Instance.SoftCurrencyItemDefinition;
		int softCurrencyBefore = User.Instance.ItemCount( softCurrency );
		EnterBattle();
		FightUntilOver();
		// As sent: the report goes out as the battle ends, the drops still fly to the HUD after.
		int reportedExperience = Report.experience;
		WaitForDialog<LevelCompleteDialogController>();

		Assert.True( Report.won );
		Assert.InRange( Report.stars, 1, 3 );
		Assert.True( Report.experience > 0 );
		Assert.True( Report.winOnlyRewards[softCurrency.name] > 0 );
		Assert.Equal( softCurrencyBefore + Report.winOnlyRewards[softCurrency.name], User.Instance.ItemCount( softCurrency ) );
		// The star currency equals the stars earned, so the user held none before this battle.
		Assert.Equal( Report.stars, User.Instance.ItemCount( CurrencyConstants.Instance.StarCurrencyItemDefinition ) );
		Assert.Equal( Report.stars, User.Instance.LevelProgress( "1" ).StarCount( 0 ) );
		Assert.Equal( reportedExperience, User.Instance.CurrentHeroProgress.experience );
		// An index above zero means other commands came first. The report must be followed
		// directly by the two sync commands, in that order.
		int reported = run.Server.Log.IndexOf( "BattleReportCommand" );
		Assert.True( reported > 0 );
		Assert.Equal( new[] { "BattleReportCommand", "SyncDistressSettingsCommand", "SyncUserSettingsCommand" }, run.Server.Log.Skip( reported ).Take( 3 ) );

		GameRun.Click( "mapButton" );
		Assert.True( EngineHost.RunUntil( () => GameRun.OnScene( Scenes.RegionalMap ), 1000 ) );
	}

	[Fact]
	public void StarsAlreadyEarnedAreNotRewardedAgain()
	{
		using GameRun run = GameRun.OnMap();
		LevelOneWonBefore();
		// Three stars already held; a new win of at most three adds none.
		User.Instance.UpdateLevelProgress( "1", 0, 3, 30 );
		EnterBattle();
		FightUntilOver();

		Assert.True( Report.won );
		Assert.Equal( 0, GameController.gameController.battleReportBuilder.StarCountDifference );
		Assert.Equal( 0, User.Instance.ItemCount( CurrencyConstants.Instance.StarCurrencyItemDefinition ) );
		// The stored count stays 3 however many stars this win earns.
		Assert.Equal( 3, User.Instance.LevelProgress( "1" ).StarCount( 0 ) );
	}

	[Fact]
	public void LevelGainedInBattleGivesTheLevelUpRewardAndDialog()
	{
		using GameRun run = GameRun.OnMap();
		HeroProgress hero = User.Instance.CurrentHeroProgress;
		// One point below the first level threshold, so any experience from the win levels the
		// hero up. With a threshold of 100, for example, the hero starts at 99.
		hero.experience = hero.HeroDefinition.levelExperiences[0] - 1;
		ItemDefinition reward = CurrencyConstants.Instance.LevelUpItemDefinition;
		int rewardBefore = User.Instance.ItemCount( reward );
		EnterBattle();
		FightUntilOver();
		WaitForDialog<LevelCompleteDialogController>();

		Assert.Equal( 1, hero.Level );
		Assert.Equal( CurrencyConstants.Instance.levelUpItemAmount, Report.neutralRewards[reward.name] );
		Assert.Equal( rewardBefore + CurrencyConstants.Instance.levelUpItemAmount, User.Instance.ItemCount( reward ) );

		GameRun.Click( "mapButton" );
		Assert.True( EngineHost.RunUntil( () => GameRun.OnScene( Scenes.RegionalMap ), 1000 ) );
		// The level-up dialog appears on the map after the return, not in the battle.
		WaitForDialog<LevelUpDialogController>();
		LevelUpDialogController levelUp = Object.FindObjectOfType<LevelUpDialogController>();
		Assert.Equal( new[] { "Level", "1", "2" }, new[] { levelUp.statNameTexts[0].text, levelUp.oldValueTexts[0].text, levelUp.newValueTexts[0].text } );
	}

	[Theory]
	[InlineData( true )]
	[InlineData( false )]
	public void ReviveIsPaidForOrNotAffordable( bool affordable )
	{
		using GameRun run = GameRun.OnMap();
		LevelOneWonBefore();
		ItemPriceDefinition price = MetaData.Instance.itemPriceDefinitions[ReviveConstants.itemPriceName];
		ItemDefinition currency = price.AnyCostItemDefinition;
		if ( !affordable )
			User.Instance.UpdateItemCount( currency, price.AnyCostCount - 1 - User.Instance.ItemCount( currency ), "Spent" );
		int currencyBefore = User.Instance.ItemCount( currency );
		EnterBattle();
		PlayerController player = GameController.playerController;
		Assert.True( EngineHost.RunUntil( () => !player.Alive, 20000 ) );
		WaitForDialog<ReviveDialogController>();

		GameRun.Click( "reviveButton" );

		if ( affordable )
		{
			Assert.Equal( currencyBefore - price.AnyCostCount, User.Instance.ItemCount( currency ) );
			// Two purchases: the level's entry cost and the revive.
			Assert.Equal( 2, run.Server.Log.Count( command => command == "PurchaseCommand" ) );
			Assert.True( player.Alive );
			Assert.Equal( player.MaxHealth, player.Health );
			Assert.Equal( 1, Report.revives );
			Assert.True( GameController.gameController.GameOn );
		}
		else
		{
			WaitForDialog<OutOfCurrencyDialogController>();
			Assert.Equal( currencyBefore, User.Instance.ItemCount( currency ) );
			// Only the entry purchase; the unaffordable revive sends none.
			Assert.Equal( 1, run.Server.Log.Count( command => command == "PurchaseCommand" ) );
			Assert.False( player.Alive );
			GameRun.Click( "continueButton" );
			Assert.True( GameController.gameController.GameOver );
			Assert.False( Report.won );
			Assert.Equal( 0, Report.revives );
		}
	}

	[Fact]
	public void ReplayFromThePausePaysEnergyAndReloadsTheLevel()
	{
		using GameRun run = GameRun.OnMap();
		LevelOneWonBefore();
		EnterBattle();
		// Pause is pressed only once the battle is on.
		Assert.True( EngineHost.RunUntil( () => GameController.gameController.GameOn, 500 ) );
		ItemDefinition energy = Session.LevelCost.AnyCostItemDefinition;
		int energyBefore = User.Instance.ItemCount( energy );
		// Kept before the replay, because Report then reads the reloaded battle's report.
		BattleReportCommand replayedReport = Report;

		GameRun.Click( "pauseButton" );
		// Pausing stops simulated time; the replay must start it again.
		Assert.Equal( 0f, Time.timeScale );
		GameRun.Click( "replayButton" );
		GameRun.Click( "confirmButton" );

		Assert.Equal( energyBefore - Session.LevelCost.AnyCostCount, User.Instance.ItemCount( energy ) );
		Assert.Equal( GameResult.ABORTED, replayedReport.loseReason );
		Assert.Equal( 2, run.ScenesLoaded.Count( scene => scene == Scenes.Game ) );
		Assert.True( EngineHost.RunUntil( () => GameController.gameController != null && GameController.gameController.GameOn, 1000 ) );
		Assert.True( Time.timeScale > 0f );
		// Skip(1) drops the run's first command. Then come entry, start, the aborted report and
		// its syncs, and a second entry and start for the replay.
		Assert.Equal( new[] { "PurchaseCommand", "BattleStartCommand", "BattleReportCommand", "SyncDistressSettingsCommand", "SyncUserSettingsCommand", "PurchaseCommand", "BattleStartCommand" },
			run.Server.Log.Skip( 1 ) );
	}
}
