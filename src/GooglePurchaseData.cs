using System.Text.Json;

/// <summary>
/// The Google Play purchase inside a Unity IAP receipt. The receipt's Payload holds the purchase
/// as json text together with its signature.
/// </summary>
public class GooglePurchaseData
{
    public string inAppPurchaseData;
    public string inAppDataSignature;

    public string orderId;
    public string packageName;
    public string productId;
    public long purchaseTime;
    public int purchaseState;
    public string purchaseToken;

    public GooglePurchaseData(string receipt)
    {
        using (JsonDocument _receipt = JsonDocument.Parse(receipt))
        using (JsonDocument _payload = JsonDocument.Parse(_receipt.RootElement.GetProperty("Payload").GetString()))
        {
            inAppPurchaseData = _payload.RootElement.GetProperty("json").GetString();
            inAppDataSignature = _payload.RootElement.GetProperty("signature").GetString();
        }

        using (JsonDocument _purchase = JsonDocument.Parse(inAppPurchaseData))
        {
            JsonElement _data = _purchase.RootElement;
            orderId = _data.GetProperty("orderId").GetString();
            packageName = _data.GetProperty("packageName").GetString();
            productId = _data.GetProperty("productId").GetString();
            purchaseTime = _data.GetProperty("purchaseTime").GetInt64();
            purchaseState = _data.GetProperty("purchaseState").GetInt32();
            purchaseToken = _data.GetProperty("purchaseToken").GetString();
        }
    }
}
