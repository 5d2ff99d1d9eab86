/// <summary>
/// Gathers string constants so each value is spelled in one place. UITexturesDirectory is a
/// relative folder ending in a slash, so a file name can be appended directly to form a path. The
/// rest are bare names with no folder or extension. Most equal their field name, but Goal is
/// lowercase, Landscape holds Environment01 and RegionUnlockedParticle holds RegionUnlock, so
/// searching for the field name alone misses those values. Being const, these values are copied
/// into calling code at compile time, so changing one needs a rebuild of every user.
/// </summary>
public class Paths
{
    public const string UITexturesDirectory = "Unversioned/Textures/UI/";
    public const string Goal = "goal";
    public const string DamagedTextEnemy = "DamagedTextEnemy";
    public const string DamagedTextPlayer = "DamagedTextPlayer";
    public const string DamagedTextHealing = "DamagedTextHealing";
    public const string ActorRangeDebug = "ActorRangeDebug";
    public const string CallOutText = "CallOutText";
    public const string TossText = "TossText";
    public const string DebugPanel = "DebugPanel";
    public const string DebugListView = "DebugListView";
    public const string DialogAnimator = "DialogAnimator";
    public const string DuelerLeftArrow = "DuelerLeftArrow";
    public const string DuelerRightArrow = "DuelerRightArrow";
    public const string DuelerSequenceCanvas = "DuelerSequenceCanvas";
    public const string EnemyHealthCanvas = "EnemyHealthCanvas";
    public const string EnemySequenceCanvas = "EnemySequenceCanvas";
    public const string GameConfiguration = "GameConfiguration";
    public const string GroundPlane = "GroundPlane";
    public const string HealthBar = "HealthBar";
    public const string LeftArrow = "LeftArrow";
    public const string PersistentCanvas = "PersistentCanvas";
    public const string RightArrow = "RightArrow";
    public const string RangeIndicator = "RangeIndicator";
    public const string MapConnectionNode = "MapConnectionNode";
    public const string WaterSprite = "WaterSprite";
    public const string TossTrail = "TossTrail";
    public const string BossSkull = "BossSkull";
    public const string Landscape = "Environment01";
    public const string RegionUnlockedParticle = "RegionUnlock";
}
