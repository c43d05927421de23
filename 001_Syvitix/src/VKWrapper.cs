using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#if UNITY_ANDROID
public class VKWrapper : IVKWrapper
{
    private AndroidJavaClass _ActivityClass;
    private AndroidJavaObject _ActivityObject;
    private AndroidJavaClass _MyActivityClass;

    //this is the GameObject that will recieve callback for response of processing click on share button
    private static string _gameObjId = "VkManagerComponent";

    public VKWrapper()
    {
    }

    public void init(int appID, string vkVersion, string gameObjID)
    {
        //store the name of gameobject to return message     
        _gameObjId = gameObjID;
        to_log("Start");

        UnityEngine.Debug.Log("vk plugin -> init java class");
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass cls_Sender = new AndroidJavaClass("vk.vkplugin.Sender");
            cls_Sender.CallStatic("StartActivityForCallBack",
                                                new object[4] { gameObjID, "INIT", jo, string.Format("{0}<,>{1}", vkVersion, appID) });

            // Catch if Java code threw an exception
            if (AndroidJNI.ExceptionOccurred() != IntPtr.Zero)
            {
                Debug.LogError("Exception occurred while attempting to start activity - is the AndroidManifest.xml incorrect?");
                // Prints the exception to logcat
                AndroidJNI.ExceptionDescribe();
                AndroidJNI.ExceptionClear();
            }

            if (AndroidJNI.ExceptionOccurred() != IntPtr.Zero)
            {
                Debug.LogError("Exception occurred while attempting to start activity - is the AndroidManifest.xml incorrect?");
                // Prints the exception to logcat
                AndroidJNI.ExceptionDescribe();
                AndroidJNI.ExceptionClear();
            }
        }
        UnityEngine.Debug.Log("vk plugin -> init called");

