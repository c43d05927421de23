/*
 * Covers social login, group membership, profile, friends and invitations. The asynchronous
 * members are IEnumerator coroutines that pass their results to an Action callback, because an
 * iterator cannot return a value. Callers must iterate them, for example by running them as
 * coroutines, for any work to happen.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Syvitix
{
    /// <summary>
    /// компонент для социальной активности
    /// </summary>
    public interface ISocialManger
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

        IEnumerator LogoutAsync();

        IEnumerator IsGroupMember(string groupId, Action<bool> onResult);

        IEnumerator JoinGroupAsync(string groupId, Action<bool> onResult);

        /// <summary>
        /// Raised when the login state changes, so subscribers can query IsLogined() again.
        /// </summary>
        event Action OnLoginStatusChanged;

        IEnumerator LoadUserInfo(Action<ISocialUserInfo> onResult);

        /// <summary>
        /// count and offset select a page of friends, and the result arrives through onResult.
        /// </summary>
        IEnumerator GetFrinedsAsync(int count, int offset, Action<ISocialUserInfoList> onResult);

        IEnumerator InviteFriendAsync(string id, string inviteText, string requestName, string inviteKey, Action<bool> onResult);
    }
}
