using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controller of the RegionalMap scene. Each level of the session's region gets a button, named
/// after the level's id, that opens the level's info dialog; the world map button goes back to the
/// map, and the quest toaster shows finished quests here.
/// </summary>
public class RegionalMapController : MonoBehaviour
{
	/// <summary>
	/// Made on the first visit, before any battle, and handed to the world map, which shows the
	/// regions unlocked since and clears it.
	/// </summary>
	public static UnlockListener UnlockListener { get; set; }

	public Button worldMapButton;
	public QuestButtonToasterController questButtonToasterController;

	private void Start()
	{
		if (UnlockListener == null)
		{
			UnlockListener = new UnlockListener();
		}
		WorldMapController.UnlockListener = UnlockListener;

		// The music is not restarted when coming from the world map.
		if (MonoBehaviorSingleton<SceneController>.Instance.LastScene != "WorldMap")
		{
			MonoBehaviorSingleton<SoundController>.Instance.PlayMusicAudioClip(RandomUtility.RandomElement<AudioClip>(Session.Sounds.musicMapsRandom));
		}

		worldMapButton.onClick.AddListener(() => NavigationUtility.GoToMap());
		foreach (LevelDefinition levelDefinition in Session.RegionDefinition.LevelDefinitions.Values)
		{
			GameObject levelGameObject = new GameObject(levelDefinition.id);
			levelGameObject.transform.SetParent(transform, false);
			levelGameObject.AddComponent<Button>().onClick.AddListener(() => DialogController.Get<LevelInfoDialogController>().ShowWithLevelDefinition(levelDefinition));
		}
	}
}
