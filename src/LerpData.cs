/*
 * Tracks a timed transition's progress from Unity's fixed time, as a value from 0 to 1.
 */
using UnityEngine;

public struct LerpData {
  private float lerpDuration;
  private float lerpStartTime;

  public LerpData(float lerpDuration) {
    this.lerpDuration = lerpDuration;
    this.lerpStartTime = Time.fixedTime;
  }

  public void Reset() {
    lerpStartTime = Time.fixedTime;
  }

  public void MaximizeProgress() {
    lerpStartTime = Time.fixedTime - lerpDuration;
  }

  public float LerpProgress {
    // With a duration of 2 and 1 second elapsed, this gives 0.5.
    get { return Mathf.Clamp((Time.fixedTime - lerpStartTime) / lerpDuration, 0f, 1f); }
  }
}
