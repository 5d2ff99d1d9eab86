/*
 * Kinds of local notification: reminder, energy, dayPass and store.
 */
using UnityEngine;

public enum LocalNotificationType {
    reminder,
    energy,
    dayPass,
    store
}
