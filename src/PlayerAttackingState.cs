/// <summary>
/// The hero strikes the target his lunge reached. A hit that lets the order move on passes to the
/// swapping state (a super-critical roll to the ultra move); otherwise the swing plays out over
/// the wind-down before the hero is ready again.
/// </summary>
public class PlayerAttackingState : PlayerState
{
	public PlayerAttackingState(PlayerController controller) : base(controller)
	{
		stateName = "Attacking";
	}

	public override void Enter()
	{
		base.Enter();
		controller.ResolveAttack(controller.targetingState.target);
	}

	public override void FixedUpdate()
	{
		if (TimeInState >= controller.WindDownDuration)
			ReturnToReady();
	}
}
