using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Object pool keyed by pool name (the prefab path, or customizeName when given). Objects must come
/// from Retrieve to be storable; Store destroys anything it has no record of.
/// </summary>
public class GameObjectPool : MonoBehaviorSingleton<GameObjectPool>
{
	bool debugPreload = false;

	/// <summary>
	/// Holds only stored, inactive objects; an object is removed from its set when handed out.
	/// </summary>
	Dictionary<string, HashSet<GameObject>> poolsByName = new Dictionary<string, HashSet<GameObject>>();
	/// <summary>
	/// Active objects grouped by the tag their PoolFactory reports, not by the GameObject's own tag
	/// field after creation.
	/// </summary>
	Dictionary<string, HashSet<GameObject>> activeGameObjectsByTag = new Dictionary<string, HashSet<GameObject>>();

	// Provide special dictionaries for fast lookup of which name pool the GameObject belongs to. These dictionaries are
	// mutually exclusive. Each game object may only be in one dictionary or neither dictionary. This allows for faster
	// removal lookups in exchange for compulsory use of the GameObjectPool.Retrieve function.
	Dictionary<GameObject, string> activeGameObjectNames = new Dictionary<GameObject, string>();
	Dictionary<GameObject, string> inactiveGameObjectNames = new Dictionary<GameObject, string>();

	/// <summary>
	/// Caches Resources.Load results, including null for a missing path, so a bad name is not
	/// reloaded on every call.
	/// </summary>
	Dictionary<string, Object> resources = new Dictionary<string, Object>();

	HashSet<string> warnedNames = new HashSet<string>();

	/// <summary>
	/// Above this many stored objects in one pool a warning is logged once per name, via
	/// warnedNames.
	/// </summary>
	int poolWarningAmount = 100;

	public override void Awake()
	{
		base.Awake();
		// Active objects are returned to the pool before each level load; unsubscribed in
		// OnDestroy.
		SceneController.Instance.PreLevelLoad += OnPreLevelLoad;
		foreach (string tag in Tags.AllTags())
		{
			activeGameObjectsByTag[tag] = new HashSet<GameObject>();
		}
	}

	public void OnDestroy()
	{
		SceneController.Instance.PreLevelLoad -= OnPreLevelLoad;
	}

	public HashSet<GameObject> FindByTag(string tag)
	{
		// Throws KeyNotFoundException for a tag never seen by Awake or PrepareDictionaries.
		return activeGameObjectsByTag[tag];
	}

	public Object LoadPrefab(string prefabName)
	{
		if(!resources.ContainsKey(prefabName))
		{
			if(debugPreload && SceneController.Instance.InGame) Debug.Log(string.Format("Preload prefab at {0}: {1}", Time.time, prefabName));
			Object loadedPrefab = Resources.Load(prefabName);
			resources[prefabName] = loadedPrefab;
			return loadedPrefab;
		}
		return resources[prefabName];
	}

	public GameObject Retrieve(string prefab, string customizeKey = null, string customizeName = null)
	{
		return Retrieve(prefab, Vector3.zero, customizeKey, customizeName);
	}

	// If the pool is empty a new prefab will be instantiated at the specified position (zero by default).
	//
	// The customizeKey and customizeName can be used for advanced cloned pools where individual customizations are being made to objects.
	// i.e. Retrieve("Mercury-Fast")
	// The customizeKey is used when the object is retrieved from the pool.
	// The customizeName is used when the object is instantiated the first time.
	public GameObject Retrieve(string prefab, Vector3 position, string customizeKey = null, string customizeName = null)
	{
		if(string.IsNullOrEmpty(prefab))
		{
			return null;
		}
		// The pool is chosen by customizeName, but the asset is always loaded by prefab, so
		// several differently customized pools can share one prefab.
		string name = customizeName ?? prefab;

		// Detect the lazy load
		if(!poolsByName.ContainsKey(name))
		{
			poolsByName.Add(name, new HashSet<GameObject>());
		}

		GameObject gameObject = null;
		PoolFactory factory = null;
		if (poolsByName[name].Count == 0)
		{
			Object prefabObject = LoadPrefab(prefab);
			if(prefabObject == null)
			{
				Debug.LogError("GameObjectPool::Retrieve - Prefab " + prefab + " does not exist");
				return null;
			}
			// New instances are not parented here; OnInstantiatedRetrieve moves them under the
			// shared parent.
			gameObject = Object.Instantiate(prefabObject, position, Quaternion.identity) as GameObject;
			gameObject.SetActive(true);
			factory = gameObject.GetComponent<PoolFactory>();
			if(!factory)
			{
				factory = gameObject.AddComponent<PoolFactory>();
			}
			// Overwrites the prefab's tag so that RemoveFromPool, which indexes by gameObject.tag,
			// finds the same set TrackRetrieve used.
			gameObject.tag = factory.Tag();
			TrackRetrieve(gameObject, name, factory.Tag());
			factory.OnInstantiatedRetrieve(customizeKey, customizeName);
		}
		else
		{
			// HashSet order is unspecified, so any stored object may be returned.
			gameObject = poolsByName[name].First();
			poolsByName[name].Remove(gameObject);
			// Sets localPosition, which equals world position only while the pooled parent sits at
			// the origin.
			gameObject.transform.localPosition = position;
			gameObject.SetActive(true);
			factory = gameObject.GetComponent<PoolFactory>();
			if(!factory)
			{
				Debug.LogError("[GameObjectPool Retrieve] A pooled object was found without a PoolFactory. PoolFactory's are auto added if not already there. How was this removed?");
				factory = gameObject.AddComponent<PoolFactory>();
			}
			TrackRetrieve(gameObject, name, factory.Tag());
			// Pooled objects run their prioritized resets; fresh instances do not.
			factory.OnPooledRetrieve(customizeKey);
		}
		return gameObject;
	}

