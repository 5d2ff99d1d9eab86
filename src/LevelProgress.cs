/*
 * Tracks one level's progress as a map from difficulty definition id to its per-difficulty record,
 * creating records lazily in Update and summing stars and attempts across them. Mastery checks
 * walk every difficulty listed in MetaData and compare stored stars with the local MaxStars
 * constant, so a difficulty with no record counts as unmastered with zero stars.
 */
using System.Collections.Generic;

public class LevelProgress
{
	public Dictionary<int, LevelDifficultyProgress> difficulties = new Dictionary<int, LevelDifficultyProgress>();

	public bool Completed
	{
		// Any star on any difficulty marks the level complete; records that hold zero stars do
		// not.
		get { return this.CompletedStarCount > 0; }
	}

	public int CompletedStarCount
	{
		get
		{
			int starCount = 0;
			foreach ( LevelDifficultyProgress progress in this.difficulties.Values )
			{
				starCount += progress.stars;
			}
			return starCount;
		}
	}

	// NOTE: The max number of stars is a value that should come from the server. This constant is for code that needs to know it locally.

	public static int MaxStars = 3;

	public void Update( int gameDifficultyDefinitionId, int starCount, double time )
	{
		LevelDifficultyProgress progress = CollectionUtility.ValueForKey( difficulties, gameDifficultyDefinitionId );
		// The record is created on the first play of this difficulty, so the per-record Update
		// below always has a target.
		if ( progress == null )
		{
			progress = new LevelDifficultyProgress();
			difficulties.Add( gameDifficultyDefinitionId, progress );
		}
		progress.Update( starCount, time );
	}

	public bool MasteredAllDifficulties()
	{
		foreach ( KeyValuePair<int, GameDifficultyDefinition> kvp in MetaData.Instance.gameDifficultyDefinitions )
		{
			// Stops at the first unmastered difficulty; if MetaData lists no difficulties the loop
			// never runs and this returns true.
			if ( ! Mastered( kvp.Key ) )
			{
				return false;
			}
		}
		return true;
	}

	public bool MasteredAnyDifficulty()
	{
		foreach ( KeyValuePair<int, GameDifficultyDefinition> kvp in MetaData.Instance.gameDifficultyDefinitions )
		{
			// If MetaData lists no difficulties this returns false.
			if ( Mastered( kvp.Key ) )
			{
				return true;
			}
		}
		return false;
	}

	public bool Mastered( int gameDifficultyDefinitionId )
	{
		LevelDifficultyProgress progress = CollectionUtility.ValueForKey( difficulties, gameDifficultyDefinitionId );
		// Mastery means stars reach MaxStars; with MaxStars at 3, a record holding 3 stars passes
		// and one holding 2 fails.
		return progress != null && ! ( progress.stars < MaxStars );
	}

	public bool Mastered( GameDifficultyDefinition gameDifficultyDefinition )
	{
		// A null definition reads as unmastered rather than throwing.
		if ( null == gameDifficultyDefinition )
		{
			return false;
		}
		return Mastered( gameDifficultyDefinition.id );
	}

	public int StarCount( int gameDifficultyDefinitionId )
	{
		LevelDifficultyProgress progress = CollectionUtility.ValueForKey( difficulties, gameDifficultyDefinitionId );
		if ( progress == null )
		{
			return 0;
		}
		return progress.stars;
	}

	public int StarCount( GameDifficultyDefinition gameDifficultyDefinition )
	{
		if ( null == gameDifficultyDefinition )
		{
			return 0;
		}
		return StarCount( gameDifficultyDefinition.id );
	}

	public int TriesCount( int gameDifficultyDefinitionId )
	{
		LevelDifficultyProgress progress = CollectionUtility.ValueForKey( difficulties, gameDifficultyDefinitionId );
		if ( progress == null )
		{
			return 0;
		}
		return progress.attempts;
	}

	/// <summary>
	/// Sums attempts over every difficulty record, whereas TriesCount reads only one.
	/// </summary>
	public int Attempts
	{
		get
		{
			int count = 0;
			foreach ( LevelDifficultyProgress progress in difficulties.Values )
			{
				count += progress.attempts;
			}
			return count;
		}
	}
}
