namespace Syvitix.Assets.Code.Util.ADS
{
    /// <summary>
    /// результат от просмотра рекламы
    /// </summary>
    public enum ADSShownResult
    {
        /// <summary>
        /// Only Finished means the ad was watched to the end.
        /// </summary>
        Failed,
        Skipped,
        Finished
    }
}
