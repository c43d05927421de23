/// <summary>
/// Names the two purchase validation services, one for iTunes and one for Android.
/// </summary>
public enum JcPurchaseValidationServiceName
{
    PurchaseStatusItunes,
    PurchaseStatusAndroid
}
