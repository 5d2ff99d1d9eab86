/*
 * Lists the user's mysteries in a scrolling store and lets the player restock or buy them through
 * server commands. Each entry's special flag picks both its cell prefab and its height. The
 * restock check runs on Show and on every FixedUpdate. It fires once the server-skewed clock
 * passes mysteryNextRefreshTime, and RefreshMystery then zeroes that time so the check goes quiet.
 * Each command is kept in a field so its handlers can be detached when a newer command replaces it
 * or when events are unregistered. Both commands register a loading reason that their completion
 * handler removes on a response or a connection error.
 */
using UnityEngine;
using System;

public class MysteryStoreDialogController : StoreDialogController, IScrollDelegate
{
	private PurchaseMysteryCommand purchaseMysteryCommand;
	private RefreshMysteriesCommand refreshMysteriesCommand;

	public UnityEngine.Object specialCell;
	public UnityEngine.Object normalCell;
	/// <summary>
	/// Heights returned by CellSize: entries with special set get specialCellSize (410 by default)
	/// and the rest get normalCellSize (310), unless the inspector overrides them.
	/// </summary>
	public float specialCellSize = 410f;
	public float normalCellSize = 310f;
	
	public MysteryStoreDialogController() {}
	
	public override GameObject CreateCellAtIndex(int index)
	{
		MysteryDefinition mysteryDefinition = User.Instance.mysteries.ElementAtIndex(index);
		
		// Only the name of each assigned object is used; DialogController.Get fetches the cell
		// controller by that name.
		String cellPrefabName = normalCell.name; 
		if (mysteryDefinition.special) 
		{
			cellPrefabName = specialCell.name;
		}
		
		// The cell gets this controller so it can call PurchaseMystery for its own index.
		MysteryStoreCellController controller = DialogController.Get<MysteryStoreCellController>(cellPrefabName);
		controller.SetUpWithMysteryIndex(index, this);
		return controller.gameObject;
	}
	
	/// <summary>
	/// Reads the same entry as CreateCellAtIndex, so a special entry at index 3 gets both the
	/// special prefab and a height of 410.
	/// </summary>
	public override float CellSize(int index)
	{
		MysteryDefinition mysteryDefinition = User.Instance.mysteries.ElementAtIndex(index);
		if (mysteryDefinition.special)
		{
			return this.specialCellSize;
		}
		
		return this.normalCellSize;
	}

	public override int CellCount
	{
		get
		{
			// A null list reports zero cells, so the view can be shown before any mysteries exist.
			if (User.Instance.mysteries == null)
			{
				return 0;
			}

			return User.Instance.mysteries.Count;
		}
	}

	public override void Show()
	{
		base.Show();
		this.RefreshMysteriesIfNecessary();
	}

	/// <summary>
	/// Polling every physics step means a restock is sent as soon as the stored time passes while
	/// this component is active.
	/// </summary>
	private void FixedUpdate()
	{
		RefreshMysteriesIfNecessary();
	}

	private void RefreshMysteriesIfNecessary()
	{
		// Zero or less means no restock is scheduled; a stored time of 1000 triggers once the
		// skewed clock reads 1001 or more.
		if (User.Instance.mysteryNextRefreshTime > 0 && User.Instance.mysteryNextRefreshTime < Utility.ClientServerSkewedSecondsSince1970())
		{
			this.RefreshMystery();
		}
	}

	protected override void RegisterEvents()
	{
		base.RegisterEvents();
		
		User.Instance.MysteriesUpdated += OnMysteriesUpdated;
	}
	
