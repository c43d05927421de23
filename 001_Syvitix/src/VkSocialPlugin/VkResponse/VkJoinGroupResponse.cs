/*
 * Holds one reply field: the boolean property named response, nothing else.
 */
namespace VkSocialPlugin.VkResponse
{
    public class VkJoinGroupResponse
    {
        public bool response { get; set; }
    }
}
