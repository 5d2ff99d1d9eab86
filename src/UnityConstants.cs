/// <summary>
/// Engine timing settings.
/// </summary>
public class UnityConstants
{
	/// <summary>
	/// Seconds of a physics step at normal speed.
	/// </summary>
	public const float fixedDeltaTime = 0.02f;

	/// <summary>
	/// Seconds after which queued requests are sent even if nothing asked for a send.
	/// </summary>
	public const float requestQueueSendInterval = 30f;
}
