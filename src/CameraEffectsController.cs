/*
 * Moves the camera, or another chosen object, each frame to follow a target, with an optional
 * offset and a random shake, and sets its depth so a chosen horizontal width stays in view. Other
 * code registers FloatLerpToken effects in three lists: shake intensity, time scale and width.
 * LateUpdate drops completed tokens, combines what is left, pushes the time-scale multiplier to
 * the game settings, and then places the object. Shake tokens are summed. Time-scale and width
 * tokens are averaged and added to a base of 1 or DefaultWidth.
 */
using Facepunch;
using UnityEngine;
using System.Collections.Generic;

public class CameraEffectsController : MonoBehaviour
{
	public bool fixedY;
    public float shakeSpeed = 49f;
    public Camera mainCamera;
    public GameObject movingGameObject;

    private Vector3 shakeOffset;

    /// <summary>
    /// Each list holds live effects of one kind; a token leaves its list only when UpdateTokens
    /// finds it Completed.
    /// </summary>
    private List<FloatLerpToken> shakeIntensityModifyingTokens = new List<FloatLerpToken>();
    private List<FloatLerpToken> timeScaleModifyingTokens = new List<FloatLerpToken>();
    private List<FloatLerpToken> widthModifyingTokens = new List<FloatLerpToken>();
    /// <summary>
    /// Shared scratch list used by UpdateTokens and emptied after each use.
    /// </summary>
    private List<FloatLerpToken> removingTokens = new List<FloatLerpToken>();

    private float cachedShakeIntensity;
    /// <summary>
    /// Starts at 0, so the first frame in which settings exist always pushes the multiplier,
    /// normally 1.
    /// </summary>
    private float cachedTimeScaleMultiplier;
    /// <summary>
    /// Starts at 0, so Depth is first computed on the first frame whose width is not 0.
    /// </summary>
    private float cachedWidth;
    private Transform movingTransform;
    private RectTransform rectMovingTransform;

    private LerpUtility shakeLerpUtility;
    
    public GameObject Target
    {
        get; set;
    }

    public Vector3 Offset
    {
        get; set;
    }

    public float DefaultWidth
    {
        get; set;
    }

    private float Depth
    {
        get; set;
    }


    private void Awake()
    {
        shakeLerpUtility = new LerpUtility();
        // Falls back to the scene's main camera, and then moves that camera when no other object
        // is given.
        if(mainCamera == null)
        {
            mainCamera = Camera.main;
        }

        if(movingGameObject == null)
        {
            movingGameObject = mainCamera.gameObject;
        }

        // Exactly one of rectMovingTransform and movingTransform is set; MovingPosition picks the
        // one that is not null.
        if(movingGameObject.transform is RectTransform)
        {
            rectMovingTransform = movingGameObject.transform as RectTransform;
        }
        else
        {
            movingTransform = movingGameObject.transform;
        }
    }

    private void LateUpdate()
	{
        // The order matters: finished tokens are pruned before values are combined, and the shake
        // intensity and Depth must be current before the position is written.
        UpdateTokens(shakeIntensityModifyingTokens);
		UpdateTokens(timeScaleModifyingTokens);
        UpdateTokens(widthModifyingTokens);

        CalculateTimeScale();
        CalculateCameraWidth();
        CalculateShakeIntensity();

        UpdateShakeOffset();
        UpdateCameraPosition();
    }

	private void UpdateTokens(List<FloatLerpToken> tokens)
	{
		if(tokens.Count == 0)
		{
			return;
        }

		// Completed tokens are gathered first and removed afterwards, because removing by index
		// inside this loop would skip the entry after each removal.
		for(int i=0; i<tokens.Count; i++)
		{
			// Token is over
			if(tokens[i].Completed)
			{
				removingTokens.Add(tokens[i]);
            }
        }

		if(removingTokens.Count == 0)
		{
			return;
        }

		for(int i=0; i<removingTokens.Count; i++)
		{
			tokens.Remove(removingTokens[i]);
        }
        removingTokens.Clear();
    }

    private void CalculateTimeScale()
    {
        // Time-scale tokens store their value minus 1, so adding 1 back gives the target. One
        // token registered at 0.5 holds -0.5 at full value, giving 1 + (-0.5) = 0.5.
        var newMultiplier = 1f + AverageTokenValue(timeScaleModifyingTokens);
        // The multiplier is pushed only when it changes, and only while gameSettings exists, with
        // this controller given as the source.
        if(GameController.gameSettings != null && newMultiplier != cachedTimeScaleMultiplier)
        {
            GameController.gameSettings.SetMultiplier(GameSetting.TimeScale, newMultiplier, this);
            cachedTimeScaleMultiplier = newMultiplier;
        }
    }

	private void CalculateCameraWidth()
    {
        // Width tokens store their value minus DefaultWidth. With DefaultWidth 20 and one token at
        // 30, the token holds 10 and the width becomes 30.
        var newWidth = DefaultWidth + AverageTokenValue(widthModifyingTokens);
        if(newWidth != cachedWidth)
        {
            Depth = DepthForWidth(newWidth);
            cachedWidth = newWidth;
        }    
	}

