/*
 * Scene singleton that routes named confirm dialogs to their component. Awake sets Instance, and
 * ShowDialog shows the Base dialog and returns it so the caller can hide it later; any other name
 * throws NotImplementedException.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Syvitix
{
    public class DialogConfirmManager : MonoBehaviour
    {
        [SerializeField]
        DialogConfirmComponent _dialogConfirmBase;

        public static DialogConfirmManager Instance { get; private set; }

        void Awake()
        {
            Instance = this;
        }

        public DialogConfirmComponent ShowDialog(DialogConfirmName name, string content, Action<bool> onResult)
        {
            switch (name)
            {
                case DialogConfirmName.Base:
                    _dialogConfirmBase.Show(content, onResult);
                    return _dialogConfirmBase;
                default:
                    throw new NotImplementedException("DialogConfirmName " + name);
            }
        }
    }
}
