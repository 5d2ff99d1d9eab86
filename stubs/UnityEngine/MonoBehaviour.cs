// Stand-in for the engine's MonoBehaviour: script messages (Awake, OnEnable, Start, Update, ...) found by reflection, coroutines, Invoke.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public bool useGUILayout = true;

		public static void print(object message) { Debug.Log(message); }

		internal override void EngineAwake() { EngineHost.CallMessage(this, "Awake"); }
		internal override void EngineOnEnable() { EngineHost.CallMessage(this, "OnEnable"); }
		internal override void EngineOnDisable() { EngineHost.CallMessage(this, "OnDisable"); }
		internal override void EngineOnDestroy()
		{
			CoroutineRunner.StopAll(this);
			Invoker.CancelAll(this, null);
			EngineHost.CallMessage(this, "OnDestroy");
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return CoroutineRunner.Start(this, routine, null); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			object result = EngineHost.CallMessage(this, methodName, value == null ? null : new[] { value }, false);
			IEnumerator routine = result as IEnumerator;
			return routine == null ? null : CoroutineRunner.Start(this, routine, methodName);
		}
		public void StopCoroutine(IEnumerator routine) { CoroutineRunner.Stop(this, c => c.routine == routine); }
		public void StopCoroutine(Coroutine routine) { CoroutineRunner.Stop(this, c => c == routine); }
		public void StopCoroutine(string methodName) { CoroutineRunner.Stop(this, c => c.methodName == methodName); }
		public void StopAllCoroutines() { CoroutineRunner.StopAll(this); }

		public void Invoke(string methodName, float time) { Invoker.Add(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Invoker.Add(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Invoker.CancelAll(this, null); }
		public void CancelInvoke(string methodName) { Invoker.CancelAll(this, methodName); }
		public bool IsInvoking() { return Invoker.IsInvoking(this, null); }
		public bool IsInvoking(string methodName) { return Invoker.IsInvoking(this, methodName); }
	}
}
