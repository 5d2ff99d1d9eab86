/*
 * Shows the player's current state name on a child debug list view, refreshing it whenever the
 * controller enters a state.
 */
using UnityEngine;

public class PlayerDebugController : MonoBehaviour {
	private PlayerController controller;
	private DebugListViewScript debugListViewScript;
	
	void Start()
	{
		controller = GetComponent<PlayerController>();

		controller.OnEnter += UpdateBillboardText;
		
		debugListViewScript = GetComponentInChildren<DebugListViewScript>();

		UpdateBillboardText();
	}
	
	public void UpdateBillboardText()
	{
		if (debugListViewScript)
			debugListViewScript.SetTextField1(controller.State.StateName);
	}
}
