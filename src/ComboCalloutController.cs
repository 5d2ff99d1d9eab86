using UnityEngine;
using TMPro;

/// <summary>
/// Calls out a combo count: its text fades in and out with its clip, or the default callout clip
/// when the definition's clip is not available.
/// </summary>
public class ComboCalloutController : MonoBehaviour
{
	public TextMeshProUGUI calloutText;
	public SimpleEffectController simpleEffectController;

	public void TriggerWithComboCalloutDefinition(ComboCalloutDefinition comboCalloutDefinition)
	{
		calloutText.text = comboCalloutDefinition.text;
		simpleEffectController.FadeInOut();

		SoundController soundController = MonoBehaviorSingleton<SoundController>.Instance;
		if (soundController.ClipAvailable(comboCalloutDefinition.audioClipName))
			soundController.PlayAudioClip(Resources.Load(comboCalloutDefinition.audioClipName, typeof(AudioClip)) as AudioClip);
		else
			soundController.PlayAudioClip(Session.Sounds.defaultComboCallout);
	}
}
