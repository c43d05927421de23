// The social content of the scenes: the invite-friends list (frame8 params and row prefab), the VK profile badge in Settings
// and the VK group button in Menu (added after what the Settings and Menu files declare).
using System;
using System.Linq;
using System.Reflection;
using Syvitix;
using UnityEngine;
using UnityEngine.UI;
using Scene = Syvitix.Assets.Code.Util.Scene.Scene;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Register calls this last. Append can therefore wrap the Settings and Menu entries
        /// already set by the menu file; if this ran earlier, those assignments would replace what
        /// it appended.
        /// </summary>
        static partial void AddSocialContent()
        {
            void Set(object target, string field, object value)
            {
                // Fields are found by name on the target's runtime type, whether public or not. An
                // unknown name leaves GetField returning null, and the SetValue call then throws.
                target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
            }
            GameObject AddRect(GameObject parent, string name, float height, params Type[] components)
            {
                // The RectTransform comes first so the object has one from creation. The given
                // component types are added after it.
                var go = new GameObject(name, new[] { typeof(RectTransform) }.Concat(components).ToArray());
                go.transform.SetParent(parent.transform, false);
                ((RectTransform)go.transform).sizeDelta = new Vector2(0, height);
                return go;
            }
            void Append(Scene scene, Action<GameObject> add)
            {
                Action<GameObject> previous;
                Content.TryGetValue(scene, out previous);
                // The new builder runs the earlier content first and then the added content. If no
                // entry existed, previous stays null and only the added content runs.
                Content[scene] = root => { if (previous != null) previous(root); add(root); };
            }

            Append(Scene.Settings, root =>
            {
                // The badge component's private fields are filled by name: the "Profile" child as
                // its container, the profile's Text, and a 200×200 default avatar texture.
                var badge = Add(root, "SocialInfo", typeof(SocialInfoComponent));
                var profile = Add(badge, "Profile");
                var info = badge.GetComponent<SocialInfoComponent>();
                Set(info, "_contentContainer", profile);
                Set(info, "_nameText", Add(profile, "ProfileName", typeof(Text)).GetComponent<Text>());
                Set(info, "_defaultAvatarTexture", new Texture2D(200, 200) { name = "DefaultAvatar" });
            });
            Append(Scene.Menu, root =>
            {
                // The button's group id and confirm text key are written into its private fields
                // by name.
                var groupButton = Add(root, "VkGroupButton", typeof(Button), typeof(VkGroupButtonComponent)).GetComponent<VkGroupButtonComponent>();
                Set(groupButton, "_groupId", "100000001");
                Set(groupButton, "_confirmTextKey", "VK_GROUP_JOIN_CONFIRM");
            });
            Content[Scene.InviteFriendsScene] = root =>
            {
                // The list is 1000 units tall. It serves as its own viewport, and its "Content"
                // child starts at height 0.
                var list = AddRect(root, "FriendsList", 1000, typeof(ScrollRect), typeof(FriendsListItemsAdapter));
                var scrollRect = list.GetComponent<ScrollRect>();
                scrollRect.viewport = (RectTransform)list.transform;
                scrollRect.content = (RectTransform)AddRect(list, "Content", 0).transform;
                // The row template is 100 units tall with a same-height name Text. It is
                // deactivated so it never shows as a row itself.
                var row = AddRect(root, "FriendRow", 100, typeof(Button));
                AddRect(row, "FriendName", 100, typeof(Text));
                row.SetActive(false);
                // The adapter receives its scroll rect and row template together through its
                // adapterParams field.
                Set(list.GetComponent<FriendsListItemsAdapter>(), "adapterParams", new FriendsListParams { scrollRect = scrollRect, prefab = (RectTransform)row.transform });
            };
        }
    }
}
