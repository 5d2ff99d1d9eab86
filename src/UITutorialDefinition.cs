/// <summary>
/// Names the storyboards shown on entering and leaving a UI tutorial, plus an enabled flag; each
/// name is resolved through MetaData's storyboard table on demand and cached in its own private
/// field.
/// </summary>
public class UITutorialDefinition
{
    public string name;
    public bool enabled;
    public string enterStoryBoardName;
    public string exitStoryBoardName;
    private StoryBoardDefinition _enterStoryBoardDefinition;
    private StoryBoardDefinition _exitStoryBoardDefinition;
    public StoryBoardDefinition EnterStoryBoardDefinition { get {
        return MetaData.Instance.storyBoardDefinitions.CachedValueForKey(ref this._enterStoryBoardDefinition, this.enterStoryBoardName, null);
    }}
    public StoryBoardDefinition ExitStoryBoardDefinition { get {
        return MetaData.Instance.storyBoardDefinitions.CachedValueForKey(ref this._exitStoryBoardDefinition, this.exitStoryBoardName, null);
    }}
}
