/// <summary>
/// A paid revive brings the hero back: full health and armour, and the enemies around him blasted
/// and disengaged. He gets up untouchable and is ready after the revive duration.
/// </summary>
public class PlayerRevivingState : PlayerState
{
	private float reviveDuration = 1f;

	public PlayerRevivingState(PlayerController controller) : base(controller)
	{
		stateName = "Reviving";
	}

	public override void Enter()
	{
		base.Enter();
		controller.animatorInterface.IsDead = false;
		controller.Revive();
	}

	public override void FixedUpdate()
	{
		if (TimeInState >= reviveDuration)
			ReturnToReady();
	}

	public override bool VulnerableFromDirection(int direction)
	{
		return false;
	}

	public override bool BlockEnemyActionFromDirection(int direction)
	{
		return true;
	}
}
