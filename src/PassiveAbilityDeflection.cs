/*
 * While active, raises the player's projectile deflection chance by the hero's passive magnitude,
 * and removes that bonus on deactivation.
 */
using UnityEngine;

public class PassiveAbilityDeflection : PassiveAbility {

	protected override void Activate() {
		playerController.playerValueArray.SetAdder(PlayerStat.DeflectProjectileChance, User.Instance.CurrentHeroProgress.ModulePassiveAbilityMagnitude, this);
	}

	protected override void Deactivate() {
		playerController.playerValueArray.UnsetSource(this);
	}
}
