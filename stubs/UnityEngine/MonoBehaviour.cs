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

		public Coroutine StartCoroutine(IEnumerator routine) { return CoroutineRunner.Start(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return CoroutineRunner.Start(this, EngineHost.CallMessage(this, methodName) as IEnumerator); }
		public void StopCoroutine(IEnumerator routine) { CoroutineRunner.Stop(this, c => c.routine == routine); }
		public void StopAllCoroutines() { CoroutineRunner.StopAll(this); }
	}
}
