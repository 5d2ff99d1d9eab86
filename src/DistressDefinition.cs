using System.Collections.Generic;

/// <summary>
/// A distress mission: a completed level replayed at a set difficulty for a set price. One at a
/// time is on offer, named by the user's distress settings.
/// </summary>
public class DistressDefinition
{
	public string name;
	public string levelId;
	public int gameDifficultyId;
	public string costName;
	private LevelDefinition _levelDefinition;
	private ItemPriceDefinition _cost;

	public LevelDefinition LevelDefinition { get {
		return MetaData.Instance.levelDefinitions.CachedValueForKey(ref this._levelDefinition, this.levelId, null);
	}}

	public GameDifficultyDefinition GameDifficultyDefinition { get {
		return MetaData.Instance.gameDifficultyDefinitions.ValueForKey(this.gameDifficultyId, null);
	}}

	public ItemPriceDefinition Cost { get {
		return MetaData.Instance.itemPriceDefinitions.CachedValueForKey(ref this._cost, this.costName, null);
	}}

	/// <summary>
	/// Keeps the mission on offer until it is completed; then offers a random one not yet completed
	/// on a completed level other than the one just played, or none when there is no such mission.
	/// </summary>
	public static void RefreshActiveDistressDefinition(LevelDefinition levelDefinition)
	{
		DistressSettings distressSettings = User.Instance.DistressSettings;
		if (distressSettings.Active() && !distressSettings.completedDistressNames.Contains(distressSettings.activeDistressName))
		{
			return;
		}
		List<DistressDefinition> candidates = new List<DistressDefinition>();
		foreach (DistressDefinition distressDefinition in MetaData.Instance.distressDefinitions.Values)
		{
			if (distressSettings.completedDistressNames.Contains(distressDefinition.name) || distressDefinition.LevelDefinition == null)
			{
				continue;
			}
			if (distressDefinition.LevelDefinition != levelDefinition && distressDefinition.LevelDefinition.Completed)
			{
				candidates.Add(distressDefinition);
			}
		}
		DistressDefinition active = candidates.RandomElement();
		distressSettings.activeDistressName = active == null ? null : active.name;
	}
}
