using UnityEngine;
using TMPro;

/// <summary>
/// The banner that shows the level's in-game description as the battle starts.
/// </summary>
public class LevelDescriptionController : MonoBehaviour
{
	public TextMeshProUGUI descriptionText;
	public SimpleEffectController simpleEffectController;

	public void ActivateWithLevelDefinition(LevelDefinition levelDefinition)
	{
		descriptionText.text = levelDefinition.LevelDescription.inGameDescription;
		simpleEffectController.FadeInOut();
	}
}
