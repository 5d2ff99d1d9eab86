using UnityEngine;

/// <summary>
/// Day pass tuning, the asset Resources/DayPassConstants: the seconds between two collects.
/// </summary>
public class DayPassConstants : ScriptableObject
{
	public double refreshInterval;

	private static DayPassConstants instance;

	public static DayPassConstants Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (DayPassConstants)Resources.Load("DayPassConstants", typeof(DayPassConstants));
			}
			return instance;
		}
	}
}
