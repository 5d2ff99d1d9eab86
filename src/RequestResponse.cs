/// <summary>
/// Result of one server request, with an optional error and the server's time.
/// </summary>
public class RequestResponse
{
	public RequestError requestError;
	public bool success;
	public double serverCurrentTime;
}
