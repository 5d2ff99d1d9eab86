/// <summary>
/// Plain data holder: four public fields with no behavior or validation.
/// </summary>
public class UserLevel
{
    public int level;

    public int experience;
    public float health;
    public float strength;
}
