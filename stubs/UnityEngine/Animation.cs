// Stand-in for the engine's Animator, AnimationClip and ParticleSystem: they keep the state they are given; no animation or particles run.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationClip : Object { }

	public sealed class Animator : Behaviour
	{
		public float speed = 1f;
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		readonly HashSet<string> triggers = new HashSet<string>();

		public void SetTrigger(string name) { triggers.Add(name); }
		public void ResetTrigger(string name) { triggers.Remove(name); }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
	}

	/// <summary>Plays from Play until Stop (emitting while enableEmission); plays on enable when playOnAwake.</summary>
	public sealed class ParticleSystem : Component
	{
		bool playing;
		public bool playOnAwake = true;
		public bool enableEmission = true;
		public bool isPlaying { get { return playing; } }

		public void Play(bool withChildren)
		{
			foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this })
				p.playing = true;
		}
		public void Stop()
		{
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
				p.playing = false;
		}

		internal override void EngineOnEnable() { if (playOnAwake) playing = true; }
	}
}
