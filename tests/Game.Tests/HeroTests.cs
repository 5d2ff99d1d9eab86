/*
 * Tests the rules of hero progress. The first two tests work on LevelProgress and on stat sources
 * directly. The rest drive the hero list on a started game from GameRun.OnMap and check the user's
 * state, coins, the server log and dialog text. Most UI tests open the select hero dialog and
 * click its upgrade button to reach the detail dialog before pressing an upgrade.
 */
using UnityEngine;
using Xunit;

public class HeroTests
{
	// The rules of hero and level progress.

	[Fact]
	public void LevelProgressKeepsTheBestStarsAndCountsEveryAttempt()
	{
		LevelProgress progress = new LevelProgress();

		// Level 1 gets 2, then 1, then 0 stars. StarCount keeps the best, 2; TriesCount counts its
		// 3 updates; Attempts counts all 4 across both levels. Level 2's 3 stars master it, while
		// level 1's best of 2 does not.
		progress.Update( 1, 2, 40.0 );
		progress.Update( 1, 1, 30.0 );
		progress.Update( 1, 0, 10.0 );
		progress.Update( 2, 3, 50.0 );

		Assert.Equal( 2, progress.StarCount( 1 ) );
		Assert.Equal( 3, progress.TriesCount( 1 ) );
		Assert.Equal( 4, progress.Attempts );
		Assert.True( progress.Mastered( 2 ) );
		Assert.False( progress.Mastered( 1 ) );
	}

	[Fact]
	public void ArmorAndModuleStatsAreSetAndUnsetByTheirOwnSource()
	{
		using GameRun run = GameRun.OnMap();
		HeroProgress knight = User.Instance.GetHeroProgress( "Knight" );
		knight.armorLevel = 1;
		knight.moduleLevel = 1;
		PlayerValueArray stats = new PlayerValueArray();
		stats.heroProgress = knight;
		// The 5 MaxArmor added under source "Other" must survive both unapply calls. Armor level 1
		// raises it to 25, and unapplying armor returns exactly 5.
		stats.SetAdder( PlayerStat.MaxArmor, 5f, "Other" );

		knight.ApplyArmorStats( stats );
		knight.ApplyModuleStats( stats );
		Assert.Equal( 25f, stats.MaxArmor );
		// Armor accounts for 0.02 of CritFraction (0.12 down to 0.1). Strength stays 12 until the
		// module is unapplied, so the module gives 2.
		Assert.Equal( 0.12f, stats[PlayerStat.CritFraction], 4 );
		Assert.Equal( 12f, stats.Strength );

		knight.UnapplyArmorStats( stats );
		Assert.Equal( 5f, stats.MaxArmor );
		Assert.Equal( 0.1f, stats[PlayerStat.CritFraction], 4 );
		Assert.Equal( 12f, stats.Strength );

		knight.UnapplyModuleStats( stats );
		Assert.Equal( 10f, stats.Strength );
		Assert.Equal( 5f, stats.MaxArmor );
	}

	// The hero list, building a hero and upgrading it.

	static int Coins { get { return User.Instance.ItemCount( MetaData.Instance.ItemDefinitionForName( "SoftCurrency" ) ); } }

	/// <summary>
	/// Reads the open detail dialog. With none open, FindObjectOfType returns null and the access
	/// throws.
	/// </summary>
	static string Stats { get { return Object.FindObjectOfType<HeroDetailDialogController>().statsText.text; } }

	[Fact]
	public void BuildButtonInTheHeroListBuildsTheHero()
	{
		using GameRun run = GameRun.OnMap();
		GameRun.Open<SelectHeroDialogController>();
		Assert.Single( EngineHost.FindAll( "buildView" ) );

		// The Samurai's cell is the only one showing its build view.
		GameRun.Click( "buildButton" );
		// The list's build button only opens the detail dialog; that dialog's own build button
		// does the build.
		Object.FindObjectOfType<HeroDetailDialogController>().buildButton.onClick.Invoke();
		GameRun.Settle();

		Assert.True( User.Instance.OwnsHero( "Samurai" ) );
		Assert.Equal( "Samurai", User.Instance.CurrentHero );
		// Taking 950 elsewhere leaves 50, so the game starts with 1000 coins and building the
		// Samurai costs 500.
		Assert.Equal( 500, Coins );
		Assert.Contains( "BuildHeroCommand", run.Server.Log );
		Assert.Empty( EngineHost.FindAll( "buildView" ) );
	}

