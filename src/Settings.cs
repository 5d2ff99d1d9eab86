/*
 * Holds the player's toggles and last selections. Region and level choices are stored as names and
 * ids and resolved against MetaData when read, with the last selected level kept per difficulty
 * id.
 */
using UnityEngine;

public class Settings {
    public bool soundEnabled;
    public bool musicEnabled;
    public bool localNotificationsEnabled;
    public string lastLevelNumber;
    public int lastSelectedGameDifficultyId;
    public string lastSelectedRegionName;
    public System.Collections.Generic.Dictionary<int,string> lastSelectedLevels = new System.Collections.Generic.Dictionary<int,string>();
	public RegionDefinition LastSelectedRegionDefinition(){
        // Falls back to the first level's region when no name is saved or the saved name is not in
        // regionDefinitions.
        RegionDefinition regionDefinition = MetaData.Instance.regionDefinitions.ValueForKey(this.lastSelectedRegionName, null);
        if(regionDefinition == null){
            regionDefinition = Session.FirstLevelDefinition.RegionDefinition;
        }
        return regionDefinition;
    }
    public void SetLastSelectedRegionDefinition(RegionDefinition regionDefinition){
        // Passing null clears the saved region.
        this.lastSelectedRegionName = null;
        if(regionDefinition != null){
            this.lastSelectedRegionName = regionDefinition.regionName;
        }
    }
    public LevelDefinition LastSelectedLevelDefinition(GameDifficultyDefinition gameDifficultyDefinition){
        // Returns null when nothing is saved for this difficulty; a saved id that levelDefinitions
        // no longer holds also yields null.
        if(this.lastSelectedLevels == null || !this.lastSelectedLevels.ContainsKey(gameDifficultyDefinition.id)){
            return null;
        }
        return MetaData.Instance.levelDefinitions.ValueForKey(this.lastSelectedLevels[gameDifficultyDefinition.id], null);
    }
    public void SetLastSelectedLevelDefinition(GameDifficultyDefinition gameDifficultyDefinition, LevelDefinition levelDefinition){
        // Recreates the map if it was set to null, so the save below always has a target.
        if(this.lastSelectedLevels == null){
            this.lastSelectedLevels = new System.Collections.Generic.Dictionary<int, string>();
        }
        this.lastSelectedLevels.SetValueForKey(gameDifficultyDefinition.id, levelDefinition.id);
    }
}
