// Stand-in for the engine's audio: AudioClip (blank placeholders have no samples, so length 0) and AudioSource (isPlaying from Play until Stop, or until the clip's length has passed unless it loops). Nothing is heard.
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
		public bool loop;
		public bool playOnAwake = true;
		bool playing;
		float startedAt;

		public bool isPlaying { get { return playing && (loop || (clip != null && Time.unscaledTime - startedAt < clip.length)); } }
		public void Play() { playing = true; startedAt = Time.unscaledTime; }
		public void Stop() { playing = false; }
		/// <summary>
		/// Plays nothing and leaves isPlaying as it was, unlike Unity, which plays the clip at the
		/// given volume scale.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) { }

		internal override void EngineOnEnable() { if (playOnAwake && clip != null && !playing) Play(); }
	}
}
