using System.Collections.Generic;

/// <summary>
/// Notes which regions are unlocked when it is made, so that regions unlocked since (by a battle)
/// can be shown once. Clear takes the current regions as seen.
/// </summary>
public class UnlockListener
{
	private HashSet<string> seenRegionNames = new HashSet<string>();

	public UnlockListener()
	{
		Clear();
	}

	public bool UnlockedRegions
	{
		get { return RecentlyUnlockedRegionDefinitions.Count > 0; }
	}

	public List<RegionDefinition> RecentlyUnlockedRegionDefinitions
	{
		get
		{
			List<RegionDefinition> regionDefinitions = new List<RegionDefinition>();
			foreach (RegionDefinition regionDefinition in MetaData.Instance.regionDefinitions.Values)
			{
				if (regionDefinition.Unlocked && !seenRegionNames.Contains(regionDefinition.regionName))
				{
					regionDefinitions.Add(regionDefinition);
				}
			}
			return regionDefinitions;
		}
	}

	public void Clear()
	{
		seenRegionNames.Clear();
		foreach (RegionDefinition regionDefinition in MetaData.Instance.regionDefinitions.Values)
		{
			if (regionDefinition.Unlocked)
			{
				seenRegionNames.Add(regionDefinition.regionName);
			}
		}
	}
}
