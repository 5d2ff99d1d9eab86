using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// One hero: builds it when it is not owned, otherwise evolves it or upgrades its armor or module.
/// A button shows only while its step remains; a step the player cannot afford opens the
/// out-of-currency dialog, whose success presses the button again.
/// </summary>
public class HeroDetailDialogController : DialogController
{
	public TextMeshProUGUI nameText;
	public TextMeshProUGUI statsText;
	public Button buildButton;
	public Button evolveButton;
	public Button armorButton;
	public Button moduleButton;
	public Button closeButton;

	private HeroDefinition heroDefinition;

	protected override void Awake()
	{
		base.Awake();
		buildButton.onClick.AddListener(BuildButtonPressed);
		evolveButton.onClick.AddListener(EvolveButtonPressed);
		armorButton.onClick.AddListener(ArmorButtonPressed);
		moduleButton.onClick.AddListener(ModuleButtonPressed);
		closeButton.onClick.AddListener(Dismiss);
	}

	public void ShowWithHeroDefinition(HeroDefinition heroDefinition_)
	{
		heroDefinition = heroDefinition_;
		Refresh();
		Show();
	}

	/// <summary>
	/// Opens on the first hero with an affordable step, else on the current hero.
	/// </summary>
	public void ShowWithUpgradeableHero()
	{
		User user = User.Instance;
		ShowWithHeroDefinition(user.AnyBuildableHeroDefinition ?? user.AnyEvolvableHeroDefinition ?? user.AnyArmorUpgradableHeroDefinition ?? user.AnyModuleUpgradableHeroDefinition ?? user.CurrentHeroDefinition);
	}

	private void Refresh()
	{
		HeroProgress heroProgress = User.Instance.GetHeroProgress(heroDefinition.name);
		nameText.text = heroDefinition.displayName;
		buildButton.gameObject.SetActive(heroProgress == null);
		evolveButton.gameObject.SetActive(heroProgress != null && !heroProgress.EvolutionComplete);
		armorButton.gameObject.SetActive(heroProgress != null && !heroProgress.ArmorComplete);
		moduleButton.gameObject.SetActive(heroProgress != null && !heroProgress.ModuleComplete);
		statsText.text = string.Empty;
		if (heroProgress == null)
		{
			return;
		}
		// The shown stats include the armor and module bonuses at their current levels.
		heroProgress.ApplyArmorStats(heroProgress.PlayerValueArray);
		heroProgress.ApplyModuleStats(heroProgress.PlayerValueArray);
		// One line a stat, as "Attack (ATK): 12".
		List<string> statNames = heroProgress.StatNames;
		List<string> statValues = heroProgress.StatFormattedValues;
		List<string> lines = new List<string>();
		for (int i = 0; i < statNames.Count; i++)
		{
			lines.Add(string.Format("{0}: {1}", statNames[i], statValues[i]));
		}
		statsText.text = string.Join("\n", lines.ToArray());
	}

	private void BuildButtonPressed()
	{
		User.Instance.BuildHero(heroDefinition.name, BuildButtonPressed, null, Refresh);
	}

	private void EvolveButtonPressed()
	{
		User.Instance.GetHeroProgress(heroDefinition.name).EvolveHero(EvolveButtonPressed, null, Refresh);
	}

	private void ArmorButtonPressed()
	{
		User.Instance.GetHeroProgress(heroDefinition.name).UpgradeArmor(ArmorButtonPressed, null, Refresh);
	}

	private void ModuleButtonPressed()
	{
		User.Instance.GetHeroProgress(heroDefinition.name).UpgradeModule(ModuleButtonPressed, null, ModuleUpgraded);
	}

	private void ModuleUpgraded()
	{
		Refresh();
		DialogController.Get<ModuleUpgradedDialogController>().Show();
	}
}
