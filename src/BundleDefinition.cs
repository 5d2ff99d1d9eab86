/// <summary>
/// A named bundle offer from the metadata.
/// </summary>
public class BundleDefinition
{
	public string name;
}
