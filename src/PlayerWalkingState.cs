using UnityEngine;

/// <summary>
/// The hero walks forward (+x) at his speed, never into the obstacle ahead nor past the distance
/// goal while a kill segment holds progression, and stops when his walk is blocked. Attacks may
/// start.
/// </summary>
public class PlayerWalkingState : PlayerState
{
	public PlayerWalkingState(PlayerController controller) : base(controller)
	{
		stateName = "Walking";
	}

	public override void Enter()
	{
		base.Enter();
		controller.Direction = 1;
		controller.animatorInterface.IsMoving = true;
	}

	public override void Exit()
	{
		controller.animatorInterface.IsMoving = false;
	}

	public override void FixedUpdate()
	{
		if (controller.AutoMovementBlocked)
		{
			controller.State = controller.idlingState;
			return;
		}

		controller.CachedPosition += Vector3.right * controller.Direction * controller.MoveSpeed * Time.fixedDeltaTime;
		controller.ClampBackToObstacle();
		controller.ClampBackToDistanceGoal();
	}

	public override bool CanAttemptAttack
	{
		get { return true; }
	}
}
