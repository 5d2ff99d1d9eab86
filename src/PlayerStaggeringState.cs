/// <summary>
/// A hit that leaves the hero alive staggers him for his hero's staggering duration: queued attacks
/// are dropped and the combo falls to what it retains. Each new hit starts the stagger again.
/// </summary>
public class PlayerStaggeringState : PlayerState
{
	public PlayerStaggeringState(PlayerController controller) : base(controller)
	{
		stateName = "Staggering";
	}

	public override void Enter()
	{
		base.Enter();
		controller.attackQueue.Clear();
		controller.animatorInterface.Hit();
		controller.playerSounds.Stagger();
		controller.playerParticles.Stagger(controller.MidPosition);
		GameController.gameController.ResetComboCount();
	}

	public override void FixedUpdate()
	{
		if (TimeInState >= User.Instance.CurrentHeroDefinition.staggeringDuration)
			ReturnToReady();
	}
}
