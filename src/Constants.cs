/// <summary>
/// The tuning values sent with the metadata.
/// </summary>
public class Constants
{
	public TimeScaleBalanceConstants timeScaleBalanceConstants;

	/// <summary>
	/// The session metadata's constants.
	/// </summary>
	public static Constants Instance
	{
		get { return MetaData.Instance.constants; }
	}
}
