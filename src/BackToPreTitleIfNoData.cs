/*
 * On Awake, loads the PreTitle scene when the session metadata or the user is missing.
 */
using UnityEngine;

public class BackToPreTitleIfNoData : MonoBehaviour {
	void Awake () {
		if( Session.metaData == null || User.Instance == null ){
			MonoBehaviorSingleton<SceneController>.Instance.LoadLevel("PreTitle");
		}
	}
}
