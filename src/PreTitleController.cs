using UnityEngine;

/// <summary>
/// Controller of the first scene, PreTitle: it starts the services that run for the whole game and
/// goes on to the Title scene behind the loading dialog.
/// </summary>
public class PreTitleController : MonoBehaviour
{
	void Start()
	{
		// The quest toasts listen for the whole run, so they are started before any quest moves.
		_ = MonoBehaviorSingleton<QuestToastController>.Instance;
		MonoBehaviorSingleton<SceneController>.Instance.LoadLevel(Scenes.Title);
	}
}
