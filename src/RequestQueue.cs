/*
 * Batches client requests and posts them as one form to the environment's server URL, with one
 * batch in flight at a time. AddRequest stamps and queues a command. SendRequests moves the queue
 * into the sent list and starts a coroutine that posts it, matches responses to the sent commands
 * by index and collects server commands. A failed post or a batch error puts the sent commands
 * back at the front of the queue and queues an error dialog, whose retry calls SendRequests again.
 * LateUpdate drives deferred sends, periodic forced sends, the error dialog and pending server
 * commands.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RequestQueue : MonoBehaviorSingleton<RequestQueue>
{
    public delegate void VoidParameters();

    /// <summary>
    /// Holds waiting commands; a failure puts the sent ones back ahead of them, which keeps the
    /// request order.
    /// </summary>
    List<RequestCommand> requestCommands = new List<RequestCommand>();
    /// <summary>
    /// The batch in flight; while it is non-empty a send is in progress, and responses are matched
    /// to it by index.
    /// </summary>
    List<RequestCommand> sentRequestCommands = new List<RequestCommand>();
    /// <summary>
    /// Server commands are held here until their scene allows them to run.
    /// </summary>
    List<ServerCommand> unprocessedServerCommands = new List<ServerCommand>();

    /// <summary>
    /// While this is true, LateUpdate does nothing. SendRequests clears it, which is how the
    /// dialog's retry resumes the queue.
    /// </summary>
    bool showingError = false;
    /// <summary>
    /// Set when a send is asked for while a batch is in flight, so that LateUpdate sends again
    /// afterwards.
    /// </summary>
    bool sendRequested = false;

    RequestError connectionErrorQueued = null;
    /// <summary>
    /// A real-time deadline after which LateUpdate sends any queued commands even if no send was
    /// asked for.
    /// </summary>
    double nextForcedSendTime = 0f;
    /// <summary>
    /// Lets callers hold back the connection error dialog; the error stays queued until this is
    /// cleared.
    /// </summary>
    public bool blockConnectionError = false;

    public bool SendInProgress { get { return sentRequestCommands.Count > 0; } }
    
    //---State

    public void Reset()
    {
        // Stopping the coroutines first means an in-flight post will not later process responses
        // into the cleared lists.
        StopAllCoroutines();
        requestCommands.Clear();
        sentRequestCommands.Clear();
    }

    public void AddRequest(RequestCommand requestCommand, bool sendImmediately = false)
    {
        // Stamped with the skew-corrected time, so server time offsets from earlier responses
        // apply.
        requestCommand.requestTime = Utility.ClientServerSkewedSecondsSince1970();
        requestCommand.scene = SceneController.Instance.CurrentScene;
        requestCommands.Add(requestCommand);
        if(sendImmediately)
        {
            SendRequests();
        }
    }

    public void SendRequests()
    {
        showingError = false;

        // With nothing queued the deadline does not move, so LateUpdate keeps calling this each
        // frame until something is added.
        if(requestCommands.Count <= 0)
        {
            return;
        }

        if(SendInProgress)
        {
            sendRequested = true;
            return;
        }

        nextForcedSendTime = Time.realtimeSinceStartup + UnityConstants.requestQueueSendInterval;
        sendRequested = false;

        StartCoroutine(SendRequestsCoroutine());
    }

    public IEnumerator SendRequestsCoroutine()
    {
        // Everything queued now goes out together; commands added while the post is pending join
        // the next batch.
        sentRequestCommands.AddRange(requestCommands);
        requestCommands.Clear();

        string sentRequestCommandsJson = JsonParser.ConvertObjectToJson(sentRequestCommands);
        WWWForm form = new WWWForm();
        form.AddField("Commands", sentRequestCommandsJson);
        // The hash is taken over the exact JSON string sent, so the Commands field and its hash
        // must come from the same string.
        form.AddField("SecurityHash", StringUtility.SecurityHash(sentRequestCommandsJson));
        form.AddField("Credentials", Session.credentials.Json());
        form.AddField("UserSaveVersion", Session.userSaveVersion);
        form.AddField("Device", JsonParser.ConvertObjectToJson(Device.Instance));
        form.AddField("ClientConstants", JsonParser.ConvertObjectToJson(ClientConstants.Instance));
        // You can limit bandwidth by enabling request and response compression
        Dictionary<string, string> headers = form.headers;
        headers["Accept-Encoding"] = "gzip";

        WWW response = new WWW(Session.environment.url, form.data, headers);
        yield return response;

        if(string.IsNullOrEmpty(response.error))
        {
            try
            {
                // You can limit bandwidth by enabling request and response compression
                ProcessSuccessfulResponses(CompressUtility.DecompressToString(response.bytes));
            }
            catch(System.Exception e)
            {
                // An answer that cannot be unpacked or read is handled like a lost connection, so
                // the batch is put back and the queue does not stay in flight.
                Debug.LogError(e);
                RequestError error = new RequestError();
                error.message = e.Message;
                error.dialogMessage = "Please check your internet connection and try again.";
                ProcessFailedResponses(error);
            }
        }
        else
        {
            RequestError error = new RequestError();
            error.message = response.error;
            error.dialogMessage = "Please check your internet connection and try again.";
            ProcessFailedResponses(error);
        }

        // Runs after both success and failure. On failure the commands were already copied back to
        // the queue, so clearing here ends the in-flight state.
        sentRequestCommands.Clear();
    }

    void ProcessSuccessfulResponses(string responseText)
    {
        RequestBatchResponse requestBatchResponse = JsonParser.ConvertJsonToObject<RequestBatchResponse>(responseText);
        if(requestBatchResponse.requestError != null)
        {
            // A batch-level error is handled like a lost connection, and the whole batch is put
            // back.
            ProcessFailedResponses(requestBatchResponse.requestError);
            return;
        }

        Session.userSaveVersion = requestBatchResponse.userSaveVersion;

        List<RequestResponse> responses = requestBatchResponse.responses;
        // On a count mismatch, no command receives its response and the server commands are
        // skipped; the batch is still cleared afterwards.
        if(responses.Count != sentRequestCommands.Count)
        {
            Debug.LogError("[RequestQueue ProcessReponses] Response count and request count mismatch.");
            return;
        }

		for(int i=0;i<responses.Count;++i)
        {
            RequestResponse requestResponse = responses[i];

            // Each response updates the skew, so the last one in the batch wins.
            Session.clientServerTimeSkew = requestResponse.serverCurrentTime - Utility.ClientSecondsSince1970();

            if(requestResponse.requestError != null)
            {
                // A per-request error is shown as a dialog but requeues nothing.
                connectionErrorQueued = requestResponse.requestError;
            }
            sentRequestCommands[i].ServerResponded(requestResponse);
        }
        
        if(requestBatchResponse.serverCommands != null)
        {
            foreach(ServerCommand serverCommand in requestBatchResponse.serverCommands)
            {
                unprocessedServerCommands.Add(serverCommand);
            }
            ExecuteServerCommands();
        }
    }

    void ProcessFailedResponses(RequestError error)
    {
        foreach(RequestCommand requestCommand in sentRequestCommands)
        {
            // Each command is told about the failure before it is put back for retry.
            requestCommand.ServerConnectionError();
        }

        List<RequestCommand> newRequestCommands = new List<RequestCommand>();
        newRequestCommands.AddRange(sentRequestCommands);
        newRequestCommands.AddRange(requestCommands);
        requestCommands = newRequestCommands;
        // They wait for the error dialog's retry, including a send asked for while in flight.
        sendRequested = false;

        connectionErrorQueued = error;
    }

    protected override void LateUpdate()
    {
        base.LateUpdate();

        if(showingError)
        {
            return;
        }

        if(sendRequested || Time.realtimeSinceStartup > nextForcedSendTime)
        {
            SendRequests();
        }

        if(connectionErrorQueued != null && !blockConnectionError)
        {
            // The retry callback is SendRequests, which also clears showingError.
            DialogController.Get<ConnectionErrorDialogController>().Show(connectionErrorQueued, SendRequests);
            connectionErrorQueued = null;
            showingError = true;
        }

        ExecuteServerCommands();
    }

    public void ExecuteServerCommands()
    {
        // Walks backward so that RemoveAt does not skip entries, and so runs the newest commands
        // first. Commands whose scene does not match stay for a later frame.
        for(int i = unprocessedServerCommands.Count - 1; i >= 0; i--)
        {
            ServerCommand serverCommand = unprocessedServerCommands[i];
            if(serverCommand == null)
            {
                unprocessedServerCommands.RemoveAt(i);
                continue;
            }
            else if(serverCommand.CanExecute)
            {
                try {
                    serverCommand.Execute();
                }
                catch(System.Exception e) {
                    Debug.LogWarning("Client is receiving a server command that is cannot execute: " + e);
                }
                finally {
                    // Removed whether Execute succeeded or threw, so a failing command is not
                    // retried.
                    unprocessedServerCommands.RemoveAt(i);
                }
            }
        }
    }
}
