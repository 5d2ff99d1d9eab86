/*
 * Base class for a server request: it stamps its type name and time, and forwards server replies
 * and connection errors to subscribed listeners through two events.
 */
using System;

public class RequestCommand
{
	public double requestTime;
	public string scene;

	/// <summary>
	/// The runtime class name, so each subclass reports its own type without overriding this.
	/// </summary>
	public string Type {
		get {
			return GetType().Name;
		}
	}

	/// <summary>
	/// Subclasses can override these, but must call the base method for listeners to be notified.
	/// </summary>
	public virtual void ServerResponded(RequestResponse response)
	{
		OnServerResponded(this, response);
	}

	public virtual void ServerConnectionError()
	{
		OnServerConnectionError(this);
	}

	/// <summary>
	/// Both events start with an empty handler, so raising them with no subscribers does not throw.
	/// </summary>
	public event ServerRequestResponseParam OnServerResponded = (a, b) => { };
	public event ServerRequestErrorParam OnServerConnectionError = (a) => { };

	public delegate void ServerRequestResponseParam(RequestCommand requestCommand, RequestResponse response);
	public delegate void ServerRequestErrorParam(RequestCommand requestCommand);
}
