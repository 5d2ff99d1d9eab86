using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of an actor's sound sets: plays one random clip of a list at its volume.
/// </summary>
public class ActorSounds : MonoBehaviour
{
	protected void PlayRandomSound(List<AudioClipSetting> audioClipSettings)
	{
		AudioClipSetting audioClipSetting = audioClipSettings.RandomElement();
		if (audioClipSetting != null)
			MonoBehaviorSingleton<SoundController>.Instance.PlayAudioClip(audioClipSetting.clip, audioClipSetting.volume);
	}
}
