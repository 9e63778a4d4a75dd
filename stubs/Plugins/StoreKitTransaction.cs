// Stands in for the Prime31 StoreKit plugin's transaction record.
public class StoreKitTransaction
{
	public string productIdentifier;
}
