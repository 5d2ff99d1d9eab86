using UnityEngine;

/// <summary>
/// A MonoBehaviour run by states: setting State exits the old one and enters the new one, and
/// FixedUpdate goes to the current state.
/// </summary>
public abstract class StateControlledMonoBehavior<BaseState, Controller> : MonoBehaviour where BaseState : ComponentState<Controller> where Controller : Component
{
	protected BaseState _state;

	/// <summary>
	/// A null on either side skips that half. Reassigning the same state exits and re-enters it.
	/// </summary>
	public BaseState State
	{
		get
		{
			return _state;
		}
		set
		{
			if (_state != null)
			{
				_state.Exit();
			}
			_state = value;
			if (_state != null)
			{
				_state.Enter();
			}
		}
	}

	/// <summary>
	/// State must be set (in Start) before the first update, since it is called without a null check.
	/// </summary>
	protected virtual void FixedUpdate()
	{
		State.FixedUpdate();
	}
}
