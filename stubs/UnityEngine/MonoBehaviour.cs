// Stand-in for the engine's MonoBehaviour: script messages (Awake, OnEnable, Start, Update, ...) found by reflection, and coroutines.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		internal override void EngineAwake() { EngineHost.CallMessage(this, "Awake"); }
		internal override void EngineOnEnable() { EngineHost.CallMessage(this, "OnEnable"); }
		internal override void EngineOnDisable() { EngineHost.CallMessage(this, "OnDisable"); }
		internal override void EngineOnDestroy()
		{
			CoroutineRunner.StopAll(this);
			EngineHost.CallMessage(this, "OnDestroy");
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return CoroutineRunner.Start(this, routine, null); }
		public Coroutine StartCoroutine(string methodName)
		{
			IEnumerator routine = EngineHost.CallMessage(this, methodName, false) as IEnumerator;
			return routine == null ? null : CoroutineRunner.Start(this, routine, methodName);
		}
		public void StopCoroutine(IEnumerator routine) { CoroutineRunner.Stop(this, c => c.routine == routine); }
		public void StopCoroutine(Coroutine routine) { CoroutineRunner.Stop(this, c => c == routine); }
		public void StopAllCoroutines() { CoroutineRunner.StopAll(this); }
	}
}
