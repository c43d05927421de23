using Newtonsoft.Json.Serialization;

namespace VkSocialPlugin.VkResponse
{
    /// <summary>
    /// Values are implicit and follow declaration order, so insert new members only at the end to
    /// keep existing numeric codes.
    /// </summary>
    [System.Serializable]
    public enum VkAction
    {
        init,           // инициализация
        login,          // залогирован
        logout,         // вышел из аккаунта
        Get_User,       // запрос инфо о пользователе
        Get_App_Friends,   // получить друзей, которые в игре
        Post,           // заскринейл и сделал пост
        Get_App_Available_Friends,  // получить друзей, для инвайта
        Invite_Friends, // отправить инвайты в игру
        SendInvitation, // для проверки, отслеживает только в br.html
        Join_Group,
        Get_Groups_By_Id,
    }
}
