using System;
using System.Collections;
using VkSocialPlugin;
using VkSocialPlugin.VkResponse;

namespace Syvitix
{
    /// <summary>
    /// VK implementation of ISocialProvider; every call goes to VkManagerComponent.Instance.
    /// </summary>
    public class SocialProviderVk : ISocialProvider
    {
        public SocialProviderVk()
        {
        }

        /// <summary>
        ///     Инициализация соц. плагина
        /// </summary>
        public void Init()
        {
            // Must run before Instance is used by the other methods.
            VkManagerComponent.Init();
        }

        /// <summary>
        ///     Залогинены ли мы
        /// </summary>
        /// <returns></returns>
        public bool IsLogined()
        {
            return VkManagerComponent.Instance.IsLogined();
        }

        /// <summary>
        ///     Залогиниться (требует подтверждения от пользователя)
        /// </summary>
        /// <returns></returns>
        public IEnumerator LoginAsync()
        {
            yield return VkManagerComponent.Instance.LoginAsync();
        }

        /// <summary>
        ///     Разлогиниться
        /// </summary>
        /// <returns></returns>
        public IEnumerator LogoutAsync()
        {
            yield return VkManagerComponent.Instance.LogOutAsync();
        }

        /// <summary>
        ///     Проверка, является ли текущий пользователь участником группы
        /// </summary>
        /// <param name="groupId">Идентификатор группы</param>
        /// <param name="onResult">метод обратного вызова с результатом проверки</param>
        /// <returns></returns>
        public IEnumerator IsGroupMember(string groupId, Action<bool> onResult)
        {
            // Stays false when the request fails or returns null, so an error reads as "not a
            // member".
            var result = false;
            yield return
                VkManagerComponent.Instance.GetGroupInfoAsync(
                    response =>
                    {
                        if (response != null)
                        {
                            if (response.is_member)
                            {
                                result = true;
                            }
                        }
                    }, int.Parse(groupId));

            // onResult is called only after the request coroutine has finished.
            if (onResult != null)
            {
                onResult(result);
            }
        }

        /// <summary>
        ///     Подписка текущего пользователя на группу
        /// </summary>
        /// <param name="groupId">Идентификатор группы</param>
        /// <param name="onResult">метод обратного вызова с результатом проверки</param>
        /// <returns></returns>
        public IEnumerator JoinGroupAsync(string groupId, Action<bool> onResult)
        {
            // False covers both a refused join and a failed request.
            bool result = false;
            yield return VkManagerComponent.Instance.JoinToGroupAsync(response =>
            {
                if (response != null)
                {
                    if (response.response)
                    {
                        result = true;
                    }
                }
            }, int.Parse(groupId));

            if (onResult != null)
            {
                onResult(result);
            }
        }

        /// <summary>
        ///     Получение информации о пользователе
        /// </summary>
        /// <param name="onResult">Результат работы с сервером</param>
        /// <returns></returns>
        public IEnumerator LoadUserInfo(Action<ISocialUserInfo> onResult)
        {
            VkUserInfo result = null;
            yield return VkManagerComponent.Instance.GetUserInfoAsync(response => { result = response; });

            // A null result is passed on as null, so callers must handle a missing profile.
            if (result == null)
            {
                if (onResult != null)
                {
                    onResult(null);
                }
                yield break;
            }
            var converdetResult = new SocialVKUserInfo(result);
            if (onResult != null)
            {
                onResult(converdetResult);
            }
        }

        /// <summary>
        ///     Получение списка друзей используещих игру
        /// </summary>
        /// <param name="count">Максимальное количество запрошенных друзей</param>
        /// <param name="offset">Смещение относительно первого друга</param>
        /// <param name="onResult">Коллбэк, срабатывает при получении списка друзей</param>
        /// <returns></returns>
        public IEnumerator GetFrinedsAsync(int count, int offset, Action<ISocialUserInfoList> onResult)
        {
            VkAppFriendsResponse response = null;
            yield return VkManagerComponent.Instance.GetFrineds(count, offset, result => { response = result; });
            // On failure the callback gets null, not an empty list.
            if (response == null)
            {
                if (onResult != null)
                {
                    onResult(null);
                }
                yield break;
            }
            var friendsResult = new SocialVKUserInfoList(response);
            if (onResult != null)
            {
                onResult(friendsResult);
            }
        }

        /// <summary>
        ///     Отправка запроса приглашения в игру для друга
        /// </summary>
        /// <param name="id">Id друга</param>
        /// <param name="inviteText">Текст приглашпения</param>
        /// <param name="requestName">Request, что бы не дублировать запросы</param>
        /// <param name="inviteKey">Ключ запроса для донесения до целевого пользователя</param>
        /// <param name="onResult">Коллбэк об окончании отправки запроса друзьям</param>
        /// <returns></returns>
        public IEnumerator InviteFriendAsync(string id, string inviteText, string requestName, string inviteKey, Action<bool> onResult)
        {
            // onResult goes straight to the VK component, so when and whether it fires depends on
            // that component.
            yield return VkManagerComponent.Instance.InviteFriend(id, inviteText, requestName, inviteKey, onResult);
        }
    }
}
