/*
 * Shows the level intro for a fixed delay, then switches the controller to its on state. Enter
 * places the distance-goal marker, points the camera at the player, plays the entry banner and
 * fills the time-scale and difficulty labels, while FixedUpdate waits out the delay.
 */
using UnityEngine;

public class GameInitializeState : GameState
{
	private float gameOnTime;

	private LevelDescriptionController levelDescriptionDialogController;

	public GameInitializeState(GameController controller)
		: base(controller)
	{
		stateName = "Game Initialize";
	}

	public override void Enter()
	{
		// Fixed time follows the time scale, so a slowed game stretches the intro in real seconds.
		gameOnTime = Time.fixedTime + GameConstants.preGameDelay;
		CreateGoal();
		controller.cameraEffectsController.Target = GameController.playerController.gameObject;
		controller.cameraEffectsController.fixedY = true;
		MonoBehaviorSingleton<SoundController>.Instance.PlayAudioClip(Session.Sounds.gameEntryBanner);
		controller.levelDescriptionController.ActivateWithLevelDefinition(Session.LevelDefinition);
		// Shown as a percentage: a multiplier of 0.75 displays as 75%.
		controller.timeScaleText.text = $"{Mathf.RoundToInt(100f * User.Instance.TimeScaleMultiplier)}%";
		if (Session.DistressLevel)
		{
			controller.gameDifficultyText.text = "Encounter";
		}
		else
		{
			controller.gameDifficultyText.text = controller.gameDifficultyDefinition.displayName;
		}
	}

	public override void FixedUpdate()
	{
		if (Time.fixedTime > gameOnTime)
		{
			controller.State = controller.gameOn;
		}
	}

	private void CreateGoal()
	{
		// Only levels with a distance goal get a marker, placed at that x with y and z at zero.
		if (Session.LevelDefinition.HasDistanceGoal)
		{
			Vector3 position = Vector3.zero;
			position.x = Session.LevelDefinition.distanceGoal;
			controller.goal = Object.Instantiate(Resources.Load("goal")) as GameObject;
			controller.goal.transform.position = position;
		}
	}
}
