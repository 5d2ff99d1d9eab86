using System.Collections.Generic;

/// <summary>
/// A drop a level can give: which item, and how many as a [min, max] range.
/// </summary>
public class DropDefinition
{
	public string name;
	public string itemName;
	public List<float> dropRates;
	private ItemDefinition _itemDefinition;

	public ItemDefinition ItemDefinition { get {
		return MetaData.Instance.itemDefinitions.CachedValueForKey(ref this._itemDefinition, this.itemName, null);
	}}
}
