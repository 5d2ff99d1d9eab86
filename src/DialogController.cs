using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every dialog. Get takes a dialog (or any prefab component, such as a table cell) from
/// the prefab of that name in Resources: from the GameObjectPool, or freshly instantiated when the
/// dialog does not use the pool. A dialog stays hidden until Show and goes back on Dismiss.
/// </summary>
public class DialogController : SafeMonoBehaviour
{
	/// <summary>
	/// Shown dialogs with an underlay; they cover the screen, so toasts wait while any is up.
	/// </summary>
	private static HashSet<DialogController> underlaidDialogs = new HashSet<DialogController>();
	private static GameObject persistentCanvas;

	public bool Dismissing { get; private set; }

	/// <summary>
	/// The prefab is named after the class without "Controller": LevelInfoDialogController is
	/// "LevelInfoDialog".
	/// </summary>
	public static T Get<T>() where T : Component
	{
		string prefabName = typeof(T).Name;
		if (prefabName.EndsWith("Controller"))
		{
			prefabName = prefabName.Substring(0, prefabName.Length - "Controller".Length);
		}
		return Get<T>(prefabName);
	}

	/// <summary>
	/// Returns null when there is no such prefab or it does not carry T.
	/// </summary>
	public static T Get<T>(string prefabName) where T : Component
	{
		if (string.IsNullOrEmpty(prefabName))
		{
			return null;
		}
		GameObject prefab = MonoBehaviorSingleton<GameObjectPool>.Instance.LoadPrefab(prefabName) as GameObject;
		if (prefab == null || prefab.GetComponent<T>() == null)
		{
			return null;
		}
		DialogController prefabDialog = prefab.GetComponent<DialogController>();
		GameObject gameObject;
		if (prefabDialog != null && !prefabDialog.UsesGameObjectPool)
		{
			gameObject = (GameObject)Instantiate(prefab);
		}
		else
		{
			gameObject = MonoBehaviorSingleton<GameObjectPool>.Instance.Retrieve(prefabName);
		}
		DialogController dialogController = gameObject.GetComponent<DialogController>();
		if (dialogController != null)
		{
			dialogController.Reset();
			gameObject.SetActive(false);
		}
		return gameObject.GetComponent<T>();
	}

	public static bool DialogsActive
	{
		get
		{
			// Dialogs destroyed without being disabled first are dropped here.
			underlaidDialogs.RemoveWhere(dialog => dialog == null);
			return underlaidDialogs.Count > 0;
		}
	}

	/// <summary>
	/// The canvas kept across scenes; made from the Resources prefab of that name on first use.
	/// </summary>
	public static GameObject PersistentCanvas
	{
		get
		{
			if (persistentCanvas == null)
			{
				persistentCanvas = (GameObject)Instantiate(Resources.Load(Paths.PersistentCanvas));
				persistentCanvas.name = Paths.PersistentCanvas;
				DontDestroyOnLoad(persistentCanvas);
			}
			return persistentCanvas;
		}
	}

	/// <summary>
	/// Shakes the dialogs' canvas.
	/// </summary>
	public static CameraEffectsController CameraEffectsController
	{
		get
		{
			return PersistentCanvas.GetComponentInChildren<CameraEffectsController>();
		}
	}

	protected virtual void Awake()
	{
	}

	protected virtual void OnEnable()
	{
	}

	protected virtual void OnDisable()
	{
		underlaidDialogs.Remove(this);
	}

	protected virtual void OnDestroy()
	{
	}

	/// <summary>
	/// Called by Get before a dialog is handed out, so a pooled one starts clean.
	/// </summary>
	public virtual void Reset()
	{
	}

	public virtual void Show()
	{
		Dismissing = false;
		gameObject.SetActive(true);
		// Drawn above the dialogs already shown.
		transform.SetAsLastSibling();
		if (UsesUnderlay)
		{
			underlaidDialogs.Add(this);
		}
		if (PersistsBetweenScenes)
		{
			DontDestroyOnLoad(gameObject);
		}
	}

	/// <summary>
	/// The dialog is active while it waits, and shows once the delay in game time has passed.
	/// </summary>
	protected void ShowAfterDelay(float delay)
	{
		gameObject.SetActive(true);
		StartCoroutine(ShowAfterDelayCoroutine(delay));
	}

	private IEnumerator ShowAfterDelayCoroutine(float delay)
	{
		yield return new WaitForSeconds(delay);
		Show();
	}

	public virtual void Dismiss()
	{
		Dismissing = true;
		if (UsesGameObjectPool)
		{
			MonoBehaviorSingleton<GameObjectPool>.Instance.Store(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Pooled dialogs are stored by the pool at each level load; one that persists is kept.
	/// </summary>
	public virtual bool PersistsBetweenScenes
	{
		get
		{
			return false;
		}
	}

	public virtual bool UsesGameObjectPool
	{
		get
		{
			return true;
		}
	}

	protected virtual bool UsesUnderlay
	{
		get
		{
			return true;
		}
	}
}
