/*
 * Two-value outcome flag; Error, being first, is the default.
 */
namespace VkSocialPlugin.VkResponse
{
    public enum VkStatus
    {
        Error, Success
    }
}
