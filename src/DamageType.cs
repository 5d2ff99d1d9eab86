/*
 * Three damage tiers: normal, critical and superCritical.
 */
using UnityEngine;

public enum DamageType {
    normal,
    critical,
    superCritical,
}