	// Stores the object back into the pool once the delay has passed.
	public void Store(GameObject gameObject, float delay)
	{
		// The coroutine runs on the pool, so it survives the caller being stored or disabled
		// first; a null object is ignored when the delay ends.
		StartCoroutine(StoreAfterDelay(gameObject, delay));
	}

	IEnumerator StoreAfterDelay(GameObject gameObject, float delay)
	{
		yield return new WaitForSeconds(delay);
		Store(gameObject);
	}

	public void Store(GameObject gameObject)
	{
		if(gameObject == null)
		{
			return;
		}

		PoolFactory factory = gameObject.GetComponent<PoolFactory>();
		if(!factory)
		{
			Debug.LogError("[GameObjectPool Retrieve] A pooled object " + gameObject.name + " is being stored without a PoolFactory. PoolFactory's are auto added if not already there. How was this removed?");
			factory = gameObject.AddComponent<PoolFactory>();
		}

		// Unknown to both maps means not made by this pool, so it is destroyed instead of pooled.
		if(!activeGameObjectNames.ContainsKey(gameObject) && !inactiveGameObjectNames.ContainsKey(gameObject))
		{
			Debug.LogError("[GameObjectPool Store] Storing a prefab that was not created from GameObjectPool: " + gameObject.tag + " " + gameObject.name);
			Destroy(gameObject);
			return;
		}

		// This check is needed because potentially multiple game objects could attempt to
		// Store the same object during a frame. This could happen from multiple scripts all trying
		// to store the same object after the object was released as in the cause of multi-weapons.
		if(!activeGameObjectNames.ContainsKey(gameObject) || inactiveGameObjectNames.ContainsKey(gameObject))
		{
			return;
		}

		// Runs before deactivation so children are still active and reparenting happens while
		// tracked as active.
		factory.OnStore();
		string name = activeGameObjectNames[gameObject];
		if(!poolsByName.ContainsKey(name))
		{
			Debug.LogError("[GameObjectPool Store] Storing a prefab that may not have been created from GameObjectPool: " + name);
			poolsByName.Add(name, new HashSet<GameObject>());
		}

		gameObject.SetActive(false);
		poolsByName[name].Add(gameObject);
		if(poolsByName[name].Count > poolWarningAmount && !warnedNames.Contains(name))
		{
			Debug.LogWarning(string.Format("GameObjectPool Store] The pool may be growing indefinitely. Name: {0}, Count: {1}", name, poolsByName[name].Count));
			warnedNames.Add(name);
		}
		// Must follow the pool add; it is what marks the object inactive so a second Store in the
		// same frame returns early.
		TrackStore(gameObject, name, factory.Tag());
	}

	private void TrackRetrieve(GameObject gameObject, string name, string tag)
	{
		PrepareDictionaries(name, tag);
		activeGameObjectsByTag[tag].Add(gameObject);
		activeGameObjectNames[gameObject] = name;
		inactiveGameObjectNames.Remove(gameObject);
	}

	private void TrackStore(GameObject gameObject, string name, string tag)
	{
		PrepareDictionaries(name, tag);
		activeGameObjectsByTag[tag].Remove(gameObject);
		activeGameObjectNames.Remove(gameObject);
		inactiveGameObjectNames[gameObject] = name;
	}

	private void PrepareDictionaries(string name, string tag)
	{
		if(!activeGameObjectsByTag.ContainsKey(tag))
		{
			activeGameObjectsByTag[tag] = new HashSet<GameObject>();
		}
	}

	public void ClearAndDestroy()
	{
		// Copies keys first because RemoveFromPool edits the dictionary being enumerated. Destroy
		// is deferred to frame end, so PoolFactory.OnDestroy then finds nothing to remove.
		foreach(GameObject removingObject in activeGameObjectNames.Keys.ToArray())
		{
			RemoveFromPool(removingObject);
			Destroy(removingObject);
		}

		foreach(GameObject removingObject in inactiveGameObjectNames.Keys.ToArray())
		{
			RemoveFromPool(removingObject);
			Destroy(removingObject);
		}
	}

	// Do not need the name to remove. Only the object. This means removing an object will work
	// even if the pool was cloned and renamed. This also covers the odd case of a name being
	// changed without going through the factory function.
	public void RemoveFromPool(GameObject removingObject)
	{
		if(activeGameObjectNames.ContainsKey(removingObject))
		{
			RemoveFromPool(removingObject, activeGameObjectNames[removingObject]);
		}
		else if(inactiveGameObjectNames.ContainsKey(removingObject))
		{
			RemoveFromPool(removingObject, inactiveGameObjectNames[removingObject]);
		}
	}

	private void RemoveFromPool(GameObject removingObject, string name)
	{
		poolsByName[name].Remove(removingObject);
		// Uses the object's current tag; if it was changed after retrieval, a KeyNotFoundException
		// can occur.
		activeGameObjectsByTag[removingObject.tag].Remove(removingObject);
		activeGameObjectNames.Remove(removingObject);
		inactiveGameObjectNames.Remove(removingObject);
	}

	void OnPreLevelLoad()
	{
		foreach(GameObject go in activeGameObjectNames.Keys.ToArray())
		{
			// Checks parents too, so an object whose factory sits on an ancestor is still stored.
			if(go.GetComponentInParent<PoolFactory>() == null)
			{
				continue;
			}
			PreventStoreOnSceneTransition preventScript = go.GetComponent<PreventStoreOnSceneTransition>();
			// Objects flagged this way stay active across the level change.
			if(preventScript != null && preventScript.PreventStoreOnSceneTransition)
			{
				continue;
			}
			Store(go);
		}
	}
}
