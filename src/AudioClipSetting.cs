/*
 * Pairs an audio clip with a volume; the inspector slider keeps volume within 0 to 1, but the
 * constructor does not clamp it.
 */
using UnityEngine;

[System.Serializable]
public class AudioClipSetting
{
	public AudioClip clip;
	[Range(0f, 1f)]
	public float volume = 1;
	
	public AudioClipSetting(AudioClip audioClip, float volume)
	{
		this.clip = audioClip;
		this.volume = volume;
	}
}
