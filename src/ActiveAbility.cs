using UnityEngine;

/// <summary>
/// The module's active ability. When its cooldown has run out and an obstacle is in range, the
/// hero activates it: for the module's ability duration his strength is multiplied by its ability
/// magnitude.
/// </summary>
public class ActiveAbility : MonoBehaviour
{
	public PlayerController playerController;
	public bool active;

	private float endTime;

	public bool CanActivate
	{
		get { return !active && GameController.gameController.GameOn && playerController.Alive && playerController.ObstacleInRange; }
	}

	public void Activate()
	{
		active = true;
		endTime = Time.fixedTime + User.Instance.CurrentHeroProgress.ModuleActiveAbilityDuration;
		playerController.playerValueArray.SetMultiplier(PlayerStat.Strength, User.Instance.CurrentHeroProgress.ModuleActiveAbilityMagnitude, this);
	}

	private void FixedUpdate()
	{
		if (active && Time.fixedTime >= endTime)
			Deactivate();
	}

	private void OnDestroy()
	{
		Deactivate();
	}

	private void Deactivate()
	{
		active = false;
		playerController.playerValueArray.UnsetSource(this);
	}

	/// <summary>
	/// The share of the ability's duration still to run.
	/// </summary>
	public float PercentTimeLeft
	{
		get { return Mathf.Clamp01((endTime - Time.fixedTime) / User.Instance.CurrentHeroProgress.ModuleActiveAbilityDuration); }
	}
}