	protected override void UnregisterEvents()
	{
		base.UnregisterEvents();

		User.Instance.MysteriesUpdated -= OnMysteriesUpdated;
		
		// Detaching here stops a response that arrives after the dialog closes from calling back
		// into it.
		if (this.purchaseMysteryCommand != null)
    	{
    	    this.purchaseMysteryCommand.OnServerResponded -= OnBuyingComplete;
    	    this.purchaseMysteryCommand.OnServerConnectionError -= OnBuyingComplete;
    	}
		
		if (this.refreshMysteriesCommand != null)
		{
			this.refreshMysteriesCommand.OnServerResponded -= OnRestockingComplete;
	       	this.refreshMysteriesCommand.OnServerConnectionError -= OnRestockingComplete;
		}
	}
	
	protected virtual void OnMysteriesUpdated()
	{
		this.scrollView.RefreshCells();
	}
	
	public virtual void RefreshMystery()
	{
		// Handlers on the previous command are removed so only the newest command calls
		// OnRestockingComplete.
		if (this.refreshMysteriesCommand != null)
		{
			this.refreshMysteriesCommand.OnServerResponded -= OnRestockingComplete;
			this.refreshMysteriesCommand.OnServerConnectionError -= OnRestockingComplete;
		}	
		
		refreshMysteriesCommand = new RefreshMysteriesCommand();
        MonoBehaviorSingleton<RequestQueue>.Instance.AddRequest(refreshMysteriesCommand);
        MonoBehaviorSingleton<RequestQueue>.Instance.SendRequests();
        
        // Zeroing the time keeps FixedUpdate from sending another restock on the next step while
        // this one is pending.
        User.Instance.mysteryNextRefreshTime = 0;
		
		LoadingDialogController.RegisterLoadingReason(refreshMysteriesCommand);
		
		refreshMysteriesCommand.OnServerResponded += OnRestockingComplete;
		refreshMysteriesCommand.OnServerConnectionError += OnRestockingComplete;
	}
	
	public virtual void PurchaseMystery(int index)
	{
		// Same replacement rule as RefreshMystery: only the latest purchase command reports back
		// here.
		if (this.purchaseMysteryCommand != null)
    	{
    	    this.purchaseMysteryCommand.OnServerResponded -= OnBuyingComplete;
    	    this.purchaseMysteryCommand.OnServerConnectionError -= OnBuyingComplete;
    	}
    	
    	this.purchaseMysteryCommand = new PurchaseMysteryCommand();
    	
    	this.purchaseMysteryCommand.mysteryIndex = index;
    	// The name is read from the list as it stands when the command is sent.
    	this.purchaseMysteryCommand.mysteryName = User.Instance.mysteries.ElementAtIndex(index).name;
    	MonoBehaviorSingleton<RequestQueue>.Instance.AddRequest(this.purchaseMysteryCommand);
		MonoBehaviorSingleton<RequestQueue>.Instance.SendRequests();
		
		this.purchaseMysteryCommand.OnServerResponded += OnBuyingComplete;
    	this.purchaseMysteryCommand.OnServerConnectionError += OnBuyingComplete;
		
		LoadingDialogController.RegisterLoadingReason(this.purchaseMysteryCommand);
	}
	
    /// <summary>
    /// The two overloads let one method name attach to both events, whose delegate types differ;
    /// the one-argument form forwards with a null response.
    /// </summary>
    public virtual void OnRestockingComplete(RequestCommand requestCommand = null, RequestResponse response = null)
    {
       	LoadingDialogController.UnregisterLoadingReason(requestCommand);
    }

    public virtual void OnRestockingComplete(RequestCommand requestCommand)
    {
       	OnRestockingComplete(requestCommand, null);
    }

    public virtual void OnBuyingComplete(RequestCommand requestCommand)
    {
    	OnBuyingComplete(requestCommand, null);
    }

    public virtual void OnBuyingComplete(RequestCommand requestCommand = null, RequestResponse response = null)
    {
		// The reveal sound plays on a connection error as well, because both events route to this
		// method.
		MonoBehaviorSingleton<SoundController>.Instance.PlayAudioClip(Session.Sounds.mysteryChestReveal);
    	LoadingDialogController.UnregisterLoadingReason(requestCommand);
    }
}
