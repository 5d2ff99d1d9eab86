/// <summary>
/// The bundle the server currently offers the user.
/// </summary>
public class BundleInfo
{
}
