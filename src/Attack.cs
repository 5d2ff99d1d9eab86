/// <summary>
/// A queued attack input: the side of the screen tapped, as a direction (-1 left, 1 right).
/// </summary>
public class Attack
{
	public static readonly Attack left = new Attack(-1);
	public static readonly Attack right = new Attack(1);

	public readonly int direction;

	private Attack(int direction)
	{
		this.direction = direction;
	}
}
