/// <summary>
/// How an obstacle answers an attack that reached it: whether the hit deals damage, and whether the
/// attacker keeps its current order instead of moving on to the swapping state.
/// </summary>
public class ResolveAttackResponse
{
	public bool dealDamage = true;
	public bool preserveOrder;
}
