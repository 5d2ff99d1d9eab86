/*
 * Loads scenes asynchronously through coroutines while showing a progress dialog, and tracks scene
 * names and frame-rate statistics. Each public load method starts an outer coroutine. That
 * coroutine shows the dialog and starts the inner LoadLevelEnumerator(string). It then polls
 * SceneLoaded each frame to update the progress bar, and afterwards sets LastScene and
 * CurrentScene and dismisses the dialog. The inner coroutine raises PreLevelLoad and PostLevelLoad
 * around the load, refreshes the debug panel, and restarts the frame-rate averaging. Its stage
 * weights differ by entry point: one stage, preload plus scene in halves, or three stages for the
 * game.
 */
using System;
using UnityEngine;
using System.Collections;

public class SceneController : MonoBehaviorSingleton<SceneController>
{
	public delegate void VoidFunction();
	/// <summary>
	/// Both events start with empty delegates, so they can be invoked without a null check when
	/// nothing is subscribed.
	/// </summary>
	public event VoidFunction PreLevelLoad = delegate() {};
	public event VoidFunction PostLevelLoad = delegate() {};

	public bool SceneLoaded { get; protected set; }
	public string LastScene { get; protected set; }
	public string CurrentScene { get; protected set; }
	
	public void Reset()
	{
		// Stops every running load coroutine, so SceneLoaded stays false until a later load
		// finishes.
		StopAllCoroutines();
		
		SceneLoaded = false;
		CurrentScene = LastScene = null;
		asyncOperation = null;
	}
	
	//Example: SceneController.Instance.LoadLevel("Preload");
	public void LoadLevel(string level)
	{
		this.StartCoroutine(LoadLevelWithProgress(level));
	}
	
	public void LoadGameScene()
	{
		this.StartCoroutine(LoadGameLevelEnumerator());
	}
	
	public void LoadLevel(Loadable preload, string level)
	{
		this.StartCoroutine(LoadLevelEnumerator(preload, level));
	}
	
	private AsyncOperation asyncOperation;
	
	public float LoadingProgress
	{
		get
		{
			if (asyncOperation == null)
			{
				// With no load in progress, progress reads as complete.
				return 1f;
			}
			return asyncOperation.progress;
		}
	}
	
	private ProgressLoadingDialogController loadingDialogController;
	
	private ProgressLoadingDialogController LoadingDialogController
	{
		get
		{
			if (loadingDialogController == null)
			{
				// The dialog is created from the ProgressLoadingDialog resource on first use and
				// then reused.
				GameObject go = ((GameObject)Instantiate(Resources.Load("ProgressLoadingDialog")));
				
				loadingDialogController = go.GetComponentInChildren<ProgressLoadingDialogController>();
			}
			
			return loadingDialogController;
		}
	}
	
	public bool showDebug;
	private double postLevelLoadTime;
	private GameObject debugPanel;
	private float totalAccumulatedTime;
	private int totalFrames;
	
	public void ShowOrHideDebug()
	{
		// Any existing panel goes back to the pool first, so turning showDebug off removes the
		// panel and turning it on fetches a fresh one.
		if (debugPanel != null)
		{
			MonoBehaviorSingleton<GameObjectPool>.Instance.Store(debugPanel);
			debugPanel = null;
		}
		
		if (showDebug)
		{
			debugPanel = MonoBehaviorSingleton<GameObjectPool>.Instance.Retrieve("DebugPanel", null, null);
		}
	}
	
	public double TimeSincePostLevelLoad 
	{
		get
		{
			return Time.realtimeSinceStartup - postLevelLoadTime;
		}
	}
	
	public bool InGame
	{
		get
		{
			return CurrentScene == "Game";
		}
	}
	
	public float AverageFrameRate
	{
		get
		{
			// Average of the per-frame rates; before any frame is counted this is 0 divided by 0,
			// which gives NaN.
			return totalAccumulatedTime / totalFrames;
		}
	}
	
	public void Update()
	{
		if (Time.timeScale > 0f && Time.deltaTime > 0f)
		{
			// For example, at timeScale 1 and deltaTime 0.02 this adds 50; paused frames with
			// timeScale 0 are skipped.
			float frameRate = Time.timeScale / Time.deltaTime;
			totalAccumulatedTime += frameRate;
			totalFrames++;
		}
	}
	
