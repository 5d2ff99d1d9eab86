/*
 * Enumerates network identifiers, starting with unknown and then local.
 */
using UnityEngine;

public enum NetworkId {
    unknown,
    local,
    googlePlus,
    gameCenter,
    facebook,
}
