/*
 * Adds the hero's passive magnitude to the combo retention multiplier setting while active, and
 * removes it on deactivation.
 */
using UnityEngine;

public class PassiveAbilityComboShroud : PassiveAbility {

	protected override void Activate() {
		GameController.gameSettings.SetAdder(GameSetting.ComboRetentionMultiplier, User.Instance.CurrentHeroProgress.ModulePassiveAbilityMagnitude, this);
	}

	protected override void Deactivate() {
		GameController.gameSettings.UnsetSource(this);
	}
}