	[Fact]
	public void ArmorUpgradeChangesTheHerosStats()
	{
		using GameRun run = GameRun.OnMap();
		GameRun.Open<SelectHeroDialogController>();
		GameRun.Click( "upgradeButton" );
		Assert.Contains( "Armor (DEF): 0", Stats );

		GameRun.Click( "armorButton" );

		HeroProgress knight = User.Instance.GetHeroProgress( "Knight" );
		Assert.Equal( 1, knight.armorLevel );
		// Coins go from 1000 to 900, so the level 1 armor upgrade costs 100. Its 20 DEF matches
		// the 25 minus 5 in the stats test.
		Assert.Equal( 900, Coins );
		Assert.Contains( "UpgradeArmorCommand", run.Server.Log );
		Assert.Contains( "Armor (DEF): 20", Stats );
		Assert.Equal( 20f, knight.PlayerValueArray.MaxArmor );
	}

	[Fact]
	public void UpgradeWithTooLittleCurrencyShowsOutOfCurrencyAndChangesNothing()
	{
		using GameRun run = GameRun.OnMap();
		// 1000 minus 950 leaves 50, under the 100 the armor upgrade costs.
		User.Instance.UpdateItemCount( MetaData.Instance.ItemDefinitionForName( "SoftCurrency" ), -950, "Test" );
		GameRun.Open<SelectHeroDialogController>();
		GameRun.Click( "upgradeButton" );

		GameRun.Click( "armorButton" );

		OutOfCurrencyDialogController outOfCurrency = Object.FindObjectOfType<OutOfCurrencyDialogController>();
		Assert.NotNull( outOfCurrency );
		Assert.Equal( "Not enough Coins", outOfCurrency.titleText.text );
		Assert.Equal( 0, User.Instance.GetHeroProgress( "Knight" ).armorLevel );
		Assert.Equal( 50, Coins );
		// Only the start-up's data request is logged, so a refused upgrade sends no command.
		Assert.Equal( new[] { "RequestDataCommand" }, run.Server.Log.ToArray() );
	}

	[Fact]
	public void ModuleInstallSwitchesEveryAnimationNameToTheModuleSet()
	{
		using GameRun run = GameRun.OnMap();
		HeroProgress knight = User.Instance.GetHeroProgress( "Knight" );
		Assert.Equal( "KnightDefault/Idle", knight.IdleAnimation );
		Assert.Equal( "KnightDefault/AttackUltraIntro", knight.UltraIntroParticleString );
		Assert.Equal( "KnightDefault/AttackUltra", knight.UltraParticleString );
		GameRun.Open<SelectHeroDialogController>();
		GameRun.Click( "upgradeButton" );

		// Module level 1 switches the idle, ultra intro, ultra and attack names from the
		// KnightDefault set to KnightModule.
		GameRun.Click( "moduleButton" );

		Assert.Equal( 1, knight.moduleLevel );
		Assert.Equal( "KnightModule/Idle", knight.IdleAnimation );
		Assert.Equal( "KnightModule/AttackUltraIntro", knight.UltraIntroParticleString );
		Assert.Equal( "KnightModule/AttackUltra", knight.UltraParticleString );
		Assert.Equal( "KnightModule/Attack0", knight.AttackParticleStrings[0] );
	}

	[Fact]
	public void CappedHeroShowsNoProgressToANextLevel()
	{
		using GameRun run = GameRun.OnMap();
		HeroProgress knight = User.Instance.GetHeroProgress( "Knight" ).Copy;
		int topLevel = knight.HeroDefinition.levelExperiences.Count - 1;
		knight.Level = topLevel;

		// levelExperiences is indexed by level, so Count - 1 is the top level. Experience 500 past
		// its threshold must neither raise Level nor show progress.
		knight.experience = knight.HeroDefinition.levelExperiences[topLevel] + 500;

		Assert.Equal( topLevel, knight.Level );
		Assert.Equal( 0f, knight.PercentToNextLevel );
	}
}
