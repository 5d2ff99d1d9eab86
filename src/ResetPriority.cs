/*
 * Orders reset callbacks. Members take ascending integer values in declaration order, from
 * FirstReset at zero up to LastReset, with one slot per component kind in between.
 */
using UnityEngine;

public enum ResetPriority {
	FirstReset,
    PlayerPreviewController,
    MaterialReset,
    StatsController,
    HealthBarController,
    RangeIndicatorController,
    EnemyController,
	PlayerController,
	ProjectileController,
	AnimateText,
	SequenceArrowsController,
	ObstacleInRangeHighlight,
	LandscapeGenerator,
	ParticlePoolFactory,
    PlayerStatsController,
	EquipmentController,
    WeaponController,
    MapObject,
    DebugController,
	AbilityButtonController,
    LookFront,
    LastReset,
}
