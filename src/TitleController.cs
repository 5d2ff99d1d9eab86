using UnityEngine;

/// <summary>
/// Controller of the Title scene, where the session starts: it signs in for the platform, asks
/// the server for the player's data (RequestDataCommand) and, on the answer, starts billing,
/// applies the user's settings and opens the map.
/// </summary>
public class TitleController : MonoBehaviour
{
	void Start()
	{
		// Reloads the cached constants and credentials, which a transfer to another account has
		// just replaced.
		Session.Reset();
		if (Session.credentials == null)
		{
			Session.credentials = new Credentials();
		}
		// Created now so it hears the user being set.
		_ = QuestController.Instance;
		Network.LoginForPlatform(OnLoginResponded);
	}

	private void OnLoginResponded(bool success)
	{
		// Without a platform account the saved credentials still identify the player.
		RequestData(true);
	}

	private void RequestData(bool sendImmediately)
	{
		RequestDataCommand requestDataCommand = new RequestDataCommand();
		requestDataCommand.OnServerResponded += OnRequestDataResponded;
		MonoBehaviorSingleton<RequestQueue>.Instance.AddRequest(requestDataCommand, sendImmediately);
	}

	private void OnRequestDataResponded(RequestCommand requestCommand, RequestResponse response)
	{
		if (!response.success)
		{
			// Queued again, to go with the error dialog's retry or the next send.
			RequestData(false);
			return;
		}
		Biller.Instance.Initialise();
		User.Instance.RefreshUserSettings();
		NavigationUtility.GoToMap();
	}
}
