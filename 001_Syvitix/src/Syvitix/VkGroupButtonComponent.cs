/*
 * Leads the player into a social group when the button is pressed. If the player is not logged in,
 * it first waits for a login attempt and then checks membership, and members get the group page
 * opened at once. Non-members see a confirm dialog; while it is open the Done button is hidden and
 * the hardware back handler is swapped for one that closes the dialog. Confirming starts a join
 * request and opens the page if the join succeeds. Either way of closing restores the Done button,
 * if it was showing, and the previous back handler.
 */
using Syvitix.Assets.Code.Component.SharedUi;
using Syvitix.Assets.Code.Util;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Syvitix {
    [RequireComponent(typeof(Button))]
    public class VkGroupButtonComponent : MonoBehaviour {
        [SerializeField]
        private String _groupId = null;
        [SerializeField]
        private String _confirmTextKey = null;
        #region unity func
        private void Awake() {
            Button treasureButtonComponent = GetComponent<Button>();
            treasureButtonComponent.onClick.AddListener(OnClick);
        }
        #endregion

        private void OnClick() {
            if (SocialManager.Instance.IsLogined()) {
                StartCoroutine(TryEnjoyToTheGroup());
            } else {
                StartCoroutine(TryLoginAsync());
            }
        }

        private IEnumerator TryLoginAsync() {
            yield return SocialManager.Instance.LoginAsync();
            yield return new WaitForEndOfFrame();
            // If the login did not succeed, nothing more happens.
            if (SocialManager.Instance.IsLogined()) {
                StartCoroutine(TryEnjoyToTheGroup());
            }
        }

        private IEnumerator TryEnjoyToTheGroup() {
            Boolean isGroupMemeber = false;
            // Membership arrives through the callback, so the flag is read only after the nested
            // coroutine has finished.
            yield return SocialManager.Instance.IsGroupMember(_groupId, result => isGroupMemeber = result);

            if (isGroupMemeber) {
                OpenGroupUrl();
                yield break;
            }         

            string confirmText = Translations.GetTranslations(_confirmTextKey);
            // The Done button's visibility is read from its animator so that it can be restored
            // when the dialog closes.
            var isDoneShown = SharedUiManager.Instance.ButtonDoneComponent.Animator.GetBool("IsShow");
            SharedUiManager.Instance.HideDoneButton();
            var lastBackClick = SharedUiManager.Instance.OnHardWareBackClick;
            // Declared before assignment so the close lambdas can capture it; they run only after
            // ShowDialog has returned and dialog is set.
            DialogConfirmComponent dialog = null;
            dialog =  DialogConfirmManager.Instance.ShowDialog(DialogConfirmName.Base, confirmText, result => {
                Action close = () => {
                    if (isDoneShown) {
                        SharedUiManager.Instance.ShowDoneButton();
                    }
                    SharedUiManager.Instance.OnHardWareBackClick = lastBackClick;
                    StartCoroutine(dialog.HideAsync());
                };

                if (result) {
                    StartCoroutine(JoinGroupAsync(joinResult => {
                        if (joinResult) {
                            OpenGroupUrl();
                        }
                        // The dialog closes whether or not the join succeeded.
                        close.Invoke();
                    }));
                } else {
                    close.Invoke();
                }
            });


            SharedUiManager.Instance.OnHardWareBackClick = () => {
                if (isDoneShown) {
                    SharedUiManager.Instance.ShowDoneButton();
                }
                SharedUiManager.Instance.OnHardWareBackClick = lastBackClick;
                StartCoroutine(dialog.HideAsync());
            };
        }

        private IEnumerator JoinGroupAsync(Action<Boolean> onJoin) {
            yield return SocialManager.Instance.JoinGroupAsync(_groupId, onJoin);
        }

        private void OpenGroupUrl() {
            Application.OpenURL(String.Format("http://vk.com/public{0}", _groupId));
        }

    }
}
