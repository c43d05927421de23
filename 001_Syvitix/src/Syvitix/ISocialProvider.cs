using System;
using System.Collections;
using System.Collections.Generic;

namespace Syvitix
{
    public interface ISocialProvider
    {
        /// <summary>
        /// текущий login
        /// </summary>
        /// <returns></returns>
        bool IsLogined();

        /// <summary>
        /// инициализация
        /// </summary>
        void Init();

        /// <summary>
        /// асинхронный login
        /// </summary>
        /// <returns></returns>
        IEnumerator LoginAsync();

        /// <summary>
        /// Runs as a coroutine, so the caller must iterate it for the logout to take effect.
        /// </summary>
        IEnumerator LogoutAsync();

        /// <summary>
        /// является ли учстником группы
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="onResult"></param>
        /// <returns></returns>
        IEnumerator IsGroupMember(string groupId, Action<bool> onResult);

        /// <summary>
        /// подписатсья на группу
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="onResult"></param>
        /// <returns></returns>
        IEnumerator JoinGroupAsync(string groupId, Action<bool> onResult);

        /// <summary>
        /// загрузить информацию о текущем пользователе
        /// </summary>
        /// <param name="onResult"></param>
        /// <returns></returns>
        IEnumerator LoadUserInfo(Action<ISocialUserInfo> onResult);

        /// <summary>
        /// получить список друзей
        /// </summary>
        /// <param name="count">кол-во элементов, которые выводятся в списке</param>
        /// <param name="offset"></param>
        /// <param name="onResult"></param>
        /// <returns></returns>
        IEnumerator GetFrinedsAsync(int count, int offset, Action<ISocialUserInfoList> onResult);

        /// <summary>
        /// приглашение в друзья
        /// </summary>
        /// <param name="id">id пользователя</param>
        /// <param name="inviteText">текст приглашения</param>
        /// <param name="requestName">название запроса</param>
        /// <param name="inviteKey">ключ приглашения</param>
        /// <param name="onResult"></param>
        /// <returns></returns>
        IEnumerator InviteFriendAsync(string id, string inviteText, string requestName, string inviteKey, Action<bool> onResult);
    }
}
