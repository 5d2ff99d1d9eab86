using UnityEngine;

/// <summary>
/// Base of the hero's states: whether a queued attack may start, whether enemy hits land and
/// enemies may act against him, and the animator speed. Each state times itself from Enter in
/// fixed time.
/// </summary>
public class PlayerState : ComponentState<PlayerController>
{
	protected float enterTime;

	public PlayerState(PlayerController controller) : base(controller)
	{
		stateName = "Player State";
	}

	public override void Enter()
	{
		enterTime = Time.fixedTime;
	}

	protected float TimeInState
	{
		get { return Time.fixedTime - enterTime; }
	}

	/// <summary>
	/// Back to walking, or to idling while the walk is blocked.
	/// </summary>
	protected void ReturnToReady()
	{
		if (controller.AutoMovementBlocked)
			controller.State = controller.idlingState;
		else
			controller.State = controller.walkingState;
	}

	public virtual bool CanAttemptAttack
	{
		get { return false; }
	}

	public virtual bool VulnerableFromDirection(int direction)
	{
		return true;
	}

	public virtual bool BlockEnemyActionFromDirection(int direction)
	{
		return false;
	}

	public virtual float AnimatorSpeedMultiplier
	{
		get { return User.Instance.CurrentHeroDefinition.baseAnimatorSpeed; }
	}
}
