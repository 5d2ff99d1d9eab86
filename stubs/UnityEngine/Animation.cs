// Stand-in for the engine's Animator, AnimationClip and ParticleSystem: they take what they are given; no animation or particles run, so nothing reads it.
namespace UnityEngine
{
	public sealed class AnimationClip : Object { }

	public sealed class Animator : Behaviour
	{
		public float speed = 1f;

		public void SetTrigger(string name) { }
		public void ResetTrigger(string name) { }
		public void SetBool(string name, bool value) { }
		public void SetInteger(string name, int value) { }
	}

	public sealed class ParticleSystem : Component
	{
		public bool enableEmission = true;

		public void Play(bool withChildren) { }
		public void Stop() { }
	}
}
