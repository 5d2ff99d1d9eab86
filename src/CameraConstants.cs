/// <summary>
/// The battle camera: the world width it shows and its height above the ground.
/// </summary>
public class CameraConstants
{
	public const float baseWidth = 16f;
	public const float offsetY = 2f;
	public const float HalfWidth = baseWidth / 2f;
}
