using System;
using System.Collections.Generic;
public class LocalNotificationDefinition
{
	public int id;

	// Short title of the notification (may display in status bar). If zero length or null, app name will be shown, if applicable.
	public string title;

	// Joined large story view -- notification body text. Single line of story view -- either title or body or ticker (whichever first is non-null, non-empty). Ignored for some notification types.
	public string body;

	// Status bar extended text. If zero length or null it is not displayed
	public string ticker;

	// URI to launch. Leave an empty string or null to open the app. (Only use this for opening webpages)
	public string action;

	// Color icon URI (relative to Resources, ".png" extension assumed). May be an absolute "http" URI (as in `www.url.com/image.png`) in some platforms
	public string colorIcon;

	// Silhouette icon URI (relative to Resources , ".png" extension assumed).
	public string silhouetteIcon;

	// Badge number to show in the badge/notify dot. If zero length or null nothing is shown. May be a variable string expression from config, as in `"${RETRY_COUNT}"`
	public int badgeNumber;

	// Time since the last successful notification fire to wait before this one in seconds
	public double delay;

	// Available NotificationSound in Manifest table to play. Leave empty or null to play default application sound. May be variable string expression. NOTE: on iOS, include the sound file in the Classes directory of the installation project, or use one of their standard sound names
	public string sound;

	// Vibration pattern as off,on,off,on,... in increments of 10ms. 1 element means no vibration. Empty or null means the default pattern.
	public List<long> vibratePattern;

	// Nothing gets posted between these times of day, so the phone (hopefully) won't beep in the middle of the night.
	public int silentStartTime = 21 * 3600;	// seconds since midnight when the notifications stop.
	/// <summary>
	/// When the end is earlier than the start the window wraps past midnight, as with the 21:00 to
	/// 09:00 defaults.
	/// </summary>
	public int silentEndTime = 9 * 3600;	// seconds since midnight when the notifications resume.

	// Color for the icon in the system notifications tray
	public string color = "#07969e";

	// A dictionary of additional properties which are passed to the local notification plugins along with the notification for further customization if needed. Currently only used on Windows 10.
	public Dictionary<string,string> info;

	public LocalNotificationType type;

	/// <summary>
	/// Cached on first read; later edits to vibratePattern are not reflected.
	/// </summary>
	private long[] parsedVibratePattern;
	public long[] VibratePattern
	{
		get
		{
			if ( null == parsedVibratePattern )
			{
				if ( null == this.vibratePattern || this.vibratePattern.Count == 0 )
				{
					// A single element is the no-vibration pattern, used when the list is null or
					// empty.
					parsedVibratePattern = new long[1];
					parsedVibratePattern[0] = 0;
				}
				else
				{
					parsedVibratePattern = this.vibratePattern.ToArray();
				}
			}
			return parsedVibratePattern;
		}
	}

	/// <summary>
	/// For timed types the configured delay is added to the seconds left until the related user
	/// time, so it may be negative if that time has passed.
	/// </summary>
	public double Delay
	{
		get
		{
			switch ( type )
			{
				// If this is energy and the delay is zero, the notification text will display 0 minutes, 0 seconds, or is otherwise invalid.
				case LocalNotificationType.energy: return delay + User.Instance.EnergyFullTime - Utility.ClientServerSkewedSecondsSince1970();

				// These need special cases because they're linked to a local time rather than a duration.
				case LocalNotificationType.dayPass: return delay + User.Instance.dayPassNextCollectTime - Utility.ClientServerSkewedSecondsSince1970();
				case LocalNotificationType.store: return delay + User.Instance.mysteryNextRefreshTime - Utility.ClientServerSkewedSecondsSince1970();
			}
			return delay;
		}
	}

	/// <summary>
	/// Uses the device's local clock plus Delay to find the time of day the notification would
	/// post.
	/// </summary>
	public bool Silent
	{
		get
		{
			DateTime timeWithDelay = DateTime.Now.AddSeconds(this.Delay);
			// Seconds since local midnight, e.g. 22:30:00 gives 81000.
			int todaySeconds = timeWithDelay.Hour * 3600 + timeWithDelay.Minute * 60 + timeWithDelay.Second;
			if ( this.silentEndTime > this.silentStartTime )
			{
				// Both bounds are exclusive, so posting exactly at the start or end second is not
				// silent.
				return todaySeconds < this.silentEndTime && todaySeconds > this.silentStartTime;
			}
			else
			{
				// With the defaults, 81000 is after 75600, so a 22:30 post is silent.
				return todaySeconds < this.silentEndTime || todaySeconds > this.silentStartTime;
			}
		}
	}
}
