/*
 * Declares the VK operations a client can call. Each asynchronous step returns an IEnumerator for
 * the caller to iterate and, where a callback is given, hands its result to that callback instead
 * of returning it; only IsLogined and InitLocal return a value directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using VkSocialPlugin.VkResponse;

namespace VkSocialPlugin
{
    public interface IVkManager
    {
        bool IsLogined();
        IEnumerator LoginAsync();
        IEnumerator LogOutAsync();
        IEnumerator GetUserInfoAsync(Action<VkUserInfo> vkUserInfo);
        IEnumerator GetGroupInfoAsync(Action<VkGroupResponse> vkGroupAction, int groupId);
        IEnumerator JoinToGroupAsync(Action<VkJoinGroupResponse> vkJoinAction, int groupId);
        IEnumerator SendPostOnWall(string content, int groupId, int imageId, Action<VkPostResponse> onComplete, string url="");
        /// <summary>
        /// Both friend queries take the same count and offset parameters and report through the
        /// same VkAppFriendsResponse callback type.
        /// </summary>
        IEnumerator GetAppFriends(int count, int offset, Action<VkAppFriendsResponse> onVkUserGetAction);
        IEnumerator GetFrineds(int count, int offset, Action<VkAppFriendsResponse> onVkUserGetAction);
        IEnumerator InviteFriend(string vkUserId, string inviteText, string requestName, string inviteKey,
            Action<bool> onFriendInvitedAction);
        void InitLocal();        
    }
}
