using UnityEngine;

/// <summary>
/// Build setting asset (Resources/GameConfiguration): which server environment the client talks
/// to.
/// </summary>
public class GameConfiguration : ScriptableObject
{
	public ServerEnvironmentType environment;
}
