/// <summary>
/// The hero stands, relaxed until the battle is on, and sets off walking as soon as nothing blocks
/// him. Attacks may start.
/// </summary>
public class PlayerIdlingState : PlayerState
{
	public PlayerIdlingState(PlayerController controller) : base(controller)
	{
		stateName = "Idling";
	}

	public override void Enter()
	{
		base.Enter();
		controller.animatorInterface.IsMoving = false;
		controller.animatorInterface.IsRelaxed = !GameController.gameController.GameOn;
	}

	public override void Exit()
	{
		controller.animatorInterface.IsRelaxed = false;
	}

	public override void FixedUpdate()
	{
		if (!controller.AutoMovementBlocked)
			controller.State = controller.walkingState;
	}

	public override bool CanAttemptAttack
	{
		get { return true; }
	}
}
