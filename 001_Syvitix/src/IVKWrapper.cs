/*
 * Declares the operations of a VK social client: initialisation, login state, posting, group
 * membership, friend lists, user data, and invitations or requests to a user.
 */
using System.Collections.Generic;

/// <summary>
/// Interface for all platforms
/// </summary>
public interface IVKWrapper
{
    /// <summary>
    /// The Android implementation stores gameObjID and sends it along with each later call to the
    /// native plugin.
    /// </summary>
    void init(int appID, string vkVersion, string gameObjID);

    void login();

    bool isLoggedIn();

    void post(string content, int groupID, int imageID, string url);

    void joinGroup(int groupID);

    void leave(int groupID);

    void getGroups(List<int> groupIds);

    void logout();

    void getAppFriends(int count, int offset);

    void getAvailableFriends(int count, int offset);

    void getUser();
    
    void sendInvitation(int userId, string inviteText, string requestName, string inviteKey);

    void sendRequest(int userId, string requestText, string requestName, string requestKey);
}
