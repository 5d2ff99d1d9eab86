/// <summary>
/// Name and text of a module ability, keyed in the metadata by the ability's type. The texts are
/// format strings: {0} is the magnitude, {1} the duration. An ability may also name the particle
/// it plays on its target while in effect and carry its own parameters object.
/// </summary>
public class AbilityDescriptionDefinition
{
	public string displayName;
	public string description;
	public string shortDescription;
	public string duringEffect;
	public object customObject;

	public string FormatAbilityDescription(float magnitude, float duration)
	{
		return string.Format(description, magnitude, duration);
	}

	public string FormatAbilityShortDescription(float magnitude, float duration)
	{
		return string.Format(shortDescription, magnitude, duration);
	}
}
