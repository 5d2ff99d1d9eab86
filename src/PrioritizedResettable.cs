/*
 * Objects return reset callbacks keyed by ResetPriority; VoidReset is the parameterless callback
 * type.
 */
using System.Collections.Generic;
using UnityEngine;

public delegate void VoidReset();
public interface PrioritizedResettable {
    Dictionary<ResetPriority, VoidReset> PrioritizedResetFunctions();
}
