/*
 * Scrolling list of every hero definition, sorted by display priority from highest to lowest.
 * Start makes this the scroll delegate and loads the cells. Show rebuilds the sorted list. Each
 * cell gets its hero and a back reference to this dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;

public class SelectHeroDialogController : DialogController, IScrollDelegate
{
	public ScrollView scrollView;
		
	private List<HeroDefinition> dataSource;
	
	private void Start ()
	{
		this.scrollView.scrollDelegate = this;
		this.scrollView.RefreshCells();
	}

	public override void Show()
	{
		CreateDataSource();
		base.Show();
	}

	public void CreateDataSource()
	{
		this.dataSource = new List<HeroDefinition>(MetaData.Instance.heroDefinitions.Values);
		// Negating the comparison sorts in descending order: priorities 1, 5, 3 become 5, 3, 1.
		this.dataSource.Sort( (HeroDefinition element1, HeroDefinition element2) => { return -element1.displayPriority.CompareTo(element2.displayPriority); } );
	}

	public float CellSize(int index)
	{
		return 200f;
	}

	public int CellCount 
	{
		get
		{
			// The count comes from the metadata, not the sorted list, so both must hold the same
			// heroes.
			return MetaData.Instance.heroDefinitions.Count;
		}
	}

	public GameObject CreateCellAtIndex(int index)
	{
		SelectHeroTableCellController cell = DialogController.Get<SelectHeroTableCellController>();
		cell.RefreshWithHeroDefinition(this.dataSource.ElementAtIndex(index));
		cell.parent = this;
		return cell.gameObject;
	}

	protected override bool UsesUnderlay 
	{
		get { return false; }
	}
}
