namespace VkSocialPlugin.VkResponse
{
    /// <summary>
    /// A VK user as the plugin returns it (field names as in the VK API).
    /// </summary>
    public class VkUserInfo
    {
        public string Id { get; set; }
        public string First_Name { get; set; }
        public string Last_Name { get; set; }
        public string Photo_200 { get; set; }

        public VkUserInfo()
        {
        }

        public VkUserInfo(VkUserInfo other)
        {
            Id = other.Id;
            First_Name = other.First_Name;
            Last_Name = other.Last_Name;
            Photo_200 = other.Photo_200;
        }
    }
}
