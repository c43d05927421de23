/// <summary>
/// A purchase's status as the validation server names it; read with Enum.Parse, so the names are
/// the server's strings.
/// </summary>
public enum JcPurchaseStatus
{
    PAID,
    NOT_PAID
}
