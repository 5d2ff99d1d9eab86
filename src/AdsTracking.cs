using UnityEngine;

// Stands in for the ad attribution SDK the game reports to: it only logs what it is given.
/// <summary>
/// The game's wrapper of the ad attribution service: level completions and purchases.
/// </summary>
public class AdsTracking : MonoBehaviorSingleton<AdsTracking>
{
	public void TrackLevelCompletion(LevelDefinition levelDefinition, int gameDifficultyId)
	{
		Debug.Log(string.Format("[AdsTracking] Level completed: {0}, difficulty {1}", levelDefinition.id, gameDifficultyId));
	}

	public void TrackPurchase(string productId, decimal localPrice, string currency)
	{
		Debug.Log(string.Format("[AdsTracking] Purchase: {0}, {1} {2}", productId, localPrice, currency));
	}
}
