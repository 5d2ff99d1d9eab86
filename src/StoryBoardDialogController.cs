using UnityEngine.UI;
using TMPro;

/// <summary>
/// One storyboard panel: its texts and image. Continue closes it and lets the storyboard
/// controller play the next in the chain.
/// </summary>
public class StoryBoardDialogController : DialogController
{
	public TextMeshProUGUI text;
	public TextMeshProUGUI text2;
	public TextMeshProUGUI text3;
	public TextMeshProUGUI text4;
	public Image image;
	public Button continueButton;

	private StoryBoardDefinition storyBoardDefinition;

	protected override void Awake()
	{
		base.Awake();
		continueButton.onClick.AddListener(ContinueButtonPressed);
	}

	public void Show(StoryBoardDefinition storyBoardDefinition_)
	{
		storyBoardDefinition = storyBoardDefinition_;
		text.text = storyBoardDefinition.text;
		text2.text = storyBoardDefinition.text2;
		text3.text = storyBoardDefinition.text3;
		text4.text = storyBoardDefinition.text4;
		image.sprite = Utility.LoadSprite(storyBoardDefinition.image);
		Show();
	}

	private void ContinueButtonPressed()
	{
		Dismiss();
		MonoBehaviorSingleton<StoryBoardController>.Instance.FinishStoryBoard(storyBoardDefinition);
	}
}
