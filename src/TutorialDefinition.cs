/// <summary>
/// Defines one tutorial step: its chain, tracking ids, trigger conditions, allowed inputs, dialog
/// and highlight presentation, and the name of the next step. NextStepTutorialDefinition resolves
/// that name through MetaData and caches the result in a private field. TutorialTrigger copies the
/// trigger, keyword, direction, level, hero and health-visibility fields into a new TutorialTrigger
/// object on every read, so each caller gets its own instance.
/// </summary>
public class TutorialDefinition
{
    public string name;
    public string chainName;
    public string parentChainName;
    public string trackStartId;
    public string trackCompleteId;
    public TutorialTriggerType trigger;
    public string keyword;
    public int direction;
    public string level;
    public string hero;
    public bool healthVisible;
    public string text;
    public string prefabName;
    public string nextStepTutorialName;
    public bool repeatable;
    public TutorialAllowedInputs inputsAllowed;
    public DialogPositionDefinition dialogPosition;
    public TutorialHighlightType highlightType;
    public TutorialLabelType labelType;
    public string labelText;
    public TutorialFingerType fingerType;
    public bool saveProgressImmediately;
    private TutorialDefinition nextStepTutorialDefinition;
    public TutorialDefinition NextStepTutorialDefinition { get {
        return MetaData.Instance.tutorialDefinitions.CachedValueForKey(ref this.nextStepTutorialDefinition, this.nextStepTutorialName, null);
    }}
    public TutorialTrigger TutorialTrigger { get {
        return new TutorialTrigger(){
            trigger = this.trigger,
            keyword = this.keyword,
            direction = this.direction,
            level = this.level,
            healthVisible = this.healthVisible,
            hero = this.hero,
        };
    }}
}
