/// <summary>
/// Tells the server a quest was collected: its reward granted and the quest moved to the completed
/// ones.
/// </summary>
public class FinishQuestProgressCommand : RequestCommand
{
	public string questDefinitionName;
}
