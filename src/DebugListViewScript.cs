using UnityEngine;
using TMPro;

/// <summary>
/// A debug label shown above an actor.
/// </summary>
public class DebugListViewScript : MonoBehaviour
{
	public TextMeshPro textField1;

	public void SetTextField1(string text)
	{
		textField1.text = text;
	}
}
