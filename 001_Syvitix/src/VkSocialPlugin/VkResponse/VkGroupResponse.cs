/*
 * Holds one boolean reply field, is_member, named in snake case.
 */
namespace VkSocialPlugin.VkResponse
{
    public class VkGroupResponse
    {
        public bool is_member { get; set; }
    }
}
