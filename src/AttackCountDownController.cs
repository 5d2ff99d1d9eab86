using UnityEngine;

/// <summary>
/// The HUD's attack count-down; while it is active the goal meter makes way for it.
/// </summary>
public class AttackCountDownController : MonoBehaviour
{
	public bool active;
}
