/// <summary>
/// One kind of item the user can hold (currencies, energy, hero components, ...). The count lives
/// in the user's items by name; subclasses that keep their quantity elsewhere override Count and
/// UpdateCount.
/// </summary>
public class ItemDefinition
{
	public enum ItemType
	{
	}

	public string name;
	public string displayName;
	public string pluralDisplayName;
	public string iconName;
	public int displayPriority;
	public bool specialDialog;
	public bool heroComponent;
	public bool showOutOf;

	public virtual int Count { get { return User.Instance.Items.ValueForKey(name, 0); } }

	/// <summary>
	/// Adds count (negative to spend) to the user's items.
	/// </summary>
	public virtual bool UpdateCount(int count)
	{
		User.Instance.Items[name] = Count + count;
		return true;
	}

	/// <summary>
	/// Falls back to the display name with an "s".
	/// </summary>
	public string PluralDisplayName { get { return pluralDisplayName != null ? pluralDisplayName : displayName + "s"; } }

	public string DisplayNameForAmount(int amount)
	{
		return amount == 1 ? displayName : PluralDisplayName;
	}
}
