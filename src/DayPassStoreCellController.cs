/// <summary>
/// The day pass product's cell: a premium currency cell with its own, taller prefab.
/// </summary>
public class DayPassStoreCellController : PremiumCurrencyStoreCellController
{
}
