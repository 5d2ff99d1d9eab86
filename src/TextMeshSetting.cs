/*
 * Serializable set of speed, alpha, scale and duration values, editable in the inspector; alpha is
 * a byte from 0 to 255.
 */
using System;
using UnityEngine;

[Serializable]
public class TextMeshSetting {
	public float speed;
	public byte alpha = 255;
	public float scale = 1f;
	public float duration = 1.0f;
}
