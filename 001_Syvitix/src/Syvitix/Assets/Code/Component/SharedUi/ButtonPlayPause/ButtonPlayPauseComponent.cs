/*
 * Toggles game pause from a button. Each Click flips IsPause and sets the main camera's IsPause to
 * the opposite. It then reports the camera's flag to OnClick and sets Time.timeScale, to 0 after a
 * 0.01 s delay or to 1.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Syvitix.Assets.Code.Component.SharedUi.ButtonPlayPause
{
    public class ButtonPlayPauseComponent : MonoBehaviour
    {
        public Action<bool> OnClick;

        private bool _isPause = true;

        public bool IsPause
        {
            get
            {
                return _isPause;
            }
            private set
            {
                _isPause = value;
            }
        }

        public void Click()
        {
            // IsPause starts true, meaning running. After the first click IsPause is false and the
            // camera's flag is true, so OnClick receives true and timeScale becomes 0.
            IsPause = !IsPause;
            MainCameraComponent.Instance.IsPause = !IsPause;
            if (OnClick != null)
                OnClick(MainCameraComponent.Instance.IsPause);
            StartCoroutine(SetStateAsync());
        }

        private IEnumerator SetStateAsync()
        {
            if (!IsPause)
            {
                yield return new WaitForSeconds(0.01f);
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = 1;
            }
        }
    }
}
