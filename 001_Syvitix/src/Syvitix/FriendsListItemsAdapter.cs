/*
 * Fills a recycling friends list from a social user list, fetching further pages as rows come into
 * view, and sends invites. Init sizes the model array to the full friend count with "..."
 * placeholders, fills the first page from Items, and hands the models to the adapter. Awake must
 * already have created that adapter. Each shown row reports its index, and near the end of the
 * loaded entries another page is fetched and written into the array at its offset. A successful
 * invite disables that row's button.
 */
using System.Collections;
using System.Collections.Generic;
using Syvitix.Assets.Code.Util;
using UnityEngine;

namespace Syvitix
{
    public class FriendsListItemsAdapter : MonoBehaviour
    {
        [SerializeField] private FriendsListParams adapterParams;
        private FriendsScrollRectItemsAdapter _Adapter;

        private ISocialUserInfoList _socialUserInfoList;
        /// <summary>
        /// Number of friends requested per extra page.
        /// </summary>
        private const int DefaultLoadCount = 50;
        /// <summary>
        /// Count of models already filled with real data; it is also the offset of the next page.
        /// </summary>
        private int _totalLoadItems;
        private FriendItemObjectModel[] models;
        /// <summary>
        /// Blocks a second page request while one is in flight.
        /// </summary>
        private bool _isItemsLoading;

        /// <summary>
        /// Translation key for the invite message text.
        /// </summary>
        private const string KeyInviteText = "VK_INVITE_TEXT"; 

        public void Init(ISocialUserInfoList socialUserInfoList)
        {
            _socialUserInfoList = socialUserInfoList;
            // The array covers every friend up front, so pages only overwrite placeholders and the
            // list length stays fixed.
            models = new FriendItemObjectModel[_socialUserInfoList.Count];
            for (var i = 0; i < _socialUserInfoList.Count; i++)
            {
                var model = new FriendItemObjectModel("...");
                models[i] = model;
            }

            _totalLoadItems = _socialUserInfoList.Items.Count;
            for (var i = 0; i < _socialUserInfoList.Items.Count; i++)
            {
                var t = _socialUserInfoList.Items[i];
                models[i].objectName = "" + t.FirstName + " " + t.LastName;
                models[i].userId = t.id;
            }

            _Adapter.Init(adapterParams);
            _Adapter.OnItemButtonClick = OnItemButtonClick;
            
            adapterParams.data.Clear();
            adapterParams.data.AddRange(models);
            _Adapter.ChangeItemCountTo(models.Length);
        }

        private void Awake()
        {
            _Adapter = new FriendsScrollRectItemsAdapter();
            // Subscribed before Init runs, so every row bound afterward reports its index.
            _Adapter.OnItemLoad += OnItemLoad;
        }

        private void OnDestroy()
        {
            if (_Adapter != null)
                _Adapter.Dispose();
        }

        private void OnReceivedNewModels(FriendItemObjectModel[] models)
        {
            adapterParams.data.Clear();
            adapterParams.data.AddRange(models); // add the new ones
            _Adapter.ChangeItemCountTo(models.Length);
        }

        private void OnItemLoad(int index)
        {
            if (_isItemsLoading) return;
            // Fetches when a row within 25 of the loaded end appears and more friends remain; e.g.
            // with 50 loaded, showing index 26 requests entries from offset 50.
            if (index > _totalLoadItems - 25 && _totalLoadItems < models.Length)
            {
                StartCoroutine(LoadNewItems());
            }
        }

        private IEnumerator LoadNewItems()
        {
            _isItemsLoading = true;
            // Offset is taken before waiting, so the callback writes the page starting at the
            // index it asked for.
            int offset = _totalLoadItems;
            yield return SocialManager.Instance.GetFrinedsAsync(DefaultLoadCount,offset, result =>
            {
                if (result == null)
                {
                    // A null result only clears the flag, so a later row can retry.
                    _isItemsLoading = false;
                    return;
                }
                for (var i = 0; i < result.Items.Count; i++)
                {
                    var t = result.Items[i];
                    var id = offset + i;
                    Debug.Log("VK LIST " + id + " " + t.LastName);
                    models[id].objectName = "" + t.FirstName + " " + t.LastName;
                    models[id].userId = t.id;
                }
                _totalLoadItems += result.Items.Count;
                OnReceivedNewModels(models);
                _isItemsLoading = false;
            });
        }

        private void OnItemButtonClick(FriendItemsViewHolder holder)
        {
            StartCoroutine(TryInviteAsync(holder));
        }

        private IEnumerator TryInviteAsync(FriendItemsViewHolder holder)
        {
            var inviteText = Translations.GetTranslations(KeyInviteText);
            // The row's current item index picks the model at click time.
            var model = models[holder.itemIndex];
            var result = false;
            yield return SocialManager.Instance.InviteFriendAsync(model.userId,inviteText,"invite","inviteKey", response => result = response);
            if (!result)
            {
                yield break;
            }

            // Only a successful invite turns the button off; a failed one leaves it usable.
            model.canInvite = false;
            holder.button.interactable = models[holder.itemIndex].canInvite;
        }
    }
}
