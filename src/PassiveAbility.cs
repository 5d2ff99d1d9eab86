/*
 * Base component that calls Activate once Start has run and on each later re-enable, and
 * Deactivate on every disable or destroy, for subclasses to override.
 */
using UnityEngine;

public class PassiveAbility : MonoBehaviour {
	public PlayerController playerController;
	private bool started;

	protected virtual void Start() {
		started = true;
		Activate();
	}

	protected virtual void OnEnable() {
		if (started) {
			Activate();
		}
	}

	protected virtual void OnDisable() {
		Deactivate();
	}

	protected virtual void OnDestroy() {
		Deactivate();
	}

	protected virtual void Activate() {}

	protected virtual void Deactivate() {}
}
