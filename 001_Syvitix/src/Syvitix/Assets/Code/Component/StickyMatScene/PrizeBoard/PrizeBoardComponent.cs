/*
 * Opens and closes the prize board through the animator's "Open" bool. IsOpen changes only when
 * the OnOpen and OnClose callbacks run. OpenAsync and CloseAsync return an enumerator that keeps a
 * caller's coroutine waiting until IsOpen reaches the target. If the board is already there, they
 * return an empty coroutine without touching the animator.
 */
using System.Collections;
using Syvitix.Assets.Code.Util.Coroutine;
using UnityEngine;

namespace Syvitix.Assets.Code.Component.StickyMatScene.PrizeBoard
{
    public class PrizeBoardComponent : MonoBehaviour
    {
        public Animator Animator;
        private const string AnimatorIsOpenKey = "Open";
        public bool IsOpen { get; private set; }

        public void OnOpen()
        {
            IsOpen = true;
        }

        public void OnClose()
        {
            IsOpen = false;
        }

        public IEnumerator OpenAsync()
        {
            if (IsOpen)
            {
                return new EmptyCoroutine();
            }
            Animator.SetBool(AnimatorIsOpenKey, true);
            return new WaitOpenState(this, true);
        }

        public IEnumerator CloseAsync()
        {
            if (!IsOpen)
            {
                return new EmptyCoroutine();
            }
            Animator.SetBool(AnimatorIsOpenKey, false); return new WaitOpenState(this, false);
        }

        /// <summary>
        /// MoveNext stays true while IsOpen differs from the wanted state. With Current null, Unity
        /// rechecks every frame, so a callback that never runs keeps the caller waiting.
        /// </summary>
        class WaitOpenState : IEnumerator
        {
            private readonly PrizeBoardComponent _prizeBoardComponent;
            private readonly bool _waitedState;

            public WaitOpenState(PrizeBoardComponent prizeBoardComponent, bool waitedState)
            {
                _waitedState = waitedState;
                _prizeBoardComponent = prizeBoardComponent;
            }

            public bool MoveNext()
            {
                return _prizeBoardComponent.IsOpen != _waitedState;
            }

            public void Reset() { }

            public object Current { get; private set; }
        }

    }
}
