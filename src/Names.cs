/// <summary>
/// Holds three string constants, each equal to its field name.
/// </summary>
public class Names
{
    public const string Particles = "Particles";
    public const string Enemies = "Enemies";
    public const string PooledObjects = "PooledObjects";
}
