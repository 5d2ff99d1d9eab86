/// <summary>
/// Cached data holding a single data version number.
/// </summary>
public class SystemConstants:
    CacheData<SystemConstants>
{
    public int dataVersion;
}
