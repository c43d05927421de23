/*
 * Exposes a read-only device identifier and a version string, both as strings.
 */
namespace CalreBex
{
    public interface ISystemInfo
    {
        string DeviceId { get; }
        string Version { get; }
    }
}
