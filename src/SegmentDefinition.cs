/*
 * Configures one segment: its speed modifiers, completion goals, enemy caps, and left and right
 * enemy sequences whose steps map enemy names to float values. Each goal counts as set only when
 * its value is above zero. EnemyDefinitions gathers, once, every distinct enemy named in either
 * sequence that exists in MetaData's enemy table.
 */
using System.Collections.Generic;

public class SegmentDefinition
{
    public string id;
    public float speedModifier;
    public float leftSpeedMultiplier;
    public float rightSpeedMultiplier;
    public float distanceGoal;
    public float tossGoal;
    public int comboGoal;
    public int killGoal;
    public List<string> killGoalEnemyNames;
    public bool blocksProgression;
    public int maxEnemiesOnLeft;
    public int maxEnemiesOnRight;
    public int maxEnemies;
    public float spawnSkippedDelay;
    /// <summary>
    /// Each step maps enemy names to a float value.
    /// </summary>
    public List<System.Collections.Generic.Dictionary<string,float>> rightEnemySequence;
    public List<System.Collections.Generic.Dictionary<string,float>> leftEnemySequence;
    public List<float> rightDelaySequence;
    public List<float> leftDelaySequence;
    public int rightRepeatStart;
    public int leftRepeatStart;
    public int rightMaxEnemyNull;
    public int leftMaxEnemyNull;
    /// <summary>
    /// A goal of zero or below means the segment has no such goal; the same holds for the three
    /// checks below.
    /// </summary>
    public bool HasKillGoal { get {
        return this.killGoal > 0;
    }}

    public bool HasDistanceGoal { get {
        return this.distanceGoal > 0;
    }}

    public bool HasComboGoal { get {
        return this.comboGoal > 0;
    }}

    public bool HasTossGoal { get {
        return this.tossGoal > 0;
    }}
    private void AOT_CompilationHints(){
        new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string,float>>();
        new System.Collections.Generic.List<float>();
        new System.Collections.Generic.List<string>();
    }
    private System.Collections.Generic.HashSet<EnemyDefinition> _enemyDefinitions;
    public System.Collections.Generic.HashSet<EnemyDefinition> EnemyDefinitions { get {
        // Built once from both sequences; the HashSet keeps one copy of an enemy named in several
        // steps or in both sides.
        if(this._enemyDefinitions == null){
            this._enemyDefinitions = new System.Collections.Generic.HashSet<EnemyDefinition>();
            // Both sequences must be non-null here, since LoadEnemyDefinitions enumerates them
            // directly.
            this.LoadEnemyDefinitions(this.leftEnemySequence); 
            this.LoadEnemyDefinitions(this.rightEnemySequence); 
        }
        return this._enemyDefinitions;
    }}
    private void LoadEnemyDefinitions(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string,float>> sequence){
        foreach(System.Collections.Generic.Dictionary<string,float> enemyWeightLookup in sequence){
            // Only the names are used; the float values are ignored.
            System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>(enemyWeightLookup.Keys);
            foreach(string name in names){
                // Names absent from the enemy table are skipped rather than added as null.
                EnemyDefinition enemyDefinition = MetaData.Instance.enemyDefinitions.ValueForKey(name, null);
                if(enemyDefinition == null){
                    continue;
                }
                this._enemyDefinitions.Add(enemyDefinition);
            }
        }
    }
}    
