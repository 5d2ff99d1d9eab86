using UnityEngine;

/// <summary>
/// The hero lunges at the nearest obstacle in his direction at his targeting speed, for at most his
/// targeting length. An obstacle in attack range is attacked; one
/// only within the range leeway when the lunge ends is leapt at; with nothing in reach the attack
/// is a miss.
/// </summary>
public class PlayerTargetingState : PlayerState
{
	public ActorController target;

	private float lungedLength;

	public PlayerTargetingState(PlayerController controller) : base(controller)
	{
		stateName = "Targeting";
	}

	public override void Enter()
	{
		base.Enter();
		lungedLength = 0f;
		controller.playerSounds.Attack();
	}

	/// <summary>
	/// The target is the nearest live obstacle at each step, so one that dies or is overtaken during
	/// the lunge is replaced.
	/// </summary>
	public override void FixedUpdate()
	{
		target = GameController.obstacleMovementController.NearestActiveObstacleInDirection(controller.Direction);
		if (controller.InAttackRange(target))
		{
			controller.State = controller.attackingState;
			return;
		}

		if (lungedLength >= controller.TargetingLength)
		{
			if (controller.InAttackLeewayRange(target))
			{
				controller.State = controller.leapState;
			}
			else
			{
				controller.ResolveMiss();
				// Without miss consequences the hero is not dazed and simply carries on.
				if (controller.State == this)
					ReturnToReady();
			}
			return;
		}

		float step = Mathf.Min(controller.TargetingSpeed * Time.fixedDeltaTime, controller.TargetingLength - lungedLength);
		lungedLength += step;
		controller.CachedPosition += Vector3.right * controller.Direction * step;
		controller.ClampBackToObstacle();
	}
}
