using UnityEngine;

/// <summary>
/// What to do after a request error: Retry, Reload or Fail.
/// </summary>
public enum RequestErrorAction {
    Retry,
    Reload,
    Fail,
}
