/// <summary>
/// The hero's health is gone: he falls and stays down. Enemies stop acting against him; the
/// battle's state decides between the revive dialog and the loss.
/// </summary>
public class PlayerDeadState : PlayerState
{
	public PlayerDeadState(PlayerController controller) : base(controller)
	{
		stateName = "Dead";
	}

	public override void Enter()
	{
		base.Enter();
		controller.attackQueue.Clear();
		controller.animatorInterface.IsDead = true;
		controller.playerSounds.Death();
		controller.RemoveZoomIfPossible();
		MonoBehaviorSingleton<TutorialController>.Instance.TriggerHeroTutorials(TutorialTriggerType.playerDeath);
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
