using System.Collections.Generic;

/// <summary>
/// The user's distress missions: the one on offer, and those completed.
/// </summary>
public class DistressSettings
{
	public string activeDistressName;
	public List<string> completedDistressNames = new List<string>();

	public bool Active()
	{
		return activeDistressName != null;
	}

	public void Complete(DistressDefinition distressDefinition)
	{
		if (!completedDistressNames.Contains(distressDefinition.name))
		{
			completedDistressNames.Add(distressDefinition.name);
		}
		if (activeDistressName == distressDefinition.name)
		{
			activeDistressName = null;
		}
	}
}
