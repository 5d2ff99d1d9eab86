using System;
using System.Linq;

/// <summary>
/// Day pass quantity is stored as a pair of times on the user rather than a stored count; the count
/// is derived from them.
/// </summary>
public class DayPassItemDefinition : ItemDefinition
{
	public DayPassItemDefinition() {}

#region ItemDefinition

	public override int Count { get { return DayPassItemDefinition.CollectsRemaining; } }

	/// <summary>
	/// Always returns true; count is a number of refresh intervals to add, e.g. 3 with a 3600
	/// interval adds 10800 seconds.
	/// </summary>
	public override bool UpdateCount( int count )
	{
		double currentTime = Utility.ClientServerSkewedSecondsSince1970();

		// Day pass doesn't operate like the other item definitions. Instead of a count, we manipulate its times

		if ( DayPassItemDefinition.CollectsRemaining <= 0 )
		{
			// Set the next collect to happen now. And the end effectively (end - next)
			User.Instance.dayPassNextCollectTime = currentTime;
			// A lapsed pass restarts from now with a collect available immediately.
			User.Instance.dayPassEndTime = currentTime + count * DayPassConstants.Instance.refreshInterval;
		}
		else
		{
			// If the pass is active, set the end that many intervals from the maximum of the current time and the end
			// This prevents a single hour ticking away before it starts
			double maxCurrentTimeOrEnd = Math.Max( currentTime, User.Instance.dayPassEndTime );
			// Extending from the later of now and the current end keeps unused time already
			// bought.
			User.Instance.dayPassEndTime = maxCurrentTimeOrEnd + count * DayPassConstants.Instance.refreshInterval;
		}

		return true;
	}

#endregion
#region Properties

	public static bool CanCollect
	{
		get
		{
			double currentTime = Utility.ClientServerSkewedSecondsSince1970();
			// Collecting is possible once the next collect time is reached, but only before the
			// pass ends.
			return currentTime >= User.Instance.dayPassNextCollectTime && currentTime < User.Instance.dayPassEndTime;
		}
	}

	public static int CollectsRemaining
	{
		get
		{
			double timeUntilEnd = Math.Max( 0, User.Instance.dayPassEndTime - Utility.ClientServerSkewedSecondsSince1970() );
			// Partial intervals round up, e.g. 5400 seconds left at a 3600 interval gives 2.
			int collectsUntilEnd = (int)Math.Ceiling( timeUntilEnd / DayPassConstants.Instance.refreshInterval );

			if ( ! DayPassItemDefinition.CanCollect )
			{
				// If the current interval's collect is not yet available, it is not counted.
				--collectsUntilEnd;
			}

			return Math.Max( 0, collectsUntilEnd );
		}
	}

	public static double TimeUntilNextCollectRefresh
	{
		get
		{
			if ( DayPassItemDefinition.Expired )
			{
				return 0;
			}

			double currentSkewedSeconds = Utility.ClientServerSkewedSecondsSince1970();

			double timeUntilEnd = ( User.Instance.dayPassEndTime - currentSkewedSeconds );
			int intervalsUntilEnd = (int)( System.Math.Floor( timeUntilEnd / DayPassConstants.Instance.refreshInterval ) );

			// Remainder of the time to end within the current interval, e.g. 5400 left at 3600
			// gives 1800.
			return timeUntilEnd - intervalsUntilEnd * DayPassConstants.Instance.refreshInterval;
		}
	}

	public static bool Expired
	{
		get
		{
			// Goes through the currency constants instance, which reaches CollectsRemaining via
			// Count.
			return CurrencyConstants.Instance.DayPassItemDefinition.Count <= 0;
		}
	}

	public static bool Waiting
	{
		get
		{
			return ! DayPassItemDefinition.Expired && ! DayPassItemDefinition.CanCollect;
		}
	}

#endregion
}
