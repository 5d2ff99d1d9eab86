using UnityEngine;

/// <summary>
/// Enemy tuning, the asset Resources/EnemyConstants: how far from the hero enemies appear.
/// </summary>
public class EnemyConstants : ScriptableObject
{
	public float spawnDistance;

	private static EnemyConstants instance;

	public static EnemyConstants Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (EnemyConstants)Resources.Load("EnemyConstants", typeof(EnemyConstants));
			}
			return instance;
		}
	}
}
