// Stand-in for the engine's audio: AudioClip (blank placeholders have no samples, so length 0), AudioSource (records what plays; isPlaying until Stop or until the clip's length has passed), AudioListener.
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		float[] data = new float[0];
		public int samples { get; private set; }
		public int channels { get; private set; } = 1;
		public int frequency { get; private set; } = 44100;
		public float length { get { return frequency <= 0 ? 0f : samples / (float)frequency; } }
		public bool loadInBackground { get { return false; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[Math.Max(0, lengthSamples * channels)] };
		}
		public bool GetData(float[] target, int offsetSamples)
		{
			int start = offsetSamples * channels;
			for (int i = 0; i < target.Length && start + i < data.Length; i++) target[i] = data[start + i];
			return true;
		}
		public bool SetData(float[] source, int offsetSamples)
		{
			int start = offsetSamples * channels;
			for (int i = 0; i < source.Length && start + i < data.Length; i++) data[start + i] = source[i];
			return true;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float panStereo;
		public float spatialBlend;
		public int priority = 128;
		bool playing, paused;
		double startedAt;
		/// <summary>The last clip given to PlayOneShot (the host/tests can read what was played).</summary>
		public AudioClip lastOneShot { get; private set; }

		public bool isPlaying
		{
			get
			{
				if (!playing || paused) return false;
				if (loop) return true;
				return clip != null && Time.unscaledTime - startedAt < clip.length;
			}
		}
		public float time { get { return playing ? (float)(Time.unscaledTime - startedAt) : 0f; } set { startedAt = Time.unscaledTime - value; } }

		public void Play() { playing = true; paused = false; startedAt = Time.unscaledTime; }
		public void Play(ulong delay) { Play(); }
		public void PlayDelayed(float delay) { Play(); }
		public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { lastOneShot = clip; }
		public void Stop() { playing = false; paused = false; }
		public void Pause() { paused = true; }
		public void UnPause() { paused = false; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }

		internal override void EngineOnEnable() { if (playOnAwake && clip != null && !playing) Play(); }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}
