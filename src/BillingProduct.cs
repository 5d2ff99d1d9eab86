/// <summary>
/// Holds one store product's identifier, purchase type, localized title, description and price, and
/// its currency.
/// </summary>
public class BillingProduct {
	public string id;

	public PurchaseType type;

	public string localizedTitle;

	public string localizedDescription;

	// Format  $1.99
	public string localizedPrice;

	// Format 1.99
	public decimal localPrice;

	public string currency;
}
