/*
 * Data shapes for purchase validation: the Android and iTunes request bodies, which are serialized
 * to JSON before encryption, and the reply built from decrypted JSON.
 */
using UnityEngine;

public class JcPurchaseValidationItunesRequest
{
    public string deviceId { get; set; }
    public string receiptData { get; set; }
}

public class JcPurchaseValidationResponse
{
    public string sku { get; set; }
    public JcPurchaseStatus purchaseStatus { get; set; }
}

public class JcPurchaseValidationAndroidRequest
{
    public string deviceId { get; set; }
    public string packageName { get; set; }
    public string productId { get; set; }
    public string token { get; set; }
}
