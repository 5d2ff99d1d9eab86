/*
 * Plays a chain of storyboards one dialog at a time and ignores requests while one is showing.
 * FinishStoryBoard clears Showing and plays the next definition in the chain. When the chain
 * reaches a null definition or one without a prefab, the stored finish delegate fires once and is
 * cleared. Definitions that are not showable are skipped straight to their next one.
 */
using System;
using UnityEngine;

public class StoryBoardController : MonoBehaviorSingleton<StoryBoardController>
{
	private VoidDelegate finishDelegate;

	public bool Showing
	{
		get;
		private set;
	}

	public override void Awake()
	{
		base.Awake();
		Showing = false;
	}

	public void PlayStoryBoard( StoryBoardDefinition storyBoardDefinition, VoidDelegate _finishDelegate )
	{
		// Overwrites any delegate stored by an earlier call that has not fired yet.
		finishDelegate = _finishDelegate;
		PlayStoryBoard( storyBoardDefinition );
	}
	
	public void PlayStoryBoard( StoryBoardDefinition storyBoardDefinition )
	{
		if ( Showing )
		{
			// A request made while showing is dropped rather than queued.
			return;
		}

		if ( storyBoardDefinition == null || storyBoardDefinition.prefab == null )
		{
			// Fire Finish Delegate
			if ( finishDelegate != null )
			{
				finishDelegate();
				finishDelegate = null;
			}

			return;
		}
	
		if ( !storyBoardDefinition.Showable )
		{
			FinishStoryBoard( storyBoardDefinition );
			return;
		}

		StoryBoardDialogController storyBoardDialogController;
		storyBoardDialogController = DialogController.Get<StoryBoardDialogController>( storyBoardDefinition.prefab );
		if ( storyBoardDialogController == null )
		{
			// If no dialog is obtained, Showing stays false and the finish delegate does not fire.
			return;
		}

		Showing = true;
		storyBoardDialogController.Show( storyBoardDefinition );
	}

	public void FinishStoryBoard( StoryBoardDefinition storyBoardDefinition )
	{
		Showing = false;

		// Play next storyBoard
		if ( storyBoardDefinition != null )
		{
			PlayStoryBoard( storyBoardDefinition.NextStoryBoardDefinition );
		}
	}
}
