/*
 * While active, listens for combo changes and sets the player's attack range adder to magnitude
 * times combo count; deactivation unsubscribes and clears that adder.
 */
using UnityEngine;

public class PassiveAbilityComboRange : PassiveAbility {

	protected override void Activate() {
		Singleton<GameDispatch>.Instance.PlayerComboChanged += UpdateRange;
	}

	protected override void Deactivate() {
		Singleton<GameDispatch>.Instance.PlayerComboChanged -= UpdateRange;
		playerController.playerValueArray.UnsetSource(this);
	}

	void UpdateRange(int comboCount) {
		// Example: magnitude 0.2 with combo 5 adds 1.0 range.
		playerController.playerValueArray.SetAdder(PlayerStat.AttackRange, User.Instance.CurrentHeroProgress.ModulePassiveAbilityMagnitude * comboCount, this);
	}
}
