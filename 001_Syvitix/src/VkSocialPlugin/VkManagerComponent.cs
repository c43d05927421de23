/*
 * Turns the plugin's callback-style answers into coroutines. Each public call sends one action
 * through the wrapper, then Request waits for OnVkResponse to file the JSON under that action and
 * passes the outcome to a callback. Init must run before any other member, since it creates the
 * single instance and the wrapper that every call uses. Answers are matched only by action, so the
 * plugin's reply must carry the same VkAction name the request waits for.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using VkSocialPlugin.VkResponse;

namespace VkSocialPlugin
{
    /// <summary>
    /// Drives the VK Java plugin through the wrapper. The plugin answers each action by calling
    /// OnVkResponse on this component's GameObject (named VkManagerComponent) with JSON: {"action":
    /// VkAction, "status": VkStatus, "response": {...}}.
    /// </summary>
    public class VkManagerComponent : MonoBehaviour, IVkManager
    {
        public const string VkApiVersion = "5.60";
        private const float ResponseTimeoutSeconds = 30f;

        public static VkManagerComponent Instance { get; private set; }

        public int AppId;

        private IVKWrapper _wrapper;
        private readonly Dictionary<VkAction, JObject> _responses = new Dictionary<VkAction, JObject>();

        /// <summary>
        /// Creates the manager's GameObject once and initialises the plugin.
        /// </summary>
        public static void Init()
        {
            if (Instance != null)
            {
                return;
            }
            // The object is named after the type, and that name goes to the plugin, which uses it
            // to find OnVkResponse.
            var managerObject = new GameObject(typeof(VkManagerComponent).Name);
            DontDestroyOnLoad(managerObject);
            Instance = managerObject.AddComponent<VkManagerComponent>();
            Instance.InitLocal();
        }

        public void InitLocal()
        {
            _wrapper = new VKWrapper();
            _wrapper.init(AppId, VkApiVersion, gameObject.name);
        }

        /// <summary>
        /// The plugin's answer to an action.
        /// </summary>
        public void OnVkResponse(string message)
        {
            var json = JObject.Parse(message);
            // Keyed by action, so a later answer for the same action replaces an earlier unread
            // one.
            _responses[json["action"].ToObject<VkAction>()] = json;
        }

        private IEnumerator Request(VkAction action, Action send, Action<JObject> onResponse)
        {
            // Any stale answer is dropped before sending, so the wait ends only on a reply to this
            // request.
            _responses.Remove(action);
            send();
            // Real time is used so the 30-second limit still runs when Time.timeScale is 0.
            var timeout = Time.realtimeSinceStartup + ResponseTimeoutSeconds;
            while (!_responses.ContainsKey(action) && Time.realtimeSinceStartup < timeout)
            {
                yield return null;
            }
            JObject json;
            // Two requests for the same action at once share this slot; whichever checks first
            // takes the answer and removes it.
            _responses.TryGetValue(action, out json);
            _responses.Remove(action);
            // A timeout or a non-success status passes null. A success with no response object
            // passes an empty one, so null always means failure.
            var succeeded = json != null && json["status"].ToObject<VkStatus>() == VkStatus.Success;
            onResponse(succeeded ? (json["response"] as JObject ?? new JObject()) : null);
        }

        /// <summary>
        /// Wraps a typed callback: null JSON stays null, and anything else is converted to T. A
        /// null callback is allowed and ignored.
        /// </summary>
        private static Action<JObject> Parse<T>(Action<T> onResult) where T : class
        {
            return json =>
            {
                if (onResult != null)
                {
                    onResult(json == null ? null : json.ToObject<T>());
                }
            };
        }

        public bool IsLogined()
        {
            return _wrapper.isLoggedIn();
        }

        public IEnumerator LoginAsync()
        {
            // The answer is ignored; callers check IsLogined afterward to learn the outcome.
            yield return Request(VkAction.login, _wrapper.login, json => { });
        }

        public IEnumerator LogOutAsync()
        {
            yield return Request(VkAction.logout, _wrapper.logout, json => { });
        }

        public IEnumerator GetUserInfoAsync(Action<VkUserInfo> vkUserInfo)
        {
            yield return Request(VkAction.Get_User, _wrapper.getUser, Parse(vkUserInfo));
        }

        public IEnumerator GetGroupInfoAsync(Action<VkGroupResponse> vkGroupAction, int groupId)
        {
            yield return Request(VkAction.Get_Groups_By_Id, () => _wrapper.getGroups(new List<int> { groupId }), Parse(vkGroupAction));
        }

        public IEnumerator JoinToGroupAsync(Action<VkJoinGroupResponse> vkJoinAction, int groupId)
        {
            yield return Request(VkAction.Join_Group, () => _wrapper.joinGroup(groupId), Parse(vkJoinAction));
        }

        public IEnumerator SendPostOnWall(string content, int groupId, int imageId, Action<VkPostResponse> onComplete, string url = "")
        {
            yield return Request(VkAction.Post, () => _wrapper.post(content, groupId, imageId, url), Parse(onComplete));
        }

        public IEnumerator GetAppFriends(int count, int offset, Action<VkAppFriendsResponse> onVkUserGetAction)
        {
            yield return Request(VkAction.Get_App_Friends, () => _wrapper.getAppFriends(count, offset), Parse(onVkUserGetAction));
        }

        public IEnumerator GetFrineds(int count, int offset, Action<VkAppFriendsResponse> onVkUserGetAction)
        {
            yield return Request(VkAction.Get_App_Available_Friends, () => _wrapper.getAvailableFriends(count, offset), Parse(onVkUserGetAction));
        }

        public IEnumerator InviteFriend(string vkUserId, string inviteText, string requestName, string inviteKey, Action<bool> onFriendInvitedAction)
        {
            // vkUserId must be an integer string. int.Parse runs when the request is sent, so a
            // bad id throws inside the coroutine.
            yield return Request(VkAction.Invite_Friends, () => _wrapper.sendInvitation(int.Parse(vkUserId), inviteText, requestName, inviteKey),
                json =>
                {
                    if (onFriendInvitedAction != null)
                    {
                        // True only for a successful answer that arrived before the timeout.
                        onFriendInvitedAction(json != null);
                    }
                });
        }
    }
}
