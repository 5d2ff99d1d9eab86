using UnityEngine;

/// <summary>
/// The device the game runs on, sent with every request batch.
/// </summary>
public class Device
{
	public string id = SystemInfo.deviceUniqueIdentifier;

	private static Device instance;

	public static Device Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new Device();
			}
			return instance;
		}
	}
}