        to_log("Finish");
    }

     
    public void login()
    {
        to_log("Login");
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaClass cls_Sender = new AndroidJavaClass("vk.vkplugin.Sender");

                cls_Sender.CallStatic("StartActivityForCallBack", new object[4] { _gameObjId, "LOGIN", jo, string.Empty });

                // Catch if Java code threw an exception
                if (AndroidJNI.ExceptionOccurred() != IntPtr.Zero)
                {
                    Debug.LogError("Exception occurred while attempting to start activity - is the AndroidManifest.xml incorrect?");
                    // Prints the exception to logcat
                    AndroidJNI.ExceptionDescribe();
                    AndroidJNI.ExceptionClear();
                }

                if (AndroidJNI.ExceptionOccurred() != IntPtr.Zero)
                {
                    Debug.LogError("Exception occurred while attempting to start activity - is the AndroidManifest.xml incorrect?");
                    // Prints the exception to logcat
                    AndroidJNI.ExceptionDescribe();
                    AndroidJNI.ExceptionClear();
                }

            }
        }
        catch (Exception e)
        {
            to_log("ERROR:" + e.Message);
        }
    }

    public bool isLoggedIn()
    {
        to_log("isLoggedIn");
        bool result = false;
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaClass cls_Sender = new AndroidJavaClass("vk.vkplugin.Sender");

                result = cls_Sender.CallStatic<bool>("isLoggedIn");

                // Catch if Java code threw an exception
                if (AndroidJNI.ExceptionOccurred() != IntPtr.Zero)
                {
                    Debug.LogError("Exception occurred while attempting to start activity - is the AndroidManifest.xml incorrect?");
                    // Prints the exception to logcat
                    AndroidJNI.ExceptionDescribe();
                    AndroidJNI.ExceptionClear();
                }

                if (AndroidJNI.ExceptionOccurred() != IntPtr.Zero)
                {
                    Debug.LogError("Exception occurred while attempting to start activity - is the AndroidManifest.xml incorrect?");
                    // Prints the exception to logcat
                    AndroidJNI.ExceptionDescribe();
                    AndroidJNI.ExceptionClear();
                }
            }
        }
        catch (Exception e)
        {
            to_log("ERROR:" + e.Message);
        }
        return result;
    }

    public void post(string content, int groupID, int imageID, string url)
    {
        to_log("post");
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaClass cls_Sender = new AndroidJavaClass("vk.vkplugin.Sender");

                cls_Sender.CallStatic("StartActivityForCallBack", new object[4] { _gameObjId, "POST", jo, string.Format("{0}<,>{1}<,>{2}<,>{3}", content, groupID, imageID, url) });

                // Catch if Java code threw an exception
                if (AndroidJNI.ExceptionOccurred() != IntPtr.Zero)
                {
                    Debug.LogError("Exception occurred while attempting to start activity - is the AndroidManifest.xml incorrect?");
                    // Prints the exception to logcat
                    AndroidJNI.ExceptionDescribe();
                    AndroidJNI.ExceptionClear();
                }

                if (AndroidJNI.ExceptionOccurred() != IntPtr.Zero)
                {
                    Debug.LogError("Exception occurred while attempting to start activity - is the AndroidManifest.xml incorrect?");
                    // Prints the exception to logcat
                    AndroidJNI.ExceptionDescribe();
                    AndroidJNI.ExceptionClear();
                }
            }

            to_log("SUCCESS:  post");
        }
        catch (Exception e)
        {
            to_log("ERROR:" + e.Message);
        }
    }
    
    public void joinGroup(int groupID)
    {
        to_log("joinGroup");
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaClass cls_Sender = new AndroidJavaClass("vk.vkplugin.Sender");

                cls_Sender.CallStatic("StartActivityForCallBack", new object[4] { _gameObjId, "JOIN_GROUP", jo, groupID.ToString() });

                // Catch if Java code threw an exception
                if (AndroidJNI.ExceptionOccurred() != IntPtr.Zero)
                {
                    Debug.LogError("Exception occurred while attempting to start activity - is the AndroidManifest.xml incorrect?");
                    // Prints the exception to logcat
                    AndroidJNI.ExceptionDescribe();
                    AndroidJNI.ExceptionClear();
                }

                if (AndroidJNI.ExceptionOccurred() != IntPtr.Zero)
                {
                    Debug.LogError("Exception occurred while attempting to start activity - is the AndroidManifest.xml incorrect?");
                    // Prints the exception to logcat
                    AndroidJNI.ExceptionDescribe();
                    AndroidJNI.ExceptionClear();
                }
            }

            to_log("SUCCESS:  joinGroup");
        }
        catch (Exception e)
        {
            to_log("ERROR:" + e.Message);
        }
    }

    public void leave(int groupID)
    {
        to_log("leaveGroup");
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaClass cls_Sender = new AndroidJavaClass("vk.vkplugin.Sender");

                cls_Sender.CallStatic("StartActivityForCallBack", new object[4] { _gameObjId, "LEAVE_GROUP", jo, groupID.ToString() });

                // Catch if Java code threw an exception
                if (AndroidJNI.ExceptionOccurred() != IntPtr.Zero)
                {
                    Debug.LogError("Exception occurred while attempting to start activity - is the AndroidManifest.xml incorrect?");
                    // Prints the exception to logcat
                    AndroidJNI.ExceptionDescribe();
                    AndroidJNI.ExceptionClear();
                }

                if (AndroidJNI.ExceptionOccurred() != IntPtr.Zero)
                {
                    Debug.LogError("Exception occurred while attempting to start activity - is the AndroidManifest.xml incorrect?");
                    // Prints the exception to logcat
                    AndroidJNI.ExceptionDescribe();
                    AndroidJNI.ExceptionClear();
                }
            }

            to_log("SUCCESS:  leaveGroup");
        }
        catch (Exception e)
        {
            to_log("ERROR:" + e.Message);
        }
    }

    public void getGroups(List<int> groupIds)
    {
        to_log("getGroups");
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaClass cls_Sender = new AndroidJavaClass("vk.vkplugin.Sender");

                cls_Sender.CallStatic("StartActivityForCallBack", new object[4] { _gameObjId, "GET_GROUPS_BY_ID", jo, string.Join("<,>", groupIds.Select(s=> s.ToString()).ToArray()) });

                // Catch if Java code threw an exception
                if (AndroidJNI.ExceptionOccurred() != IntPtr.Zero)
                {
                    Debug.LogError("Exception occurred while attempting to start activity - is the AndroidManifest.xml incorrect?");
                    // Prints the exception to logcat
                    AndroidJNI.ExceptionDescribe();
                    AndroidJNI.ExceptionClear();
                }

                if (AndroidJNI.ExceptionOccurred() != IntPtr.Zero)
                {
                    Debug.LogError("Exception occurred while attempting to start activity - is the AndroidManifest.xml incorrect?");
                    // Prints the exception to logcat
                    AndroidJNI.ExceptionDescribe();
                    AndroidJNI.ExceptionClear();
                }
            }

            to_log("SUCCESS:  getGroups:");
        }
        catch (Exception e)
        {
            to_log("ERROR:" + e.Message);
        }
    }

   

    public void logout()
    {
        to_log("logout");
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaClass cls_Sender = new AndroidJavaClass("vk.vkplugin.Sender");

                cls_Sender.CallStatic("StartActivityForCallBack", new object[4] { _gameObjId, "LOGOUT", jo, string.Empty });

                // Catch if Java code threw an exception
                if (AndroidJNI.ExceptionOccurred() != IntPtr.Zero)
                {
                    Debug.LogError("Exception occurred while attempting to start activity - is the AndroidManifest.xml incorrect?");
                    // Prints the exception to logcat
                    AndroidJNI.ExceptionDescribe();
                    AndroidJNI.ExceptionClear();
                }

                if (AndroidJNI.ExceptionOccurred() != IntPtr.Zero)
                {
                    Debug.LogError("Exception occurred while attempting to start activity - is the AndroidManifest.xml incorrect?");
                    // Prints the exception to logcat
                    AndroidJNI.ExceptionDescribe();
                    AndroidJNI.ExceptionClear();
                }
            }
        }
        catch (Exception e)
        {
            to_log("ERROR:" + e.Message);
        }
    }

    public void getAppFriends(int count, int offset)
    {
        to_log("getAppFriends");
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaClass cls_Sender = new AndroidJavaClass("vk.vkplugin.Sender");

                cls_Sender.CallStatic("StartActivityForCallBack", new object[4] { _gameObjId, "GET_APP_FRIENDS", jo, string.Format("{0}<,>{1}", count, offset) });

                // Catch if Java code threw an exception
                if (AndroidJNI.ExceptionOccurred() != IntPtr.Zero)
                {
                    Debug.LogError("Exception occurred while attempting to start activity - is the AndroidManifest.xml incorrect?");
                    // Prints the exception to logcat
                    AndroidJNI.ExceptionDescribe();
                    AndroidJNI.ExceptionClear();
                }

                if (AndroidJNI.ExceptionOccurred() != IntPtr.Zero)
                {
                    Debug.LogError("Exception occurred while attempting to start activity - is the AndroidManifest.xml incorrect?");
                    // Prints the exception to logcat
                    AndroidJNI.ExceptionDescribe();
                    AndroidJNI.ExceptionClear();
                }

            }

            to_log("SUCCESS:  getAppFriends:");
        }
        catch (Exception e)
        {
            to_log("ERROR:" + e.Message);
        }
    }

    public void getAvailableFriends(int count, int offset)
    {
        to_log("getAvialableFriends");
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaClass cls_Sender = new AndroidJavaClass("vk.vkplugin.Sender");

                cls_Sender.CallStatic("StartActivityForCallBack", new object[4] { _gameObjId, "GET_APP_AVIALABLE_FRIENDS", jo, string.Format("{0}<,>{1}", count, offset) });

                // Catch if Java code threw an exception
                if (AndroidJNI.ExceptionOccurred() != IntPtr.Zero)
                {
                    Debug.LogError("Exception occurred while attempting to start activity - is the AndroidManifest.xml incorrect?");
                    // Prints the exception to logcat
                    AndroidJNI.ExceptionDescribe();
                    AndroidJNI.ExceptionClear();
                }

                if (AndroidJNI.ExceptionOccurred() != IntPtr.Zero)
                {
                    Debug.LogError("Exception occurred while attempting to start activity - is the AndroidManifest.xml incorrect?");
                    // Prints the exception to logcat
                    AndroidJNI.ExceptionDescribe();
                    AndroidJNI.ExceptionClear();
                }

            }

            to_log("SUCCESS:  getAvailableFriends:");
        }
        catch (Exception e)
        {
            to_log("ERROR:" + e.Message);
        }
    }

    public void getUser()
    {
        to_log("get User");
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaClass cls_Sender = new AndroidJavaClass("vk.vkplugin.Sender");

                cls_Sender.CallStatic("StartActivityForCallBack", new object[4] { _gameObjId, "GET_USER", jo, string.Empty });

                // Catch if Java code threw an exception
                if (AndroidJNI.ExceptionOccurred() != IntPtr.Zero)
                {
                    Debug.LogError("Exception occurred while attempting to start activity - is the AndroidManifest.xml incorrect?");
                    // Prints the exception to logcat
                    AndroidJNI.ExceptionDescribe();
                    AndroidJNI.ExceptionClear();
                }

                if (AndroidJNI.ExceptionOccurred() != IntPtr.Zero)
                {
                    Debug.LogError("Exception occurred while attempting to start activity - is the AndroidManifest.xml incorrect?");
                    // Prints the exception to logcat
                    AndroidJNI.ExceptionDescribe();
                    AndroidJNI.ExceptionClear();
                }

            }

            to_log("SUCCESS:  getUser:");
        }
        catch (Exception e)
        {
            to_log("ERROR:" + e.Message);
        }
    }

    public void sendInvitation(int userId, string inviteText, string requestName, string inviteKey)
    {
        to_log("sendInvitation");
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaClass cls_Sender = new AndroidJavaClass("vk.vkplugin.Sender");

                cls_Sender.CallStatic("StartActivityForCallBack", new object[4] { _gameObjId, "INVITE_FRIENDS", jo, string.Format("{0}<,>{1}<,>{2}<,>{3}", userId, inviteText, requestName, inviteKey) });

                // Catch if Java code threw an exception
                if (AndroidJNI.ExceptionOccurred() != IntPtr.Zero)
                {
                    Debug.LogError("Exception occurred while attempting to start activity - is the AndroidManifest.xml incorrect?");
                    // Prints the exception to logcat
                    AndroidJNI.ExceptionDescribe();
                    AndroidJNI.ExceptionClear();
                }

                if (AndroidJNI.ExceptionOccurred() != IntPtr.Zero)
                {
                    Debug.LogError("Exception occurred while attempting to start activity - is the AndroidManifest.xml incorrect?");
                    // Prints the exception to logcat
                    AndroidJNI.ExceptionDescribe();
                    AndroidJNI.ExceptionClear();
                }
            }

            to_log("SUCCESS:  sendInvitation:");
        }
        catch (Exception e)
        {
            to_log("ERROR:" + e.Message);
        }
    }

    public void sendRequest(int userId, string requestText, string requestName, string requestKey)
    {
        to_log("sendRequest");
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaClass cls_Sender = new AndroidJavaClass("vk.vkplugin.Sender");

                cls_Sender.CallStatic("StartActivityForCallBack", new object[4] { _gameObjId, "REQUEST_TO_FRIENDS", jo, string.Format("{0}<,>{1}<,>{2}<,>{3}", userId, requestText, requestName, requestKey) });

                // Catch if Java code threw an exception
                if (AndroidJNI.ExceptionOccurred() != IntPtr.Zero)
                {
                    Debug.LogError("Exception occurred while attempting to start activity - is the AndroidManifest.xml incorrect?");
                    // Prints the exception to logcat
                    AndroidJNI.ExceptionDescribe();
                    AndroidJNI.ExceptionClear();
                }

                if (AndroidJNI.ExceptionOccurred() != IntPtr.Zero)
                {
                    Debug.LogError("Exception occurred while attempting to start activity - is the AndroidManifest.xml incorrect?");
                    // Prints the exception to logcat
                    AndroidJNI.ExceptionDescribe();
                    AndroidJNI.ExceptionClear();
                }
            }

            to_log("SUCCESS:  sendRequest:");
        }
        catch (Exception e)
        {
            to_log("ERROR:" + e.Message);
        }
    }

    /// <summary>
    /// Logging method
    /// </summary>
    /// <param name="message"></param>
    private void to_log(string message)
    {
        UnityEngine.Debug.Log("TAG." + message);
    }

    /// <summary>
    /// Extra parameters checher
    /// </summary>
    /// <param name="mustBeNotNull">Mandatory extra parameter for post</param>
    /// <param name="message">Eror titl if not</param>
    private void ensure_not_null(object mustBeNotNull, string message)
    {
        if (mustBeNotNull == null)
        {
            to_log("NULL is detected: " + message);
        }
    }

}

#endif
