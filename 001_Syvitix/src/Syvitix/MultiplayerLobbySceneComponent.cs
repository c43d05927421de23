/*
 * Runs the multiplayer lobby screen: a chat view fed by server messages and a way back to the main
 * scene. Init subscribes to incoming chat and OnHide unsubscribes. OnShow wires the shared Done
 * and hardware-back buttons to the same exit path, connects to the server, and reveals the chat
 * input only when the connection reports no error. Every exit goes through one coroutine that
 * blocks input, plays the wall transition, reopens the previous scene and then destroys this one.
 */
using System;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using Syvitix.Assets.Code.Component;
using Syvitix.Assets.Code.Component.MainScene;
using Syvitix.Assets.Code.Component.SharedUi;
using Syvitix.Assets.Code.Util.Scene;
using thrift;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Syvitix
{
    public class MultiplayerLobbySceneComponent : MonoBehaviour, ISceneManager
    {
        /// <summary>
        /// Most lines shown, counting the newly added message.
        /// </summary>
        private const int MaxLineInChat = 6;

        [SerializeField]
        private InputField _chatInputField;

        [SerializeField]
        private Text _chatText;

        public GameObject SceneContent;
        public GameObject ScenePanel;

        private StringBuilder _stringBuilder = new StringBuilder();
        public IEnumerator Init()
        {
            ServerConnection.Instance.OnChatMessageRecive += OnChatMessageRecive;
            yield break;
        }

        public void OnHide()
        {
            ServerConnection.Instance.OnChatMessageRecive -= OnChatMessageRecive;
        }

        public void OnShow()
        {
            SharedUiManager.Instance.HideSettingsButton();
            SharedUiManager.Instance.ShowDoneButton();
            SharedUiManager.Instance.OnDoneMenuClick = NavigateBack;
            SharedUiManager.Instance.OnHardWareBackClick = OnHardWareBackClick;

            var serverConnectionResult = ServerConnection.Instance.Connect();

            if (!string.IsNullOrEmpty(serverConnectionResult.error))
            {
                ShowConnectionErrorAndNavigateBack();
                return;
            }

            _chatInputField.gameObject.SetActive(true);
        }

        private void OnChatMessageRecive(ChatMessage chatMessage)
        {
            _stringBuilder.Length = 0;
            var lines = Regex.Split(_chatText.text, Environment.NewLine);
            var fromIndex = 0;

            if (lines.Length >= MaxLineInChat)
            {
                fromIndex = lines.Length - MaxLineInChat + 1;
            }

            for (var i = fromIndex; i < lines.Length; i++)
            {
                var line = lines[i];
                // Whitespace-only lines are dropped here, though they still counted when fromIndex
                // was chosen.
                if (!string.IsNullOrEmpty(line.Trim()))
                {
                    _stringBuilder.AppendLine(line);
                }
            }

            // Rich-text tags colour only the sender name and its separator.
            _stringBuilder.Append("<color=lime>");
            _stringBuilder.Append(chatMessage.Name);
            _stringBuilder.Append(": ");
            _stringBuilder.Append("</color>");

            _stringBuilder.Append(chatMessage.Message);

            _chatText.text = _stringBuilder.ToString();
        }

        private void ShowConnectionErrorAndNavigateBack()
        {
            NavigateBack();
        }

        private void OnHardWareBackClick()
        {
            NavigateBack();
        }

        private void NavigateBack()
        {
            StartCoroutine(NavigateBakcAsync());
        }

        private IEnumerator NavigateBakcAsync()
        {
            // Waits until an EventSystem exists, then disables it so no UI input arrives during
            // the transition.
            while (EventSystem.current == null)
            {
                yield return null;
            }

            var eventSystem = EventSystem.current;
            eventSystem.SetSelectedGameObject(null);
            eventSystem.enabled = false;

            yield return StartCoroutine(WallManagerComponent.Instance.Close());
            yield return new WaitForSeconds(.2f);
            yield return StartCoroutine(
                SceneLoader.OpenBackScene(MainSceneComponent.MainCanvas, MainSceneComponent.BackgroundCanvas, null));
            yield return StartCoroutine(WallManagerComponent.Instance.Open());

            eventSystem.enabled = true;


            // Content is destroyed only after the back scene is open and input is enabled again.
            DestroyImmediate(SceneContent);

            SceneLoader.DestroyScene(Scene.MultiplayerLobbyScene);
        }

        public void SendTest()
        {
            if (string.IsNullOrEmpty(_chatInputField.text.Trim()))
            {
                return;
            }

            // Newlines become spaces so each message stays on one chat line for the trimming
            // above.
            ServerConnection.Instance.SendChatMessage(_chatInputField.text.Replace(Environment.NewLine, " "));
            _chatInputField.text = string.Empty;
        }
    }
}
