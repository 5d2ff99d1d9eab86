/*
 * One hero row in the selection list. An unowned hero shows the build view with its build cost and
 * a pip when it can be built. An owned hero shows the upgrade view with its level and pending
 * upgrade count. Both buttons open the hero detail dialog. While enabled the row listens for item
 * count changes and only sets a flag, so LateUpdate redraws at most once per frame however many
 * counts change.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class SelectHeroTableCellController : MonoBehaviour
{
	public TextMeshProUGUI nameText;
    public TextMeshProUGUI costText;
	public TextMeshProUGUI levelText;
	public Image costIcon;
    public Image image;
    public GameObject buildView;
    public GameObject upgradeView;
    public GameObject buildPip;
    public GameObject upgradePip;
    public TextMeshProUGUI upgradePipCount;
    
    [HideInInspector]
    public SelectHeroDialogController parent;
    
    private HeroDefinition heroDefinition;
    private HeroProgress heroProgress;
    /// <summary>
    /// Starts true, so LateUpdate redraws on its first frame; RefreshWithHeroDefinition must have
    /// been called by then.
    /// </summary>
    private bool shouldRefresh = true;
    
    public void RefreshWithHeroDefinition(HeroDefinition heroDefinition_)
    {
        this.heroDefinition = heroDefinition_;
		Refresh();
    }

	private void Refresh()
	{
        this.nameText.text = this.heroDefinition.displayName;
        this.image.sprite = Utility.LoadSprite(this.heroDefinition.displayImage);
		// Only the upgrade view reads heroProgress, and only for an owned hero.
		this.heroProgress = User.Instance.heroProgresses.ValueForKey(this.heroDefinition.name);
		RefreshBuildView();
		RefreshUpgradeView();
	}
	
	private void RefreshBuildView()
	{
		this.buildView.SetActive(!User.Instance.OwnsHero(this.heroDefinition.name));
		// Checked after SetActive, so costs are filled only when the view and all its parents are
		// active.
		if (this.buildView.activeInHierarchy)
		{
			Utility.SetUpCosts(this.heroDefinition.BuildPriceDefinition, new TextMeshProUGUI[]{this.costText}, new Image[]{this.costIcon}, null);
			this.buildPip.SetActive(User.Instance.CanBuildHero(this.heroDefinition.name));
		}
	}
	
	private void RefreshUpgradeView()
	{
		this.upgradeView.SetActive(User.Instance.OwnsHero(this.heroDefinition.name));
		if (this.upgradeView.activeInHierarchy)
		{
			this.levelText.text = string.Format("{0}", this.heroProgress.LevelFormattedValue);
			int upgradeCount = this.heroProgress.UpgradeCount;
			this.upgradePip.SetActive(upgradeCount > 0);
			this.upgradePipCount.text = string.Format("{0}", upgradeCount);
		}
	}
	
	public void UpgradeButtonClicked()
	{
		HeroDetailDialogController detailDialog = DialogController.Get<HeroDetailDialogController>();
        detailDialog.ShowWithHeroDefinition(heroDefinition);
    }
	
	public void BuildButtonClicked()
	{
		HeroDetailDialogController detailDialog = DialogController.Get<HeroDetailDialogController>();
        detailDialog.ShowWithHeroDefinition(heroDefinition);
    }
    
    public void OnEnable()
	{
		RegisterEvents();
	}

	public void OnDisable()
	{
		UnregisterEvents();
	}

	public void OnDestroy()
	{
		UnregisterEvents();
	}
	
	private void RegisterEvents()
	{	
		// Removing first keeps a repeated enable from attaching the handler twice.
		UnregisterEvents();
		
		User.Instance.ItemCountUpdated += OnItemCountUpdated;
	}
	
	private void UnregisterEvents()
	{
		User.Instance.ItemCountUpdated -= OnItemCountUpdated;
	}

	private void OnItemCountUpdated(ItemDefinition itemDefinition, int count, string category)
	{
		this.shouldRefresh = true;
	}
	
	private void LateUpdate()
	{
		if (this.shouldRefresh)
		{
			Refresh();
			this.shouldRefresh = false;
		}
		
		// The flag is cleared on every frame, whether or not a redraw ran.
		this.shouldRefresh = false;
	}
}
