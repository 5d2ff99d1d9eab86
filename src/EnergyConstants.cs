using UnityEngine;

/// <summary>
/// Energy tuning, the asset Resources/EnergyConstants: the most energy a user holds and the seconds
/// one point takes to come back.
/// </summary>
public class EnergyConstants : ScriptableObject
{
	public int maxEnergy;
	public float energyRechargeDuration;

	private static EnergyConstants instance;

	public static EnergyConstants Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (EnergyConstants)Resources.Load("EnergyConstants", typeof(EnergyConstants));
			}
			return instance;
		}
	}
}
