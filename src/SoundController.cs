using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plays the game's sounds and music, following the user's sound and music settings. Clips come
/// from the Sounds catalogue (kept for the whole run) or by resource name. Music loops; a music
/// sequence plays its clips in turn and loops the last one. With music off the chosen music is
/// kept and starts when music is turned on again.
/// </summary>
public class SoundController : MonoBehaviorSingleton<SoundController>
{
	private AudioSource soundSource;
	private AudioSource musicSource;
	private bool soundEnabled = true;
	private bool musicEnabled = true;

	public override void Awake()
	{
		base.Awake();
		soundSource = gameObject.AddComponent<AudioSource>();
		soundSource.playOnAwake = false;
		musicSource = gameObject.AddComponent<AudioSource>();
		musicSource.playOnAwake = false;
		musicSource.loop = true;

		if (Session.Sounds == null)
			DontDestroyOnLoad(Instantiate(Resources.Load("Sounds")));
	}

	public bool SoundEnabled
	{
		set
		{
			soundEnabled = value;
			if (!soundEnabled)
				soundSource.Stop();
		}
	}

	public bool MusicEnabled
	{
		get
		{
			return musicEnabled;
		}
		set
		{
			musicEnabled = value;
			if (!musicEnabled)
				musicSource.Stop();
			else if (musicSource.clip != null && !musicSource.isPlaying)
				musicSource.Play();
		}
	}

	public void PlayAudioClip(AudioClip audioClip, float volume = 1f)
	{
		if (soundEnabled && audioClip != null)
			soundSource.PlayOneShot(audioClip, volume);
	}

	public bool ClipAvailable(string clipName)
	{
		return !string.IsNullOrEmpty(clipName) && Resources.Load(clipName, typeof(AudioClip)) != null;
	}

	/// <summary>
	/// Plays the music clip of that resource name.
	/// </summary>
	public void PlayMusic(string clipName)
	{
		PlayMusicAudioClip(Resources.Load(clipName, typeof(AudioClip)) as AudioClip);
	}

	/// <summary>
	/// The music already playing goes on rather than restarting.
	/// </summary>
	public void PlayMusicAudioClip(AudioClip audioClip)
	{
		if (audioClip == musicSource.clip && musicSource.loop)
			return;

		StopAllCoroutines();
		SetMusic(audioClip, true);
	}

	public void PlayMusicAudioClips(List<AudioClip> audioClips)
	{
		StopAllCoroutines();
		if (audioClips != null && audioClips.Count > 0)
			StartCoroutine(PlayMusicSequence(audioClips));
	}

	private IEnumerator PlayMusicSequence(List<AudioClip> audioClips)
	{
		for (int index = 0; index < audioClips.Count - 1; index++)
		{
			SetMusic(audioClips[index], false);
			float endTime = Time.unscaledTime + (audioClips[index] != null ? audioClips[index].length : 0f);
			while (Time.unscaledTime < endTime)
				yield return null;
		}
		SetMusic(audioClips[audioClips.Count - 1], true);
	}

	private void SetMusic(AudioClip audioClip, bool loop)
	{
		musicSource.Stop();
		musicSource.clip = audioClip;
		musicSource.loop = loop;
		if (musicEnabled && audioClip != null)
			musicSource.Play();
	}
}
