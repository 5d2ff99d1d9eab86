/// <summary>
/// After a hit the hero swaps back to his stance over the wind-down, ready to start the next queued
/// attack at once. A hit that killed an enemy turns into a throw of its body.
/// </summary>
public class PlayerSwappingState : PlayerState
{
	public PlayerSwappingState(PlayerController controller) : base(controller)
	{
		stateName = "Swapping";
	}

	public override void Enter()
	{
		base.Enter();
		ActorController target = controller.targetingState.target;
		if (target is EnemyController && !target.Alive)
			controller.State = controller.throwingState;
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
