// Stand-in for the engine's UnityEngine.Events: UnityEvent with persistent calls (a prefab's wiring) and runtime listeners (AddListener/RemoveListener/RemoveAllListeners/Invoke), and UnityAction.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		/// <summary>Calls wired in a prefab: a method by name on a target object; Instantiate keeps them, remapped to the copy.</summary>
		internal readonly List<KeyValuePair<Object, string>> persistentCalls = new List<KeyValuePair<Object, string>>();
		public void AddListener(UnityAction call) { if (call != null) listeners.Add(call); }
		public void RemoveListener(UnityAction call) { int i = listeners.LastIndexOf(call); if (i >= 0) listeners.RemoveAt(i); }
		public void RemoveAllListeners() { listeners.Clear(); }
		/// <summary>Calls the persistent calls, then the listeners present when the call starts, in the order added.</summary>
		public void Invoke()
		{
			foreach (KeyValuePair<Object, string> call in persistentCalls.ToArray())
				if (!Object.IsNull(call.Key))
					call.Key.GetType().GetMethod(call.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(call.Key, null);
			foreach (UnityAction a in listeners.ToArray()) a();
		}
	}
}
