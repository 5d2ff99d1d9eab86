/// <summary>
/// The hero levels up in the middle of the battle: he winds up, then winds down, untouchable while
/// enemies wait, and is ready again afterwards.
/// </summary>
public class PlayerLevelingState : PlayerState
{
	private float windUpDuration = 1f;
	private float windDownDuration = 0.5f;
	private bool woundDown;

	public PlayerLevelingState(PlayerController controller) : base(controller)
	{
		stateName = "Leveling";
	}

	public override void Enter()
	{
		base.Enter();
		woundDown = false;
		controller.attackQueue.Clear();
		controller.animatorInterface.LevelUp();
		controller.playerSounds.LevelWindUp();
	}

	public override void FixedUpdate()
	{
		if (!woundDown && TimeInState >= windUpDuration)
		{
			woundDown = true;
			controller.playerSounds.LevelWindDown();
		}

		if (TimeInState >= windUpDuration + windDownDuration)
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
