/*
 * Drives the main scene's walls. It scrolls the wall transforms vertically and wraps them back
 * upward, and it opens and closes them through Animator bools. Open and Close are coroutines that
 * wait while IsAnimationRun is true. The public On... methods clear that flag and set
 * CurrentState, so an Open or Close coroutine finishes only after one of those methods runs.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Code.Util;
using Syvitix.Assets.Code.Component.MainScene.MainSceneEffectManager;
using Syvitix.Assets.Code.Component.SoundManager;
using Syvitix.Assets.Code.Extensions;
using Syvitix.Assets.Code.Util.Difficulties;
using UnityEngine;

namespace Syvitix.Assets.Code.Component.MainScene
{
    public class WallManagerComponent : MonoBehaviour
    {
        /// <summary>
        /// This is set in Start, so it stays null until this component has started.
        /// </summary>
        public static WallManagerComponent Instance { get; private set; }
        public enum State { Open, Close };
        public Animator Animator;
        const string AnimatorIsRunKey = "IsRun";
        const string AnimatorIsFreezeKey = "IsFreeze";
        const string AnimatorIsOpenedKey = "IsOpened";
       

        public Transform LeftWallTransform;
        public List<Transform> WallTransforms;

        private Vector3 _startLeftWallPosition;
        /// <summary>
        /// This value sets both how far below its start the left wall may drift and how far every
        /// wall jumps back up.
        /// </summary>
        public float _maxYWallShift = 10.71f;
        public float _speedMultipler = 1.0f;

        void Start()
        {
            Instance = this;
            CurrentState = State.Close;
            IsAnimationRun = false;
            _startLeftWallPosition = LeftWallTransform.position;
        }

        void Update()
        {
        }

        /// <summary>
        /// Moves the left wall and each wall in the list by delta times _speedMultipler, and does
        /// nothing while wall scroll is off in Preferences. For example, delta -0.5 with a
        /// multiplier of 1 lowers each wall by 0.5.
        /// </summary>
        public void AddPositionY(float delta)
        {
            if (!Syvitix.Assets.Code.Util.PreferencesUtil.Preferences.IsWallScrollEnable)
                return;

            LeftWallTransform.transform.position += new Vector3(0.0f, delta * _speedMultipler);

            foreach (var wallTransform in WallTransforms)
            {
                wallTransform.transform.position += new Vector3(0, delta * _speedMultipler);
            }
            CheckToShiftElements();
        }

        private void CheckToShiftElements()
        {

            // Example: with a start y of 0 and a shift of 10.71, a left wall at -10.8 triggers the
            // jump, and every wall rises 10.71, leaving the left wall at -0.09. There is at most
            // one jump per call, and upward drift is never wrapped.
            if ((LeftWallTransform.transform.position.y) < (_startLeftWallPosition.y - _maxYWallShift))
            {

                LeftWallTransform.gameObject.transform.position += new Vector3(0.0f, _maxYWallShift);

                foreach (var wallTransform in WallTransforms)
                {
                    wallTransform.transform.position += new Vector3(0.0f, _maxYWallShift);
                }
            }
        }

        /// <summary>
        /// This is set only after the Open or Close wait ends, and it is left unchanged when those
        /// coroutines return early.
        /// </summary>
        public bool ISOpen { get; private set; }

        public void Run()
        {
            Animator.SetBool(AnimatorIsRunKey, true);
        }

        public void StopRun()
        {
            Animator.SetBool(AnimatorIsRunKey, false);
        }

        public void Freeze()
        {
            Animator.SetBool(AnimatorIsFreezeKey, true);
        }

        public void UnFreeze()
        {
            Animator.SetBool(AnimatorIsFreezeKey, false);
        }

        public IEnumerator Open()
        {
            // Any running animation is waited out first, so the state is not switched
            // mid-animation; after that, being already open ends the call.
            if (IsAnimationRun)
            {
                yield return StartCoroutine(new WaitAnimationCorotine(this));
            }
            if (CurrentState == State.Open)
                yield break;
            SetState(State.Open);

            // The flag is raised here rather than waiting for an animation callback, so the wait
            // below blocks until OnWallOpened, OnWallClosed or OnWallsHitting clears it.
            IsAnimationRun = true;

            yield return StartCoroutine(new WaitAnimationCorotine(this));

            ISOpen = true;
        }

        public IEnumerator Close()
        {
            if (IsAnimationRun)
            {
                yield return StartCoroutine(new WaitAnimationCorotine(this));
            }
            if (CurrentState == State.Close)
                yield break;
            // This mirrors Open: it sets the Animator bool to false and waits for an On... method
            // to clear the flag.
            SetState(State.Close);
            IsAnimationRun = true;
            yield return StartCoroutine(new WaitAnimationCorotine(this));

            ISOpen = false;
        }

        private void SetState(State state)
        {
            switch (state)
            {
                case State.Open:
                    Animator.SetBool(AnimatorIsOpenedKey, true);
                    break;
                case State.Close:
                    Animator.SetBool(AnimatorIsOpenedKey, false);
                    break;
            }
        }

        public bool IsAnimationRun { get; private set; }
        public State CurrentState { get; private set; }

        public void OnWallOpenedBegin()
        {
            // This raises the same flag Open sets, so any Open or Close that starts now waits for
            // the current animation.
            IsAnimationRun = true;
        }

        public void OnWallClosedBegin()
        {
            IsAnimationRun = true;
        }

        public void OnWallOpened()
        {
            IsAnimationRun = false;
            CurrentState = State.Open;
        }

        /// <summary>
        /// Plays the collision sound and the dust effect and marks the walls closed, which is the
        /// same end state OnWallClosed sets.
        /// </summary>
        public void OnWallsHitting()
        {
            Sound.PlaySound(SoundTheme.WallCollide);
            MainSceneEffectManagerComponent.Instance.ShowEffect(MainSceneEffect.WallDust);

            IsAnimationRun = false;
            CurrentState = State.Close;
        }



        public void OnWallClosed()
        {
            IsAnimationRun = false;
            CurrentState = State.Close;
        }

        /// <summary>
        /// A hand-written IEnumerator for StartCoroutine. MoveNext returns true while
        /// IsAnimationRun is set, and Current stays null, so Unity resumes it each frame until the
        /// flag clears.
        /// </summary>
        protected class WaitAnimationCorotine : IEnumerator
        {
            private readonly WallManagerComponent _wallManagerComponent;

            public WaitAnimationCorotine(WallManagerComponent wallManagerComponent)
            {
                _wallManagerComponent = wallManagerComponent;
            }

            public bool MoveNext()
            {
                return _wallManagerComponent.IsAnimationRun;
            }

            public void Reset()
            {
            }

            public object Current { get; private set; }
        }
        
    }
}
