using UnityEngine;

/// <summary>
/// The hero's lunge fell just short: he leaps at the target at his targeting speed and attacks it
/// on landing. A target gone before he lands leaves him ready again.
/// </summary>
public class PlayerLeapState : PlayerState
{
	public PlayerLeapState(PlayerController controller) : base(controller)
	{
		stateName = "Leap";
	}

	public override void Enter()
	{
		base.Enter();
		controller.animatorInterface.Jump();
	}

	public override void FixedUpdate()
	{
		ActorController target = controller.targetingState.target;
		if (target == null || !target.Alive || !controller.InAttackLeewayRange(target))
		{
			controller.animatorInterface.Land();
			ReturnToReady();
			return;
		}

		if (controller.InAttackRange(target))
		{
			controller.animatorInterface.Land();
			controller.State = controller.attackingState;
			return;
		}

		controller.CachedPosition += Vector3.right * controller.Direction * controller.TargetingSpeed * Time.fixedDeltaTime;
		controller.ClampBackToObstacle();
	}
}
