// Stands in for the Prime31 StoreKit plugin's product record.
public class StoreKitProduct
{
	public string productIdentifier;
}
