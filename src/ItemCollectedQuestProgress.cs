/// <summary>
/// Counts how much of the quest's item (itemName) the user gains. Spending does not count.
/// </summary>
public class ItemCollectedQuestProgress : QuestProgress
{
	protected override void OnItemCountUpdated(ItemDefinition itemDefinition, int amount, string category)
	{
		if (itemDefinition == ItemDefinition && amount > 0)
		{
			Progress += amount;
		}
	}
}
