/*
 * Declares an empty response type that has no members and carries no data.
 */
namespace VkSocialPlugin.VkResponse
{
    public class VkPostResponse
    {
    }
}
