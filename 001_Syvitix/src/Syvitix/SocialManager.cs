using System;
using System.Collections;
using UnityEngine;

namespace Syvitix
{
    /// <summary>
    /// MonoBehaviour entry point to the social features; every call is delegated to the current
    /// provider.
    /// </summary>
    public class SocialManager : MonoBehaviour, ISocialManger
    {
        /// <summary>
        ///     The instance
        /// </summary>
        private static SocialManager _instance;

        /// <summary>
        ///     The social provider
        /// </summary>
        private ISocialProvider _provider;

        /// <summary>
        ///     Gets the instance.
        /// </summary>
        /// <value>
        ///     The instance.
        /// </value>
        public static ISocialManger Instance
        {
            // Null until Start has run on the scene object, so access during an earlier Awake gets
            // null.
            get { return _instance; }
        }

        /// <summary>
        /// Raised after both login and logout whatever the outcome; subscribers must query
        /// IsLogined themselves.
        /// </summary>
        public event Action OnLoginStatusChanged;

        /// <summary>
        ///     Start this instance.
        /// </summary>
        private void Start()
        {
            // A second SocialManager replaces the instance in its own Start.
            _instance = this;
            // The provider is chosen here, so switching networks only needs this line.
            _provider = new SocialProviderVk();
            Init();
        }

        /// <summary>
        ///     Initializes this instance.
        /// </summary>
        public void Init()
        {
            _provider.Init();
        }

        /// <summary>
        ///     Determines whether this instance is logined.
        /// </summary>
        /// <returns>
        ///     <c>true</c> if this instance is logined; otherwise, <c>false</c>.
        /// </returns>
        public bool IsLogined()
        {
            return _provider.IsLogined();
        }

        /// <summary>
        ///     Logins the async.
        /// </summary>
        /// <returns>Yield</returns>
        public IEnumerator LoginAsync()
        {
            yield return _provider.LoginAsync();
            // Fires after the provider coroutine ends, including when the user cancels the login.
            if (OnLoginStatusChanged != null)
            {
                OnLoginStatusChanged();
            }
        }

        /// <summary>
        ///     Logouts the async.
        /// </summary>
        /// <returns>Yield</returns>
        public IEnumerator LogoutAsync()
        {
            yield return _provider.LogoutAsync();
            // Fires after logout whether or not logout succeeded.
            if (OnLoginStatusChanged != null)
            {
                OnLoginStatusChanged();
            }
        }

        /// <summary>
        ///     Determines whether [is group member] [the specified group identifier].
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="onResult">The on result.</param>
        /// <returns>Yield</returns>
        public IEnumerator IsGroupMember(string groupId, Action<bool> onResult)
        {
            // These wrappers add nothing; the result arrives only through onResult.
            yield return _provider.IsGroupMember(groupId, onResult);
        }

        /// <summary>
        ///     Joins the group async.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="onResult">The on result.</param>
        /// <returns>Yield</returns>
        public IEnumerator JoinGroupAsync(string groupId, Action<bool> onResult)
        {
            yield return _provider.JoinGroupAsync(groupId, onResult);
        }

        /// <summary>
        ///     Loads the user information.
        /// </summary>
        /// <param name="onResult">The on result.</param>
        /// <returns>Yield</returns>
        public IEnumerator LoadUserInfo(Action<ISocialUserInfo> onResult)
        {
            yield return _provider.LoadUserInfo(onResult);
        }

        /// <summary>
        ///     Gets the frineds async.
        /// </summary>
        /// <param name="count">The count.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="onResult">The on result.</param>
        /// <returns>Yield</returns>
        public IEnumerator GetFrinedsAsync(int count, int offset, Action<ISocialUserInfoList> onResult)
        {
            yield return _provider.GetFrinedsAsync(count, offset, onResult);
        }

        /// <summary>
        ///     Invites the friend async.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="inviteText">The invite text.</param>
        /// <param name="requestName">Name of the request.</param>
        /// <param name="inviteKey">The invite key.</param>
        /// <param name="onResult">The on result.</param>
        /// <returns>Yield</returns>
        public IEnumerator InviteFriendAsync(string id, string inviteText, string requestName, string inviteKey, Action<bool> onResult)
        {
            yield return _provider.InviteFriendAsync(id, inviteText, requestName, inviteKey, onResult);
        }
    }
}
