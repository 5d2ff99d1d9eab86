using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns the current segment's enemy sequences ahead of and behind the hero. Each side walks its
/// own sequence: a step names enemies by weight and comes its delay after the previous spawn; a
/// name without an enemy definition is a skipped spawn, after which the next step waits the
/// segment's skipped delay instead. At the end of a sequence the side goes back to its repeat
/// start (none when that is outside the sequence). A due spawn waits while its side holds its
/// maximum of live enemies, or the battle holds the segment's maximum.
/// </summary>
public class EnemySpawningController : MonoBehaviour
{
	/// <summary>
	/// Index 0 is the left side, 1 the right side.
	/// </summary>
	private int[] sequenceIndices = new int[2];
	/// <summary>
	/// Negative while the side's next spawn is not yet scheduled.
	/// </summary>
	private float[] nextSpawnTimes = { -1f, -1f };

	/// <summary>
	/// Called on a segment change: both sides start the new segment's sequences.
	/// </summary>
	public void ResetIndices()
	{
		for (int side = 0; side < 2; side++)
		{
			sequenceIndices[side] = 0;
			nextSpawnTimes[side] = -1f;
		}
	}

	private void FixedUpdate()
	{
		if (!GameController.gameController.GameOn || TutorialController.blockActions)
			return;

		SpawnOnSide(-1);
		SpawnOnSide(1);
	}

	private void SpawnOnSide(int side)
	{
		SegmentDefinition segment = GameController.gameController.CurrentSegment;
		int sideIndex = side < 0 ? 0 : 1;
		List<Dictionary<string, float>> enemySequence = side < 0 ? segment.leftEnemySequence : segment.rightEnemySequence;
		List<float> delaySequence = side < 0 ? segment.leftDelaySequence : segment.rightDelaySequence;
		int repeatStart = side < 0 ? segment.leftRepeatStart : segment.rightRepeatStart;
		int maxEnemiesOnSide = side < 0 ? segment.maxEnemiesOnLeft : segment.maxEnemiesOnRight;

		int index = sequenceIndices[sideIndex];
		if (enemySequence == null || index >= enemySequence.Count)
			return;

		if (nextSpawnTimes[sideIndex] < 0f)
			nextSpawnTimes[sideIndex] = Time.fixedTime + delaySequence.ElementAtIndex(index, delaySequence.LastElement());
		if (Time.fixedTime < nextSpawnTimes[sideIndex])
			return;

		int enemies = 0;
		int enemiesOnSide = 0;
		foreach (EnemyController enemyController in GameController.obstacleMovementController.EnemyControllers)
		{
			if (enemyController.Alive)
			{
				enemies++;
				if (enemyController.Direction == -side)
					enemiesOnSide++;
			}
		}
		if (enemiesOnSide >= maxEnemiesOnSide || enemies >= segment.maxEnemies)
			return;

		string enemyName = enemySequence[index].RandomKeyFromWeights(null);
		EnemyDefinition enemyDefinition = enemyName != null ? MetaData.Instance.enemyDefinitions.ValueForKey(enemyName) : null;
		if (enemyDefinition != null)
		{
			Spawn(enemyDefinition, side);
			nextSpawnTimes[sideIndex] = -1f;
		}
		else
		{
			nextSpawnTimes[sideIndex] = Time.fixedTime + segment.spawnSkippedDelay;
		}

		index++;
		if (index >= enemySequence.Count && repeatStart >= 0 && repeatStart < enemySequence.Count)
			index = repeatStart;
		sequenceIndices[sideIndex] = index;
	}

	/// <summary>
	/// The enemy appears the spawn distance from the hero on that side, facing him, with the side's
	/// speed multiplier.
	/// </summary>
	private void Spawn(EnemyDefinition enemyDefinition, int side)
	{
		SegmentDefinition segment = GameController.gameController.CurrentSegment;
		Vector3 position = new Vector3(GameController.playerController.CachedPosition.x + side * EnemyConstants.Instance.spawnDistance, 0f, 0f);
		GameObject enemyGameObject = MonoBehaviorSingleton<GameObjectPool>.Instance.Retrieve(enemyDefinition.prefabName, position);
		EnemyController enemyController = enemyGameObject.GetComponent<EnemyController>();
		enemyController.Spawn(enemyDefinition, -side);
		enemyController.enemyValueArray.SetMultiplier(EnemyStat.Speed, side < 0 ? segment.leftSpeedMultiplier : segment.rightSpeedMultiplier, this);

		GameController.obstacleMovementController.AddEnemyController(enemyController);
		Singleton<GameDispatch>.Instance.OnObstacleSpawned(enemyController);
	}
}
