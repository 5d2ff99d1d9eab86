/// <summary>
/// One state of a component's state machine. The owner calls Enter and Exit when State changes and
/// forwards its FixedUpdate, Update and LateUpdate to the current state.
/// </summary>
public class ComponentState<T> where T : UnityEngine.Component
{
	protected T controller;
	protected string stateName = "Component State";

	public ComponentState(T controller)
	{
		this.controller = controller;
	}

	public string StateName
	{
		get { return stateName; }
	}

	public virtual void Enter()
	{
	}

	public virtual void Exit()
	{
	}

	public virtual void FixedUpdate()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void LateUpdate()
	{
	}
}
