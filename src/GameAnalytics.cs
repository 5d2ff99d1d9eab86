using UnityEngine;

// Stands in for the analytics SDK the game reports to: it only logs what it is given.
/// <summary>
/// The game's wrapper of the analytics service: store transactions.
/// </summary>
public class GameAnalytics : MonoBehaviorSingleton<GameAnalytics>
{
	public void TrackTransaction(string productId, decimal localPrice, string currency, string receipt)
	{
		Debug.Log(string.Format("[GameAnalytics] Transaction: {0}, {1} {2}", productId, localPrice, currency));
	}
}
