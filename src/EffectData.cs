/*
 * Holds the strength and timing of an effect envelope that fades in, stays flat and fades out,
 * plus shared shake presets and a factory that splits one duration into equal ramps around a flat
 * middle.
 */
using UnityEngine;

public class EffectData
{
  /// <summary>
  /// Arguments run value, flat, begin, end, so each preset starts at full strength and only fades
  /// out.
  /// </summary>
  public static EffectData uiMediumShake = new EffectData(15, 0, 0, 0.25f);
  public static EffectData uiSmallShake = new EffectData(5, 0, 0, 0.10f);
  public static EffectData regionSmallShake = new EffectData(15, 0, 0, 0.25f);
  public static EffectData gameMediumShake = new EffectData(.4f, 0, 0, .3f);
  public static EffectData gameSmallShake = new EffectData(.2f,  0, 0, .3f);

  public float value;
  public float beginDuration;
  public float flatDuration;
  public float endDuration;
  public float forceEndDuration;

  public EffectData(float value, float flatDuration, float beginDuration = 0, float endDuration = 0, float forceEndDuration = -1)
  {
    this.value = value;
    this.beginDuration = beginDuration;
    this.flatDuration = flatDuration;
    this.endDuration = endDuration;
    // A negative forceEndDuration, the default, falls back to endDuration.
    if (forceEndDuration < 0) {
      this.forceEndDuration = endDuration;
    } else {
      this.forceEndDuration = forceEndDuration;
    }
  }

  public static EffectData Trapezoid(float value, float duration, float fractionFlat)
  {
    // Make a trapezoid.
    float flatDuration = fractionFlat * duration;
    // Example: duration 2 with fractionFlat 0.5 gives flat 1 and ramps of 0.5.
    float rampDuration = (duration - flatDuration) / 2;
    return new EffectData(value, flatDuration, rampDuration, rampDuration);
  }
}
