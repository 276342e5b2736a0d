/// <summary>
/// In-app purchases. Buying goes through the store's billing, which nothing in this code calls; the product's
/// state is its PurchaseStore row.
/// </summary>
public class IAPManager
{
    public static string noAdsProduct = "no_ads";
}
