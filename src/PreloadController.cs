using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Controller of the Preload scene, run between a map and the Game scene: it loads the prefabs the
/// battle will take from the GameObjectPool (the current hero, the enemies of the level's segments
/// and their projectiles), one a frame, so the battle does not stall on them.
/// </summary>
public class PreloadController : MonoBehaviorSingleton<PreloadController>
{
	private List<string> prefabNames = new List<string>();
	private int loadedCount;

	public bool Loaded { get; private set; }

	public float LoadingProgress
	{
		get
		{
			if (prefabNames.Count == 0)
			{
				return 1f;
			}
			return (float)loadedCount / prefabNames.Count;
		}
	}

	public void Preload()
	{
		Loaded = false;
		loadedCount = 0;
		prefabNames.Clear();
		AddPrefabName(User.Instance.CurrentHeroDefinition.prefabName);
		if (Session.LevelDefinition.segments != null)
		{
			foreach (string segmentId in Session.LevelDefinition.segments)
			{
				SegmentDefinition segmentDefinition = MetaData.Instance.segmentDefinitions.ValueForKey(segmentId);
				if (segmentDefinition != null)
				{
					AddEnemyPrefabNames(segmentDefinition.leftEnemySequence);
					AddEnemyPrefabNames(segmentDefinition.rightEnemySequence);
				}
			}
		}
		StartCoroutine(LoadPrefabs());
	}

	private void AddEnemyPrefabNames(List<Dictionary<string, float>> enemySequence)
	{
		if (enemySequence == null)
		{
			return;
		}
		foreach (Dictionary<string, float> weights in enemySequence)
		{
			foreach (string enemyName in weights.Keys)
			{
				// Names without an enemy definition are skipped.
				EnemyDefinition enemyDefinition = MetaData.Instance.enemyDefinitions.ValueForKey(enemyName);
				if (enemyDefinition == null)
				{
					continue;
				}
				AddPrefabName(enemyDefinition.prefabName);
				if (enemyDefinition.ProjectileDefinition != null)
				{
					AddPrefabName(enemyDefinition.ProjectileDefinition.prefabName);
				}
			}
		}
	}

	private void AddPrefabName(string prefabName)
	{
		if (!string.IsNullOrEmpty(prefabName) && !prefabNames.Contains(prefabName))
		{
			prefabNames.Add(prefabName);
		}
	}

	private IEnumerator LoadPrefabs()
	{
		foreach (string prefabName in prefabNames)
		{
			MonoBehaviorSingleton<GameObjectPool>.Instance.LoadPrefab(prefabName);
			loadedCount++;
			yield return null;
		}
		Loaded = true;
	}
}
