namespace Syvitix
{
    /// <summary>
    /// Adapts the VK user record to ISocialUserInfo by mapping the interface properties onto the VK
    /// field names.
    /// </summary>
    public class SocialVKUserInfo : VkSocialPlugin.VkResponse.VkUserInfo, ISocialUserInfo
    {
        public SocialVKUserInfo()
        {
        }

        /// <summary>
        /// Copies the data from an existing VK user record through the base constructor.
        /// </summary>
        public SocialVKUserInfo(VkSocialPlugin.VkResponse.VkUserInfo vkuserInfo) : base(vkuserInfo)
        {
        }

        /// <summary>
        ///     Gets or sets the avatar200 url.
        /// </summary>
        /// <value>
        ///     The avatar200 url.
        /// </value>
        public string Avatar200Url
        {
            // The 200-pixel photo field serves as the avatar URL.
            get { return Photo_200; }
            set { Photo_200 = value; }
        }

        /// <summary>
        ///     Gets or sets the first name.
        /// </summary>
        /// <value>
        ///     The first name.
        /// </value>
        public string FirstName
        {
            get { return First_Name; }
            set { First_Name = value; }
        }

        /// <summary>
        ///     Gets or sets the id.
        /// </summary>
        /// <value>
        ///     The id.
        /// </value>
        public string id
        {
            // Lowercase id is the interface property; Id is the base field it reads and writes.
            get { return Id; }
            set { Id = value; }
        }

        /// <summary>
        ///     Gets or sets the name of the last.
        /// </summary>
        /// <value>
        ///     The name of the last.
        /// </value>
        public string LastName
        {
            get { return Last_Name; }
            set { Last_Name = value; }
        }
    }
}
