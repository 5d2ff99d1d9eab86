/*
 * A component on each pooled object that GameObjectPool drives. The pool calls
 * OnInstantiatedRetrieve on first creation, OnPooledRetrieve on reuse, and OnStore before
 * deactivating the object. On first creation and on store, the object is parented under a shared
 * container that survives scene loads and is chosen by ParentName. On reuse, reset functions from
 * PrioritizedResettable components run in priority order. Subclasses override ParentName and Tag,
 * and the pool also assigns Tag as the object's Unity tag.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public class PoolFactory : SafeMonoBehaviour
{
	/// <summary>
	/// Static, so every factory shares one container per parent name, created on first use.
	/// </summary>
	private static Dictionary<string, GameObject> parentGameObjects = new Dictionary<string, GameObject>();

	public virtual void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public virtual void OnStore()
	{
		PoolFactory[] poolFactories = gameObject.GetComponentsInChildren<PoolFactory>();
		foreach(PoolFactory poolFactory in poolFactories)
		{
			// GetComponentsInChildren also returns this object's own factory, so it is skipped and
			// only nested factories are notified.
			if(poolFactory.gameObject != gameObject)
			{
				poolFactory.OnParentStore();
			}
		}
		gameObject.transform.SetParent(ParentGameObject.transform);
	}

	public virtual void OnInstantiatedRetrieve(string customizeKey, string customizeName)
	{
		gameObject.transform.SetParent(ParentGameObject.transform);
	}
	
	Dictionary<int, Queue<VoidReset>> resetQueues = new Dictionary<int, Queue<VoidReset>>();
	public virtual void OnPooledRetrieve(string customizeKey)
	{
		Component[] resettables = gameObject.GetComponentsInChildren(typeof(PrioritizedResettable));
		// Cleared on each retrieve so that reset functions gathered on an earlier retrieve do not
		// run twice.
		resetQueues.Clear();
		foreach(Component resettable in resettables)
		{
			Dictionary<ResetPriority, VoidReset> prioritizedResets = (resettable as PrioritizedResettable).PrioritizedResetFunctions();
			foreach(KeyValuePair<ResetPriority, VoidReset> prioritizedReset in prioritizedResets)
			{
				int key = (int)prioritizedReset.Key;
				VoidReset resetFunction = prioritizedReset.Value;
				if(!resetQueues.ContainsKey(key))
				{
					resetQueues.Add(key, new Queue<VoidReset>());
				}
				resetQueues[key].Enqueue(resetFunction);
			}
		}
		List<int> resetPriorities = resetQueues.Keys.ToList();
		// Sorts ascending by the integer value of ResetPriority, so keys 2 and 0 run 0 first, then
		// 2. Within one priority, the queue keeps the order the components were found in.
		resetPriorities.Sort();
		foreach(int resetPriority in resetPriorities)
		{
			Queue<VoidReset> queuedResetFunctions = resetQueues[resetPriority];
			foreach(VoidReset resetFunction in queuedResetFunctions)
			{
				resetFunction();
			}
		}
	}
	
	GameObject ParentGameObject
	{
		get
		{
			string parentName = ParentName();
			if(!parentGameObjects.ContainsKey(parentName))
			{
				GameObject parentGameObject = new GameObject();
				parentGameObject.name = parentName;
				DontDestroyOnLoad(parentGameObject);
				parentGameObjects[parentName] = parentGameObject;
			}
			return parentGameObjects[parentName];
		}
	}

	public virtual void OnParentStore()
	{
	}

	// We provide this callback in case the Pool need to be removed explicitly. Pools are removed by GameObjectPool.
	// This is currently used for teardown to avoid destroying the gameObject before GameObjectPool has been teardown.
	public virtual void OnDestroy()
	{
		Debug.LogWarning("Pooled objects are typically not destroyed except by GameObjectPool: " + gameObject.tag + ", " + gameObject.name + ", Time: " + Time.time);
		// Drops the object from the pool's tracking so it is not handed out again after being
		// destroyed.
		GameObjectPool.Instance.RemoveFromPool(gameObject);
	}

	public virtual string ParentName()
	{
		return "PooledObjects";
	}
	
	public virtual string Tag()
	{
		return "DefaultPoolFactory";
	}
}
