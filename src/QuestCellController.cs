using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// One quest in the quest list: its goal and progress, a mark when it is new, and collect once it
/// is completed.
/// </summary>
public class QuestCellController : MonoBehaviour
{
	public TextMeshProUGUI goalText;
	public TextMeshProUGUI progressText;
	public GameObject newObject;
	public Button collectButton;
	[HideInInspector]
	public QuestDialogController questDialogController;

	private QuestProgress questProgress;

	private void Awake()
	{
		collectButton.onClick.AddListener(CollectButtonPressed);
	}

	public void Setup(QuestProgress questProgress_, int index, bool isNew)
	{
		questProgress = questProgress_;
		goalText.text = questProgress.FormattedGoalText;
		progressText.text = questProgress.ProgressText;
		newObject.SetActive(isNew);
		collectButton.gameObject.SetActive(questProgress.Collectable);
	}

	/// <summary>
	/// A quest already collected gives nothing more.
	/// </summary>
	private void CollectButtonPressed()
	{
		if (!questProgress.Collectable)
		{
			return;
		}
		questProgress.Collect();
		questDialogController.Refresh();
	}
}
