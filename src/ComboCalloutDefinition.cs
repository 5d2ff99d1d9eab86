/// <summary>
/// What is called out when the combo reaches the count it is keyed by in the metadata.
/// </summary>
public class ComboCalloutDefinition
{
	public string text;
	public string audioClipName;
}
