/*
 * Serializable LUT split direction: None, Horizontal or Vertical.
 */
using UnityEngine;

[System.Serializable]
public enum LUTSplit {
	None,
	Horizontal,
	Vertical
}
