/// <summary>
/// Error details a server reply can carry, with text for a dialog.
/// </summary>
public class RequestError
{
	public string code;
	public RequestErrorAction action;

	public string category;
	public string message;
	public string file;
	public int line;

	// Dialog
	public string dialogMessage;
}
