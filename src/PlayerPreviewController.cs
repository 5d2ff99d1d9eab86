using UnityEngine;

/// <summary>
/// Shows a hero's model, taken from the hero's own preview pool, with its actor logic switched off
/// so that it only animates; previewCamera looks at it.
/// </summary>
public class PlayerPreviewController : MonoBehaviour
{
	public Camera previewCamera;

	public GameObject playerPreview { get; private set; }

	public void SetUpWithHeroDefinition(HeroDefinition heroDefinition, bool relaxed)
	{
		if (playerPreview != null)
		{
			MonoBehaviorSingleton<GameObjectPool>.Instance.Store(playerPreview);
		}
		playerPreview = MonoBehaviorSingleton<GameObjectPool>.Instance.Retrieve(heroDefinition.prefabName, heroDefinition.name, heroDefinition.PreviewGameObjectPoolName);
		playerPreview.transform.SetParent(transform, false);
		playerPreview.GetComponent<ActorController>().enabled = false;
		playerPreview.GetComponent<PlayerAnimatorInterface>().IsRelaxed = relaxed;
	}
}