	private void ClearFrameData()
	{
		totalAccumulatedTime = 0f;
		totalFrames = 0;
	}
	
	private IEnumerator LoadLevelEnumerator(Loadable preload, string level)
	{
		string lastScene = CurrentScene;
		LoadingDialogController.Show();
		
		//Wait for preload
		while (!preload.Loaded)
		{
			// The preload fills the first half of the bar, so a preload progress of 0.6 shows 0.3.
			LoadingDialogController.SetProgress((preload.Progress / 2f), true);
			yield return null;
		}
		
		//Start loading next level
		this.StartCoroutine(this.LoadLevelEnumerator(level));
		
		//Wait until load is complete
		while (!SceneLoaded)
		{
			// The scene load fills the second half, so a scene progress of 0.5 shows (1 + 0.5) / 2
			// = 0.75.
			LoadingDialogController.SetProgress(((1f + LoadingProgress) / 2f), true);
			yield return null;
		}
		
		// The inner loader has already set CurrentScene to level, so the scene before the load is
		// the one kept from the start.
		LastScene = lastScene;
		CurrentScene = level;
		
		LoadingDialogController.Dismiss();
	}
	
	private IEnumerator LoadLevelWithProgress(string level)
	{
		string lastScene = CurrentScene;
		LoadingDialogController.Show();
		
		//Start loading next level
		this.StartCoroutine(this.LoadLevelEnumerator(level));
		
		//Wait until load is complete
		while (!SceneLoaded)
		{
			// A single load stage is shown directly as its progress.
			LoadingDialogController.SetProgress(LoadingProgress, false);
			yield return null;
		}
		
		LastScene = lastScene;
		CurrentScene = level;
		
		LoadingDialogController.Dismiss();
	}
	
	private IEnumerator LoadLevelEnumerator(string level)
	{
		// This is cleared before the first yield, so the caller's wait loop sees false from the
		// start rather than the value left by an earlier load.
		SceneLoaded = false;
		PreLevelLoad();
		
		asyncOperation = Application.LoadLevelAsync(level);
		
		yield return asyncOperation;
		
		// Clearing the operation makes LoadingProgress read 1 until the next load.
		asyncOperation = null;
		
		ShowOrHideDebug();
		
		SceneLoaded = true;
		
		LastScene = CurrentScene;
		CurrentScene = level;
		
		ClearFrameData();
		
		// Start point for TimeSincePostLevelLoad, in real time so it is unaffected by timeScale.
		postLevelLoadTime = Time.realtimeSinceStartup;
		
		PostLevelLoad();
	}
	
	private IEnumerator LoadGameLevelEnumerator()
	{
		// Three equal stages each fill a third of the bar: the Preload scene, PreloadController's
		// work, and the Game scene. For example, a PreloadController progress of 0.5 shows (1 +
		// 0.5) / 3 = 0.5.
		float totalProgress = 3f;
		string lastScene = CurrentScene;
		
		LoadingDialogController.Show();
		
		StartCoroutine(LoadLevelEnumerator("Preload"));
		
		//Wait until Load is complete
		while (!SceneLoaded)
		{
			LoadingDialogController.SetProgress(LoadingProgress / totalProgress, false);
			yield return null;
		}
		
		// Starts only after the Preload scene has finished loading.
		MonoBehaviorSingleton<PreloadController>.Instance.Preload();
		
		while ( ! MonoBehaviorSingleton<PreloadController>.Instance.Loaded)
		{
			LoadingDialogController.SetProgress((1f + MonoBehaviorSingleton<PreloadController>.Instance.LoadingProgress) / totalProgress, false);
			yield return null;
		}
		
		// SceneLoaded is still true from the Preload load here, but the inner coroutine clears it
		// before its first yield, so the loop below waits.
		StartCoroutine(LoadLevelEnumerator("Game"));
		
		while (!SceneLoaded)
		{
			LoadingDialogController.SetProgress((2f + LoadingProgress) / totalProgress, false);
			yield return null;
		}
		
		// Both inner loads have overwritten LastScene, so the scene captured at the start is
		// restored.
		LastScene = lastScene;
		CurrentScene = "Game";
		
		LoadingDialogController.Dismiss();
	}
}
