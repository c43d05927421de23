namespace Syvitix
{
    /// <summary>
    /// Outcome of <see cref="ServerConnection.Connect"/>: error is null when connected.
    /// </summary>
    public class ServerConnectionResult
    {
        public string error;
    }
}
