/// <summary>
/// The hero throws the enemy he has just killed: the body flies his stagger force over its mass in
/// his direction, which counts towards the toss goals. He is ready for the next attack at once and
/// back in his stance after the wind-down.
/// </summary>
public class PlayerThrowingState : PlayerState
{
	public PlayerThrowingState(PlayerController controller) : base(controller)
	{
		stateName = "Throwing";
	}

	public override void Enter()
	{
		base.Enter();
		((EnemyController)controller.targetingState.target).Toss(controller.Direction, controller.StaggerForce);
		controller.playerSounds.Attack();
	}

	public override void FixedUpdate()
	{
		if (TimeInState >= controller.WindDownDuration)
			ReturnToReady();
	}

	public override bool CanAttemptAttack
	{
		get { return true; }
	}
}
