using System;

/// <summary>
/// Energy is not stored as a count: it is derived from the user's energy full time, each missing
/// point taking one recharge duration to come back, up to the maximum.
/// </summary>
public class EnergyItemDefinition : ItemDefinition
{
	/// <summary>
	/// A part-recharged point does not count: 90 s to full at 60 s a point is 2 points short.
	/// </summary>
	public override int Count { get {
		double timeUntilFull = Math.Max(0, User.Instance.EnergyFullTime - Utility.ClientServerSkewedSecondsSince1970());
		int missing = (int)Math.Ceiling(timeUntilFull / EnergyConstants.Instance.energyRechargeDuration);
		return Math.Max(0, EnergyConstants.Instance.maxEnergy - missing);
	}}

	/// <summary>
	/// Spending pushes the full time later by a recharge per point, counted from now when energy is
	/// full; gaining brings it closer. Energy above the maximum is not kept.
	/// </summary>
	public override bool UpdateCount(int count)
	{
		double fullTime = Math.Max(User.Instance.EnergyFullTime, Utility.ClientServerSkewedSecondsSince1970());
		User.Instance.EnergyFullTime = fullTime - count * EnergyConstants.Instance.energyRechargeDuration;
		return true;
	}

	/// <summary>
	/// Fills energy to the maximum now.
	/// </summary>
	public static void ReplenishEnergy()
	{
		User.Instance.EnergyFullTime = Math.Min(User.Instance.EnergyFullTime, Utility.ClientServerSkewedSecondsSince1970());
	}
}
