/*
 * Serializable choice between the Single and Dual LUT modes.
 */
using UnityEngine;

[System.Serializable]
public enum LUTMode {
	Single,
	Dual
}
