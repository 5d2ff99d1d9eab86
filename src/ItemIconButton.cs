using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An item's icon: shows the item's sprite on its image.
/// </summary>
public class ItemIconButton : MonoBehaviour
{
	public Image image;

	public void SetUpWithItemDefinition(Image image_, ItemDefinition itemDefinition)
	{
		image = image_;
		image.sprite = Utility.LoadSprite(itemDefinition.iconName);
	}
}
