/*
 * Base for actors driven by a current state object. Assigning State exits the old state and raises
 * OnExit, then enters the new state and raises OnEnter. FixedUpdate, Update and LateUpdate are
 * passed on to the current state.
 */
using UnityEngine;

public abstract class StateActorController <BaseState, Controller> : ActorController where BaseState : ComponentState<Controller> where Controller : Component {

	public delegate void Enter();
	public delegate void Exit();
	
	protected BaseState _state;

	/// <summary>
	/// Empty default handlers let the events be raised without a null check.
	/// </summary>
	public event Enter OnEnter = delegate {};
	public event Exit OnExit = delegate {};

	public BaseState State {
		get {
			return _state;
		}
		set {
			if (_state != null) {
				_state.Exit();
				OnExit();
			}
			_state = value;
			if (_state != null) {
				_state.Enter();
				OnEnter();
			}
		}
	}

	protected override void FixedUpdate() {
		base.FixedUpdate();
		// State must be assigned before the first frame, since it is called without a null check.
		State.FixedUpdate();
	}

	protected virtual void Update() {
		State.Update();
	}

	protected override void LateUpdate() {
		base.LateUpdate();
		State.LateUpdate();
	}
}
