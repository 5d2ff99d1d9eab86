using UnityEngine;

/// <summary>
/// Turns taps into the hero's attacks: a new touch (or click) on the left half of the screen
/// queues an attack to the left, on the right half one to the right. A touch held over several
/// frames counts once. The hero's controller drops attacks while the game is not on or the
/// tutorial blocks that side; disabling this component (pause, game over) ignores taps.
/// </summary>
public class PlayerInput : MonoBehaviour
{
	private bool wasPressed;

	private void Update()
	{
		Vector3 inputPosition = Utility.ScreenInputPosition();
		bool pressed = inputPosition != Vector3.zero;

		if (pressed && !wasPressed && GameController.InGame)
			GameController.playerController.EnqueueAttack(inputPosition.x < Screen.width / 2f ? Attack.left : Attack.right);

		wasPressed = pressed;
	}
}
