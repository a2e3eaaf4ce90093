/// <summary>
/// The Google Play purchase inside a Unity IAP receipt. The receipt's Payload holds the purchase
/// as json text together with its signature.
/// </summary>
public class GooglePurchaseData
{
    public GooglePurchaseData(string receipt)
    {
    }
}
