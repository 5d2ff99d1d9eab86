using UnityEngine;

/// <summary>
/// A store listing its offers in a scroll view; subclasses supply the cells and register their
/// events while the store is enabled.
/// </summary>
public abstract class StoreDialogController : DialogController, IScrollDelegate
{
	public ScrollView scrollView;

	protected override void Awake()
	{
		base.Awake();
		scrollView.scrollDelegate = this;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		RegisterEvents();
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		UnregisterEvents();
	}

	/// <summary>
	/// The scroll view asks for the cells again on every show.
	/// </summary>
	public override void Show()
	{
		scrollView.RefreshCells();
		base.Show();
	}

	protected virtual void RegisterEvents()
	{
	}

	protected virtual void UnregisterEvents()
	{
	}

	public virtual void RefreshCells()
	{
		scrollView.RefreshCells();
	}

	public abstract float CellSize(int index);
	public abstract int CellCount { get; }
	public abstract GameObject CreateCellAtIndex(int index);
}
