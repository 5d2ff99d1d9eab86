/// <summary>
/// Reports a quest's progress to the server.
/// </summary>
public class SetQuestProgressCommand : RequestCommand
{
	public string questDefinitionName;
	public float progress;
}
