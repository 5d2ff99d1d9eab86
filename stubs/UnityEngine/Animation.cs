// Stand-in for the engine's Animator, AnimationClip and ParticleSystem: they record the state they are given; no animation or particles run.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Motion : Object { }

	public sealed class AnimationClip : Motion
	{
		public float length;
		public float frameRate = 60f;
		public bool legacy;
		public WrapMode wrapMode;
	}

	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips = new AnimationClip[0];
	}

	public struct AnimatorStateInfo
	{
		internal int nameHash;
		internal float time;
		public float normalizedTime { get { return time; } }
		public float length { get { return 1f; } }
		public float speed { get { return 1f; } }
		public bool loop { get { return false; } }
		public int shortNameHash { get { return nameHash; } }
		public int fullPathHash { get { return nameHash; } }
		public bool IsName(string name) { return Animator.StringToHash(name) == nameHash; }
		public bool IsTag(string tag) { return false; }
	}

	public sealed class Animator : Behaviour
	{
		public float speed = 1f;
		public RuntimeAnimatorController runtimeAnimatorController;
		public bool applyRootMotion;
		readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
		readonly HashSet<int> triggers = new HashSet<int>();
		int state;
		double stateStart;
		/// <summary>Names given to SetTrigger/Play, in order (the host/tests can read them).</summary>
		public readonly List<string> history = new List<string>();

		public static int StringToHash(string name) { unchecked { int h = 17; foreach (char c in name ?? "") h = h * 31 + c; return h; } }

		public bool isInitialized { get { return gameObject != null && gameObject.activeInHierarchy; } }
		public void SetTrigger(string name) { history.Add(name); triggers.Add(StringToHash(name)); }
		public void SetTrigger(int id) { triggers.Add(id); }
		public void ResetTrigger(string name) { triggers.Remove(StringToHash(name)); }
		public void ResetTrigger(int id) { triggers.Remove(id); }
		public bool GetTrigger(string name) { return triggers.Contains(StringToHash(name)); }
		public void SetBool(string name, bool value) { parameters[StringToHash(name)] = value; }
		public void SetBool(int id, bool value) { parameters[id] = value; }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public bool GetBool(int id) { return parameters.TryGetValue(id, out object v) && v is bool b && b; }
		public void SetFloat(string name, float value) { parameters[StringToHash(name)] = value; }
		public void SetFloat(int id, float value) { parameters[id] = value; }
		public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(name, value); }
		public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
		public float GetFloat(int id) { return parameters.TryGetValue(id, out object v) && v is float f ? f : 0f; }
		public void SetInteger(string name, int value) { parameters[StringToHash(name)] = value; }
		public void SetInteger(int id, int value) { parameters[id] = value; }
		public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
		public int GetInteger(int id) { return parameters.TryGetValue(id, out object v) && v is int i ? i : 0; }
		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
		public void Play(string stateName, int layer, float normalizedTime) { history.Add(stateName); state = StringToHash(stateName); stateStart = Time.timeAsDouble; }
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) { state = stateNameHash; stateStart = Time.timeAsDouble; }
		public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
		public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName); }
		public void Rebind() { parameters.Clear(); triggers.Clear(); state = 0; }
		public void Update(float deltaTime) { }
		public int layerCount { get { return 1; } }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { nameHash = state, time = (float)(Time.timeAsDouble - stateStart) * speed };
		}
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
		public bool IsInTransition(int layerIndex) { return false; }
	}

	public sealed class ParticleSystem : Component
	{
		bool playing, paused;
		double startedAt;
		public float duration = 5f;
		public bool loop = true;
		public bool playOnAwake = true;
		public float startDelay;
		public float startLifetime = 5f;
		public float startSpeed = 5f;
		public float startSize = 1f;
		public Color startColor = Color.white;
		public float playbackSpeed = 1f;
		public int maxParticles = 1000;
		public float emissionRate = 10f;
		public bool enableEmission = true;
		public float time { get { return playing ? (float)(Time.timeAsDouble - startedAt) : 0f; } set { } }
		public int particleCount { get { return isPlaying ? 1 : 0; } }
		public bool isPlaying { get { return playing && !paused && (loop || Time.timeAsDouble - startedAt < duration); } }
		public bool isStopped { get { return !playing; } }
		public bool isPaused { get { return paused; } }
		public bool isEmitting { get { return isPlaying; } }
		public bool IsAlive() { return IsAlive(true); }
		public bool IsAlive(bool withChildren) { return isPlaying; }

		public void Play() { Play(true); }
		public void Play(bool withChildren) { ForEach(withChildren, p => { p.playing = true; p.paused = false; p.startedAt = Time.timeAsDouble; }); }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { ForEach(withChildren, p => { p.playing = false; p.paused = false; }); }
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { ForEach(withChildren, p => p.paused = true); }
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public void Simulate(float t) { }
		public void Emit(int count) { }

		void ForEach(bool withChildren, System.Action<ParticleSystem> action)
		{
			if (!withChildren) { action(this); return; }
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) action(p);
		}

		internal override void EngineOnEnable() { if (playOnAwake) Play(false); }
	}
}
