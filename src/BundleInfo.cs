/// <summary>
/// The bundle the server currently offers the user, and until when.
/// </summary>
public class BundleInfo
{
	public string bundleName;
	public double endTime;
}
