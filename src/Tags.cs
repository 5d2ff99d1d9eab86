/// <summary>
/// The tags pooled objects carry: the ones their PoolFactory.Tag() gives.
/// </summary>
public static class Tags
{
	public const string DefaultPoolFactory = "DefaultPoolFactory";
	public const string Projectile = "Projectile";
	public const string Particle = "Particle";

	public static string[] AllTags()
	{
		return new string[] { DefaultPoolFactory, Projectile, Particle };
	}
}
