/// <summary>
/// Where a tutorial step's dialog sits: anchored to the top, middle or bottom of the screen.
/// </summary>
public class DialogPositionDefinition
{
	public VerticalAnchor anchor;
}
