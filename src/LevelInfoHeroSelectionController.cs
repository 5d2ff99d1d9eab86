/*
 * Supplies a scroll view, as its delegate, with one cell per hero definition and rebuilds the
 * cells whenever hero-related events fire. The hero list is built once from the metadata, sorted
 * by descending displayPriority and cached for the component's lifetime, so later changes to the
 * metadata's hero set are not picked up. Each cell gets the level info dialog so it can check
 * which heroes the selected level requires.
 */
#region

using System;
using System.Collections.Generic;
using UnityEngine;

#endregion

public class LevelInfoHeroSelectionController : MonoBehaviour, IScrollDelegate
{
    public LevelInfoDialogController levelInfoDialogController;
    public ScrollView scrollView;
    private List<HeroDefinition> _heroDefinitions;

    /// <summary>
    /// Every cell has the same fixed size of 80 whatever its index.
    /// </summary>
    public float CellSize(int index)
    {
        return 80;
    }

    public int CellCount
    {
        get { return HeroDefinitions.Count; }
    }

    public GameObject CreateCellAtIndex(int index)
    {
        var cell      = DialogController.Get<LevelInfoHeroSelectionTableCellController>();
        var heroDefinition = HeroDefinitions[index];
        cell.SetUpWithHeroDefinition(heroDefinition, levelInfoDialogController);
        return cell.gameObject;
    }

    private List<HeroDefinition> HeroDefinitions
    {
        get
        {
            if (_heroDefinitions != null)
            {
                return _heroDefinitions;
            }
            _heroDefinitions = new List<HeroDefinition>(MetaData.Instance.heroDefinitions.Values);
            // The negated comparison sorts by descending priority: priorities 1, 5, 3 come out as
            // 5, 3, 1.
            _heroDefinitions.Sort((element1, element2) => -(element1.displayPriority.CompareTo(element2.displayPriority)));
            return _heroDefinitions;
        }
    }

    private void Awake()
    {
        // Set in Awake so the delegate is in place before the Refresh calls in OnEnable and Start.
        scrollView.scrollDelegate = this;
    }

    private void Start()
    {
        Refresh();
        RegisterEvents();
    }

    private void OnEnable()
    {
        RegisterEvents();
        Refresh();
    }

    private void OnDisable()
    {
        UnregisterEvents();
    }

    private void OnDestroy()
    {
        UnregisterEvents();
    }

    /// <summary>
    /// On first activation both OnEnable and Start call this, so unregistering first keeps each
    /// handler from being added twice.
    /// </summary>
    private void RegisterEvents()
    {
        UnregisterEvents();
        Singleton<GameDispatch>.Instance.HeroChanged += Refresh;
        Singleton<GameDispatch>.Instance.HeroBuilt += Refresh;
        Singleton<GameDispatch>.Instance.EvolutionChanged += Refresh;
        Singleton<GameDispatch>.Instance.LevelChanged += Refresh;
        Singleton<GameDispatch>.Instance.ArmorChanged += Refresh;
        Singleton<GameDispatch>.Instance.ModuleChanged += Refresh;
    }

    private void UnregisterEvents()
    {
        Singleton<GameDispatch>.Instance.HeroChanged -= Refresh;
        Singleton<GameDispatch>.Instance.HeroBuilt -= Refresh;
        Singleton<GameDispatch>.Instance.EvolutionChanged -= Refresh;
        Singleton<GameDispatch>.Instance.LevelChanged -= Refresh;
        Singleton<GameDispatch>.Instance.ArmorChanged -= Refresh;
        Singleton<GameDispatch>.Instance.ModuleChanged -= Refresh;
    }

    /// <summary>
    /// The parameter is ignored; it only lets this method match the event signature.
    /// </summary>
    public void Refresh(HeroProgress heroProgress = null)
    {
        scrollView.RefreshCells();
    }
}
