/*
 * Plain data for one batched server reply: an error, a save version, and per-request responses and
 * server commands.
 */
using System.Collections.Generic;

public class RequestBatchResponse
{
	// root data
	public RequestError requestError;
	public int userSaveVersion;

	public List<RequestResponse> responses;
	public List<ServerCommand> serverCommands;
}
