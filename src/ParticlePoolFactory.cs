/*
 * Runs a pooled particle effect and returns it to the GameObjectPool after a set lifetime. Awake
 * collects every particle system under the object, may map each direct child to its own systems
 * for weighted random play, and starts the lifetime timer. Each OnEnable turns emission off and
 * waits one frame in WaitFrame. It then plays either all systems or each child's systems with that
 * child's chance. Update stores the object once the timer from the last Reset runs out, and Reset
 * is also offered to outside reset passes through PrioritizedResetFunctions.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// One child of the factory and the chance, from 0 to 1, that its systems play on an activation;
/// for example, 0.25 plays it in about a quarter of activations.
/// </summary>
[System.Serializable]
public class WeightedGameObject
{
	public GameObject gameObject;
	[Range(0f, 1f)]
	public float fraction = 1f;
}

public class ParticlePoolFactory : PoolFactory, PrioritizedResettable
{
	public List<WeightedGameObject> weightedGameObjects;
	public float lifeTime = 5f;
	
	private Dictionary<GameObject, ParticleSystem[]> particleSystemLists;
	private ParticleSystem[] allParticleSystems;
	/// <summary>
	/// Time.time after which Update stores the object; only Reset moves it.
	/// </summary>
	private float storeTime;

	public override void Awake()
	{
		//PoolFactory.Awake
		base.Awake();

		//Collect all particle systems in children
		allParticleSystems = GetComponentsInChildren<ParticleSystem>();
		
		// Runs after allParticleSystems is filled, so WaitFrame can always fall back to playing
		// every system.
		SetupWeightedGameObjects();

		Reset();
	}

	private void SetupWeightedGameObjects()
	{
		// A null list means no weighting, which WaitFrame checks to play every system.
		if (weightedGameObjects == null || weightedGameObjects.Count == 0)
		{
			weightedGameObjects = null;
			return;
		}

		int childCount = transform.childCount;

		// The dictionary is built only when there is exactly one weight per direct child;
		// otherwise weighting is switched off for this object.
		if (weightedGameObjects.Count != childCount)
		{
			Debug.LogWarning(string.Format("ParticlePoolFactory: Weighted object count '{0}' does not match number of children '{1}. Not randomizing, name '{2}'",
			                               weightedGameObjects.Count, childCount, name));
			weightedGameObjects = null;
			return;
		}

		particleSystemLists = new Dictionary<GameObject, ParticleSystem[]>();

		foreach (Transform child in transform)
		{
			// Nested systems are included, keyed by the child's GameObject so WaitFrame can look
			// them up from each weight entry.
			particleSystemLists.Add(child.gameObject, child.GetComponentsInChildren<ParticleSystem>());
		}
	}

	public void OnEnable()
	{
		foreach (ParticleSystem particleSystem in allParticleSystems)
		{
			// Emission stays off for every system until WaitFrame picks which ones to play.
			particleSystem.enableEmission = false;
		}

		StartCoroutine("WaitFrame");
	}

	public void Update()
	{
		// For example, with a Reset at 10 s and a lifeTime of 5, the object is stored on the first
		// frame after 15 s.
		if (Time.time > storeTime)
		{
			MonoBehaviorSingleton<GameObjectPool>.Instance.Store(gameObject);
		}
	}

	/** Cannot randomize particle systems in OnEnable because they reset state */
	private IEnumerator WaitFrame()
	{
		yield return null;

		if (weightedGameObjects == null)
		{
			PlayParticleSystems(allParticleSystems);
		}
		else
		{
			for (int i = 0; i < weightedGameObjects.Count; i++)
			{
				WeightedGameObject weightedGameObject = weightedGameObjects[i];

				// Each child is rolled on its own, so any number of children, including none, may
				// play, and entries whose object is not a direct child are skipped.
				if (Random.value < weightedGameObject.fraction && particleSystemLists.ContainsKey(weightedGameObject.gameObject))
				{
					PlayParticleSystems(particleSystemLists[weightedGameObject.gameObject]);
				}
			}
		}
	}

	private void PlayParticleSystems(ParticleSystem[] particleSystems)
	{
		for (int i = 0; i < particleSystems.Length; i++)
		{
			particleSystems[i].enableEmission = true;
			particleSystems[i].Play(true);
		}
	}

	#region PrioritizedResettable implementation

	/// <summary>
	/// Registers Reset under the ParticlePoolFactory priority, so a caller working through
	/// PrioritizedResettable can restart the lifetime timer.
	/// </summary>
	public Dictionary<ResetPriority, VoidReset> PrioritizedResetFunctions ()
	{
		Dictionary<ResetPriority, VoidReset> prioritizedResetFunctions = new Dictionary<ResetPriority, VoidReset>();
		prioritizedResetFunctions.Add(ResetPriority.ParticlePoolFactory,
		                              new VoidReset(Reset)
		                              );
		return prioritizedResetFunctions;
	}

	#endregion

	public void Reset()
	{
		storeTime = Time.time + lifeTime;
	}

	public override void OnParentStore()
	{
		//PoolFactory.OnParentStore
		base.OnParentStore();

		// The base handling runs first, and then this object goes back to the pool along with its
		// parent.
		MonoBehaviorSingleton<GameObjectPool>.Instance.Store(gameObject);
	}

	public override string ParentName()
	{
		return "Particles";
	}

	public override string Tag()
	{
		return "Particle";
	}

	/// <summary>
	/// Replaces any list with one entry per direct child at fraction 1, so the weight count matches
	/// the child count as SetupWeightedGameObjects requires.
	/// </summary>
	public void BuildOptionalWeights()
	{
		weightedGameObjects = new List<WeightedGameObject>();
		
		foreach (Transform child in transform)
		{
			WeightedGameObject weightedGameObject = new WeightedGameObject();
			weightedGameObject.gameObject = child.gameObject;
			weightedGameObject.fraction = 1f;
			weightedGameObjects.Add(weightedGameObject);
		}
	}
}
