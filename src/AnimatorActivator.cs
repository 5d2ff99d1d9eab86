using UnityEngine;

/// <summary>
/// Plays a one-shot HUD animation (critical hit, flawless, boss approaching) by its Activate
/// trigger.
/// </summary>
public class AnimatorActivator : MonoBehaviour
{
	public Animator animator;

	public void Activate()
	{
		gameObject.SetActive(true);
		animator.SetTrigger("Activate");
	}
}
