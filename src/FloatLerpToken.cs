using UnityEngine;

// This class provides a time-buildable effect value.
public class FloatLerpToken
{
  private EffectData effectData;
  private float endStartingValue;
  
  // Deterimed by constructor.
  private float endBeginTime;
  private float endFlatTime;
  private float endTime;
  private float dynamicEndDuration;

  public FloatLerpToken(float value, float flatDuration, float beginDuration = 0, float endDuration = 0, float forceEndDuration = -1)
  {
    effectData = new EffectData(value, flatDuration, beginDuration, endDuration, forceEndDuration);
    Setup();
  }
  
  private void Setup()
  {
    // Set up times.
    endStartingValue = effectData.value;
    // All phase boundaries use unscaled time, so the effect keeps running while the game is
    // paused.
    endBeginTime = Time.unscaledTime + effectData.beginDuration;
    endFlatTime = endBeginTime + effectData.flatDuration;
    endTime = endFlatTime + effectData.endDuration;
    dynamicEndDuration = effectData.endDuration;
  }
  
  public void ForceRemoval()
  {
    // If flat completely, simply go to set end time.
    float forceEndDuration = effectData.forceEndDuration;
    // Only shortens the fade when more than forceEndDuration remains; the fade then restarts from
    // the current value so there is no jump. A removal while fading in ends the fade-in there.
    if (forceEndDuration >= 0 && TimeRemaining > forceEndDuration) {
      endStartingValue = Value;
      endFlatTime = Time.unscaledTime;
      endTime = endFlatTime + forceEndDuration;
      dynamicEndDuration = forceEndDuration;
    } else if (Time.unscaledTime < endFlatTime) {
      endStartingValue = Value;
      endFlatTime = Time.unscaledTime;
      endTime = endFlatTime + dynamicEndDuration;
    }
    endBeginTime = Mathf.Min(endBeginTime, Time.unscaledTime);
  }
  
  public bool Completed
  {
    get
    {
      return Time.unscaledTime > endTime;
    }
  }
  
  public float TimeRemaining
  {
    get
    {
      return endTime - Time.unscaledTime;
    }
  }
  
  public float Value
  {
    get
    {
      // Returns the value at the current time.
      float unscaledTime = Time.unscaledTime;
      
      // During beginning, fade in.
      if (unscaledTime < endBeginTime) {
        // beginDuration of zero never reaches here because endBeginTime equals the start time.
        return Mathf.Lerp(0, effectData.value, 1 - (endBeginTime - unscaledTime) / effectData.beginDuration);
      } else if (unscaledTime < endFlatTime) { // During flat, remain flat.
        return effectData.value;
      } else if (unscaledTime < endTime) { // During end, fade out.
        // Note that endStartingValue and dynamicEndDuration may be updated dynamically,
        // while endTime has been fixed.
        return Mathf.Lerp(endStartingValue, 0, 1 - (endTime - unscaledTime) / dynamicEndDuration);
      }
      
      return 0;
    }
  }
}
