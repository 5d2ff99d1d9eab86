/*
 * Game state entered when a level ends. Enter freezes player input, finishes the battle report,
 * plays victory or defeat feedback, may schedule the post-level storyboard, and raises
 * GameOverComplete. FixedUpdate then waits until no storyboard is pending or showing before
 * starting, once, the delayed end dialog. The end dialog is the level-complete one if the player
 * is alive, otherwise the defeat one.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class GameOverState : GameState
{
	public delegate void GameOverReportDelegate();
	public event GameOverReportDelegate GameOverComplete = delegate { };

	private bool storyBoardFinished;
	private bool endGameDialogDisplayed;
	private float storyBoardDelay = 1f;

	public GameOverState(GameController controller) : base(controller)
	{
		stateName = "Game Over";
	}

	public override void Enter()
	{
		endGameDialogDisplayed = false;

		GameController.playerController.playerInput.enabled = false;
		controller.UpdateTimeScaleMultiplier();
		DestroyAllEnemiesIfNecessary();

		// Read before the report is ended, so the storyboard check below uses the completion state
		// from when this state was entered.
		bool oldLevelCompleted = Session.LevelDefinition.Completed;

		// Build out the report
		controller.battleReportBuilder.EndReport();
		if(controller.battleReportBuilder.Flawless)
			controller.flawlessAnimatorActivator.Activate();

		// Victory animation
		if(!Session.LevelDefinition.running)
		{
			if(controller.LevelGoalMet)
			{
				GameController.playerController.animatorInterface.Victory();
				GameController.playerController.playerSounds.Victory();
			}
		}

		if( GameController.playerController.Alive )
			MonoBehaviorSingleton<SoundController>.Instance.PlayMusicAudioClips( Session.Sounds.levelCompleteSequence );
		else
			MonoBehaviorSingleton<SoundController>.Instance.PlayMusicAudioClips( Session.Sounds.levelDefeatSequence );

		// The storyboard plays only on a win, for a level not completed before, that has a
		// post-level storyboard. Until it starts, the end dialog is held back.
		storyBoardFinished = true;
		if(Session.LevelDefinition.PostStoryBoardDefinition != null && !oldLevelCompleted && controller.battleReportBuilder.Won)
		{
			storyBoardFinished = false;
			controller.StartCoroutine(DelayedStoryBoard());
		}
		
		GameOverComplete();

		Session.questController.SyncQuestsIfRequested();

		controller.RefreshHudInput();

		// Goal hit particles
		if(controller.goal != null)
		{
			ParticleController.PlayParticleFromGameObject(MonoBehaviorSingleton<Particles>.Instance.goalPass, controller.goal.transform.position);
        }
    }

	public void DestroyAllEnemiesIfNecessary()
	{
		if(GameController.playerController.Alive)
		{
			// Loops over a copy, so the loop still works if annihilation removes entries from the
			// set. Nothing happens when the player is dead.
			foreach(var obstacle in GameController.obstacleMovementController.Obstacles.ToArray())
			{
				if(obstacle.Alive)
				{
					obstacle.Annihilate(GameController.playerController);
				}
			}
		}
	}

	public override void FixedUpdate()
	{
		// The coroutine sets endGameDialogDisplayed before its first yield, so later FixedUpdate
		// calls do not start it again.
		if(!endGameDialogDisplayed && storyBoardFinished && !MonoBehaviorSingleton<StoryBoardController>.Instance.Showing)
		{
			if(GameController.playerController.Alive)
			{
				controller.StartCoroutine(DelayedShowEndGameDialog(DialogController.Get<LevelCompleteDialogController>(), GameConstants.endGameDelayWon ));
			}
            else
            {
				controller.StartCoroutine(DelayedShowEndGameDialog(DialogController.Get<LevelDefeatDialogController>(), GameConstants.endGameDelayLoss));
            }
        }
    }

    IEnumerator DelayedStoryBoard()
	{
		yield return new WaitForSeconds(storyBoardDelay);
		MonoBehaviorSingleton<StoryBoardController>.Instance.PlayStoryBoard(Session.LevelDefinition.PostStoryBoardDefinition);
		// Set right after the storyboard starts; FixedUpdate also waits for the storyboard
		// controller to stop showing.
		storyBoardFinished = true;
	}

	IEnumerator DelayedShowEndGameDialog(DialogController dialogController, float endGameDelay)
	{
		endGameDialogDisplayed = true;

		yield return new WaitForSeconds(endGameDelay);

		// After the fixed delay, polls once per frame until the controller reports it is ready to
		// end.
		while(!GameController.gameController.ReadyToEnd)
		{
			yield return null;
		}

		dialogController.Show();
		LevelUpDialogController.ShowIfAble();
		controller.RefreshHud();
    }

    public override bool GameOver
    {
        get
        {
            return true;
        }
    }

    public override bool ShowHud
    {
        get
        {
            return true;
        }
    }
}
