/// <summary>
/// A missed attack leaves the hero dazed for his dazed duration: queued attacks are dropped and the
/// combo falls to what it retains.
/// </summary>
public class PlayerDazedState : PlayerState
{
	public PlayerDazedState(PlayerController controller) : base(controller)
	{
		stateName = "Dazed";
	}

	public override void Enter()
	{
		base.Enter();
		controller.attackQueue.Clear();
		controller.animatorInterface.Daze();
		controller.playerSounds.Daze();
		GameController.gameController.ResetComboCount();
		MonoBehaviorSingleton<TutorialController>.Instance.TriggerHeroTutorials(TutorialTriggerType.playerMiss, null, controller.Direction);
	}

	public override void Exit()
	{
		controller.animatorInterface.ClearDaze();
	}

	public override void FixedUpdate()
	{
		if (TimeInState >= controller.DazedDuration)
			ReturnToReady();
	}
}
