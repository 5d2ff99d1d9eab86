/*
 * Interpolates a Vector3 between two values over a duration in unscaled time, so changes to time
 * scale don't slow it. Reset restarts the clock, and MaximizeProgress jumps straight to the end.
 */
using UnityEngine;

public class LerpUtility
{
  private float duration;
  private float startTime;
  private Vector3 initialValue;
  private Vector3 targetValue;
   
  public LerpUtility()
  {
    duration = 1;
    initialValue = Vector3.zero;
    targetValue = Vector3.zero;
    // Backdating the start makes a default instance report Completed at once.
    MaximizeProgress();
  }

  public LerpUtility(float duration, Vector3 initialValue, Vector3 targetValue)
  {
    Reset(duration, initialValue, targetValue);
  }
  
  public Vector3 Value
  {
    get
    {
      return Vector3.Lerp(initialValue, targetValue, Progress);
    }
  }
  
  public void Reset(float duration, Vector3 initialValue, Vector3 targetValue)
  {
    this.duration = duration;
    this.initialValue = initialValue;
    this.targetValue = targetValue;
    this.startTime = Time.unscaledTime;
  }
  
  public void MaximizeProgress()
  {
    startTime = Time.unscaledTime - duration;
  }
  
  public bool Completed
  {
    get
    {
      return Progress >= 1;
    }
  }
  
  public float Progress
  {
    get
    {
      // Returns the value at the current time.
      float unscaledTime = Time.unscaledTime;
      // Clamping holds Value at the endpoints before the start and after the finish; 0.5 s into a
      // 2 s run gives 0.25.
      return Mathf.Clamp((unscaledTime - startTime) / duration, 0, 1);
    }
  }
}
