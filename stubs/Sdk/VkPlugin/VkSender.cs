// Stand-in for the VK Android plugin's Java class vk.vkplugin.Sender (sign-in and social): registered on the engine's Java bridge;
// keeps its own logged-in state and group membership (in a file of its own under Application.persistentDataPath, as the plugin keeps
// its sign-in across launches), user and friends, and answers each action by calling back the GameObject it was given, as the
// plugin does through UnitySendMessage, with {"action": VkAction, "status": VkStatus, "response": {...}}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace VkPlugin
{
    public class VkSender : IJavaClass
    {
        private const string Separator = "<,>";
        public const int AvailableFriendsCount = 120;

        private class State
        {
            public bool LoggedIn;
            public HashSet<int> Groups = new HashSet<int>();
        }

        private static string StatePath { get { return Path.Combine(Application.persistentDataPath, "vk-plugin.json"); } }

        public static bool LoggedIn
        {
            get { return Load().LoggedIn; }
            set { var state = Load(); state.LoggedIn = value; Save(state); }
        }

        public static IEnumerable<int> Groups { get { return Load().Groups; } }

        private static readonly Dictionary<string, string> Actions = new Dictionary<string, string>
        {
            { "INIT", "init" }, { "LOGIN", "login" }, { "LOGOUT", "logout" }, { "GET_USER", "Get_User" }, { "POST", "Post" },
            { "JOIN_GROUP", "Join_Group" }, { "GET_GROUPS_BY_ID", "Get_Groups_By_Id" }, { "GET_APP_FRIENDS", "Get_App_Friends" },
            { "GET_APP_AVIALABLE_FRIENDS", "Get_App_Available_Friends" }, { "INVITE_FRIENDS", "Invite_Friends" }
        };

        /// <summary>Registers the stand-in on the Java bridge (the host and tests do this, as installing the plugin would).</summary>
        public static void Register()
        {
            AndroidJavaObject.Register("vk.vkplugin.Sender", () => new VkSender());
        }

        public object GetStatic(string field) { return null; }

        public object CallStatic(string method, object[] args)
        {
            if (method == "isLoggedIn") return LoggedIn;
            if (method != "StartActivityForCallBack") throw new AndroidJavaException("java.lang.NoSuchMethodError: " + method);
            var gameObjectName = (string)args[0];
            var action = (string)args[1];
            var parameters = ((string)args[3] ?? "").Split(new[] { Separator }, StringSplitOptions.None);
            string answer;
            if (!Actions.TryGetValue(action, out answer)) throw new AndroidJavaException("vk plugin: unknown action " + action);
            var response = Handle(action, parameters);
            var message = JsonConvert.SerializeObject(new { action = answer, status = response == null ? "Error" : "Success", response });
            new AndroidJavaClass("com.unity3d.player.UnityPlayer").CallStatic("UnitySendMessage", gameObjectName, "OnVkResponse", message);
            return null;
        }

        private static object Handle(string action, string[] p)
        {
            var state = Load();
            switch (action)
            {
                case "INIT": return new { };
                case "LOGIN": state.LoggedIn = true; Save(state); return new { };
                case "LOGOUT": state.LoggedIn = false; Save(state); return new { };
            }
            if (!state.LoggedIn) return null;
            switch (action)
            {
                // Every signed-in session gets this one fixed user, id "1" with an empty
                // photo_200, whereas VK's users.get gives the signed-in account's own data.
                case "GET_USER": return new { id = "1", first_name = "Stand-in", last_name = "User", photo_200 = "" };
                case "GET_GROUPS_BY_ID": return new { is_member = p.Select(int.Parse).All(state.Groups.Contains) };
                // Joining only records the group id in the saved state and prints it, whereas VK's
                // groups.join makes the account a member on VK itself.
                case "JOIN_GROUP":
                    state.Groups.Add(int.Parse(p[0]));
                    Save(state);
                    Console.WriteLine("[VK] joined group " + p[0]);
                    return new { response = true };
                // The post text is only printed, whereas VK's wall.post would publish it on the
                // user's wall.
                case "POST": Console.WriteLine("[VK] post on wall: " + p[0]); return new { };
                case "GET_APP_FRIENDS": return Page(3, 1, p);
                case "GET_APP_AVIALABLE_FRIENDS": return Page(AvailableFriendsCount, 1001, p);
                default:
                    Console.WriteLine("[VK] invitation sent to " + p[0] + ": " + p[1]);
                    return new { };
            }
        }

        private static State Load()
        {
            return File.Exists(StatePath) ? JsonConvert.DeserializeObject<State>(File.ReadAllText(StatePath)) : new State();
        }

        private static void Save(State state)
        {
            File.WriteAllText(StatePath, JsonConvert.SerializeObject(state));
        }

        /// <summary>
        /// Friends are generated here, not fetched from VK: count 10 at offset 115 of 120 gives
        /// five, ids 1116 to 1120.
        /// </summary>
        private static object Page(int total, int firstId, string[] p)
        {
            int count = int.Parse(p[0]), offset = int.Parse(p[1]);
            var items = Enumerable.Range(offset, Math.Max(0, Math.Min(count, total - offset)))
                .Select(i => new { id = (firstId + i).ToString(), first_name = "Friend", last_name = (i + 1).ToString(), photo_200 = "" });
            return new { count = total, items };
        }
    }
}
