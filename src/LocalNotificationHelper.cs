using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Schedules the metadata's local notifications on the device. There is no device notification
/// service here: Scheduled records what it would be given, in order.
/// </summary>
public class LocalNotificationHelper
{
	/// <summary>
	/// The notifications currently scheduled on the device.
	/// </summary>
	public static List<LocalNotificationDefinition> Scheduled = new List<LocalNotificationDefinition>();

	private static LocalNotificationHelper instance;

	public static LocalNotificationHelper Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new LocalNotificationHelper();
			}
			return instance;
		}
	}

	/// <summary>
	/// Replaces whatever was scheduled. Nothing is scheduled while the user has notifications off;
	/// a notification whose time has passed, or that would post in its silent hours, is left out.
	/// </summary>
	public void ScheduleAllNotifications()
	{
		Scheduled.Clear();
		if (!User.Instance.settings.localNotificationsEnabled || MetaData.Instance.localNotifications == null)
		{
			return;
		}

		foreach (LocalNotificationDefinition localNotificationDefinition in MetaData.Instance.localNotifications.Values)
		{
			if (localNotificationDefinition.Delay <= 0 || localNotificationDefinition.Silent)
			{
				continue;
			}
			Scheduled.Add(localNotificationDefinition);
			Debug.Log(string.Format("Local notification {0} ({1}) scheduled in {2:0} s: {3}", localNotificationDefinition.id, localNotificationDefinition.type, localNotificationDefinition.Delay, localNotificationDefinition.title));
		}
	}
}
