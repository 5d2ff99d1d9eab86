using UnityEngine;

/// <summary>
/// Shows a copy of a hero's prefab with its actor logic switched off, so that it only animates;
/// previewCamera looks at it.
/// </summary>
public class PlayerPreviewController : MonoBehaviour
{
	public Camera previewCamera;

	public GameObject playerPreview { get; private set; }

	public void SetUpWithHeroDefinition(HeroDefinition heroDefinition, bool relaxed)
	{
		if (playerPreview != null)
		{
			Destroy(playerPreview);
		}
		playerPreview = (GameObject)Instantiate(MonoBehaviorSingleton<GameObjectPool>.Instance.LoadPrefab(heroDefinition.prefabName));
		playerPreview.GetComponent<ActorController>().enabled = false;
		playerPreview.transform.SetParent(transform, false);
		playerPreview.GetComponent<PlayerAnimatorInterface>().IsRelaxed = relaxed;
	}
}