	private void CalculateShakeIntensity()
    {
		var newShakeIntensity = 0f;
        // Shake tokens are summed rather than averaged, so shakes that overlap add up. With no
        // tokens the intensity is 0.
        for(int i=0; i<shakeIntensityModifyingTokens.Count; i++)
        {
			newShakeIntensity += shakeIntensityModifyingTokens[i].Value;
        }

		cachedShakeIntensity = newShakeIntensity;
	}

    private void UpdateShakeOffset()
    {
        // With no intensity the offset snaps to zero. The lerp keeps its state, so the next shake
        // starts from where the last one stopped.
        if(cachedShakeIntensity <= 0f)
        {
            shakeOffset = Vector3.zero;
            return;
        }

        if(shakeLerpUtility.Completed)
        {
            var currentValue = shakeLerpUtility.Value;
            // When the lerp finishes, a new target is picked at random inside a circle whose
            // radius is the intensity. The duration is the distance divided by shakeSpeed, which
            // keeps a steady speed: a 0.49 unit move at 49 takes 0.01 s.
            var shakeOffsetVector2 = UnityEngine.Random.insideUnitCircle * cachedShakeIntensity;
            var newShakeOffsetVector3 = new Vector3(shakeOffsetVector2.x, shakeOffsetVector2.y, 0f);
            var wait = (newShakeOffsetVector3 - currentValue).magnitude / shakeSpeed;
            shakeLerpUtility.Reset(wait, currentValue, newShakeOffsetVector3);
        }

        shakeOffset = shakeLerpUtility.Value;
    }

    private void UpdateCameraPosition()
	{
		// With no Target, x and y stay 0. With fixedY set, y stays 0 and only Offset and the shake
		// move it vertically.
		var newLerpPosition = Vector3.zero;
		newLerpPosition.z = Depth;
		if(Target != null)
		{
			newLerpPosition.x = Target.transform.position.x;
			if(!fixedY)
			{
				newLerpPosition.y = Target.transform.position.y;
            }
        }

        MovingPosition = newLerpPosition + Offset + shakeOffset;
    }

    /// <summary>
    /// Uses the world position for a plain Transform and anchoredPosition3D for a RectTransform.
    /// </summary>
    private Vector3 MovingPosition
    {
        get
        {
            if(movingTransform != null)
            {
                return movingTransform.position;
            }

            return rectMovingTransform.anchoredPosition3D;
        }
        set
        {
            if(movingTransform != null)
            {
                movingTransform.position = value;
            }
            else
            {
                rectMovingTransform.anchoredPosition3D = value;
            }
        }
    }

    // Register data
    public FloatLerpToken RegisterShakeIntensity(EffectData data)
	{
		return RegisterData(data, 0f, shakeIntensityModifyingTokens);
	}

    public FloatLerpToken RegisterWidth(EffectData data)
    {
        return RegisterData(data, DefaultWidth, widthModifyingTokens);
    }

    public FloatLerpToken RegisterTimeScaleMultiplier(EffectData data)
    {
        return RegisterData(data, 1f, timeScaleModifyingTokens);
    }

	/// <summary>
	/// Null data registers nothing and returns null. Otherwise the token stores data.value minus
	/// the base, so the combining step can add the base back.
	/// </summary>
	private FloatLerpToken RegisterData(EffectData data, float valueOffset, List<FloatLerpToken> tokens)
	{
		if(data == null)
		{
			return null;
        }

        var token = new FloatLerpToken(data.value - valueOffset, data.flatDuration, data.beginDuration, data.endDuration, data.forceEndDuration);
		tokens.Add(token);
        return token;
    }

	public void RemoveWidthToken(FloatLerpToken token)
	{
		RemoveToken(token, widthModifyingTokens);
    }
    public void RemoveTimeScaleToken(FloatLerpToken token)
    {
        RemoveToken(token, timeScaleModifyingTokens);
    }
	/// <summary>
	/// Only calls ForceRemoval; the list entry is dropped later by UpdateTokens once the token
	/// reports Completed.
	/// </summary>
	private void RemoveToken(FloatLerpToken token, List<FloatLerpToken> tokens)
	{
		if(token == null || !tokens.Contains(token))
		{
			Debug.LogWarning("CameraEffectsController.RemoveToken: Unregistering null token or token doesn't exist in array");
			return;
        }
		
		token.ForceRemoval();
	}

	private float AverageTokenValue(List<FloatLerpToken> tokens)
	{
		// An empty list gives 0, so the base value is used alone. Two tokens holding 2 and 4 give
		// 3.
		var value = 0f;
		if(tokens.Count > 0)
		{
            // Smooth out interference if multiple effects are playing
			for(int i=0; i<tokens.Count; i++)
			{
				value += tokens[i].Value;
            }
			value /= tokens.Count;
        }
		
		return value;
    }

	/// <summary>
	/// Treats the camera's vertical field of view as giving a visible width of 2·aspect·tan(fov/2)
	/// per unit of distance. The result is negated so the object sits behind z = 0. Aspect 1.778,
	/// fov 60° → about 2.053 per unit, so a width of 20 gives a depth of about -9.74.
	/// </summary>
	private float DepthForWidth(float width)
	{
		float aspect = mainCamera.aspect;
		float fov = mainCamera.fieldOfView * Mathf.Deg2Rad;
		float widthPerUnitDepth = 2 * aspect * Mathf.Tan(fov / 2);
		return (-width) / widthPerUnitDepth;
	}
}
