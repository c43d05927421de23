/*
 * Fills and scrolls a vertical stack of leaderboard rows, each a child
 * LeaderBoardUIElementComponent labelled with one score number. LoadSocialScoreAsync fetches
 * social score profiles, and InitAsync then labels the children 0, 1, 2 and so on, one per frame,
 * through LoadStartData. SetTargetNumber starts an animator loop whose public callbacks advance
 * _currentNumber by one per cycle and shift every row down. The row at child index 0 is then
 * recycled to the top with the next unassigned number. For each row, SetData chooses whether it
 * shows the player, another player's profile, or only the number.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syvitix.Assets.Code.Component.SharedUi.ScoreCounter;
using Syvitix.VkSocialPluginSharing;
using UnityEngine;

namespace Syvitix.Assets.Code.Component.GameScene.LeaderBoardUI
{
    public class LeaderBoardManagerComponent : MonoBehaviour
    {
        public static LeaderBoardManagerComponent Instance;

        private enum AnimationState
        {
            StopAnimation = 0,
            StartAnimation = 1,
            ContinueAnimationPartStart = 2,
            ContinueAnimationPartEnd = 3,
        };

        /// <summary>
        /// Added to every row's local position on each step (1.63 units down); TopPosition is where
        /// a recycled row is placed.
        /// </summary>
        public Vector3 OneStepShift = new Vector3(0.0f, -1.63f, 0.0f);
        public Vector3 TopPosition = new Vector3(0.0f, 5.69f, 0.0f);

        public Animator Animator;
        /// <summary>
        /// Mirrors the last value sent to the animator; GetAnimatorState reads this field rather
        /// than querying the Animator.
        /// </summary>
        private AnimationState _currentAnimationState;

        private const string AnimatorStateKey = "State";
        public ParticleSystem FrameParticleSystem;
        public ParticleSystem ScoreParticleSystem;

        public Action OnAnimationStay;

        /// <summary>
        /// Steps completed so far; each AnimationFirstPartEnd adds one.
        /// </summary>
        private uint _currentNumber;
        /// <summary>
        /// Number the loop runs toward; it can only be raised.
        /// </summary>
        private uint _targetNumber;
        /// <summary>
        /// The next number to give a recycled row. After InitAsync it equals the child count,
        /// because the rows already hold 0 to count-1.
        /// </summary>
        private uint _lastInitedNumber;
        /// <summary>
        /// Raised when StopAnimation is requested and cleared in AnimationSecondPartEnd;
        /// StartAnimation waits while it is set.
        /// </summary>
        private bool _waitStop;
        private int _playerHigthScore;
        private List<SocialSharingUserScoreProfile> _socialSharingUserScoreProfileList;

        private void SetAnimatorState(AnimationState animationState)
        {
            switch (animationState)
            {
                case AnimationState.StopAnimation:
                    _waitStop = true;
                    break;
            }

            _currentAnimationState = animationState;
            // The enum is sent as its integer, so the explicit values 0 to 3 are what the
            // animator's "State" parameter sees.
            Animator.SetInteger(AnimatorStateKey, (int)animationState);
        }

        private AnimationState GetAnimatorState()
        {
            return _currentAnimationState;
        }

        /// <summary>
        /// WithoutAvatar plays the score particles, WithAvatar plays the frame particles, and
        /// HideAll plays nothing; any other value throws.
        /// </summary>
        public void InitDestroyParticles(LeaderBoardUIElementType elementType)
        {
            switch (elementType)
            {
                case LeaderBoardUIElementType.HideAll:
                    break;
                case LeaderBoardUIElementType.WithoutAvatar:
                    StartScoreParticles();
                    break;
                case LeaderBoardUIElementType.WithAvatar:
                    StartFrameParticles();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        void Start()
        {
            Instance = this;
        }

        public IEnumerator LoadSocialScoreAsync()
        {
            // Reset to null first, so if the callback never assigns a list, InitAsync sees null
            // and substitutes an empty one.
            _socialSharingUserScoreProfileList = null;
            yield return StartCoroutine(SocialSharingUtil.LoadUserAllUserCoresProfiles(list => { _socialSharingUserScoreProfileList = list; }));
        }

        public IEnumerator InitAsync()
        {
            // When social sharing isn't initialised, even a loaded list is replaced, so every row
            // falls back to number-only display.
            if (!SocialSharingUtil.IsInit() || _socialSharingUserScoreProfileList == null)
            {
                _socialSharingUserScoreProfileList = new List<SocialSharingUserScoreProfile>();
            }
            // Captured once here; LoadStartData and MoveLastElementToTop compare each row's number
            // against this value.
            _playerHigthScore = ScoreCounterComponent.Instance.HighScore;
            var leaderBoardUiElementComponents = new List<LeaderBoardUIElementComponent>();
            _currentNumber = 0;
            _lastInitedNumber = 0;
            // Every child is expected to carry a LeaderBoardUIElementComponent. Row i receives
            // number i, so child order must match the on-screen order.
            for (int i = 0; i < transform.childCount; i++)
            {
                var childTransform = transform.GetChild(i);
                var childComponent = childTransform.GetComponent<LeaderBoardUIElementComponent>();
                leaderBoardUiElementComponents.Add(childComponent);
                _lastInitedNumber++;
            }

            // Unity runs a yielded IEnumerator as a nested coroutine, calling MoveNext once per
            // frame, so InitAsync finishes only after every row is filled.
            yield return new LoadStartData(leaderBoardUiElementComponents, _socialSharingUserScoreProfileList, _playerHigthScore);
        }

        /// <summary>
        /// Fills one row per MoveNext, and each row's number equals its child index. Current is
        /// never assigned, so Unity just waits a frame between steps.
        /// </summary>
        private class LoadStartData : IEnumerator
        {
            private readonly List<LeaderBoardUIElementComponent> _leaderBoardUiElementComponents;
            private readonly List<SocialSharingUserScoreProfile> _socialSharingUserScoreProfiles;
            List<SocialSharingUserScoreProfile> scoreProfiles = new List<SocialSharingUserScoreProfile>();
            private int currentNumber = 0;
            private readonly int _length;
            private readonly long _playerHigthScore;

            public LoadStartData(List<LeaderBoardUIElementComponent> leaderBoardUiElementComponents, List<SocialSharingUserScoreProfile> socialSharingUserScoreProfiles, long playerHigthScore)
            {
                _leaderBoardUiElementComponents = leaderBoardUiElementComponents;
                _socialSharingUserScoreProfiles = socialSharingUserScoreProfiles;
                _playerHigthScore = playerHigthScore;
                _length = _leaderBoardUiElementComponents.Count;
                currentNumber = 0;
            }

            public bool MoveNext()
            {
                // Collects the profiles whose Value equals this row's number. For example, row 3
                // gets every profile that scored exactly 3.
                var currentElement = _leaderBoardUiElementComponents[currentNumber];
                scoreProfiles.Clear();
                for (int i = 0; i < _socialSharingUserScoreProfiles.Count; i++)
                {
                    var socialUser = _socialSharingUserScoreProfiles[i];
                    if (socialUser.Value == currentNumber)
                    {
                        scoreProfiles.Add(socialUser);
                    }
                }
                SetData(currentElement,
                        scoreProfiles,
                        currentNumber,  
                        _playerHigthScore);

                currentNumber ++;
                // With 3 rows, the calls fill rows 0, 1 and 2 and return true, true and then
                // false.
                return currentNumber < _length;
            }

            public void Reset()
            {
            }

            public object Current { get; private set; }
        }

        public void SetTargetNumber(uint targetNumber)
        {
            // A lower target than the stored one throws; an equal or higher one is accepted.
            if (targetNumber < _targetNumber)
            {
                throw new NotImplementedException("Can't dec current number");
            }

            // If the target equals the steps already done, there is nothing to animate and the
            // target is not stored.
            if (targetNumber == _currentNumber)
            {
                return;
            }
            _targetNumber = targetNumber;

            // While inactive, only the target is stored; the loop starts on a later
            // SetTargetNumber once the object is active.
            if (!gameObject.activeSelf)
            {
                return;
            }
            // If a loop is already running, it picks up the new target at its next comparison in
            // AnimationFirstPartEnd.
            if (GetAnimatorState() != AnimationState.StopAnimation)
            {
                return;
            }
            StartCoroutine(StartAnimation());
        }

        private IEnumerator StartAnimation() {
            // Waits until the cycle that requested the stop has reported its second-part end, so a
            // new loop does not overlap it.
            while (_waitStop)
            {
                yield return new WaitForEndOfFrame();
            }
            BeginAnimation();
        }

        public void BeginAnimation()
        {
            SetAnimatorState(AnimationState.StartAnimation);
        }

        /// <summary>
        /// Counts one step and decides whether to continue. For example, with current 2 and target
        /// 4, the first call makes it 3 and continues, and the next makes it 4 and sends
        /// StopAnimation.
        /// </summary>
        public void AnimationFirstPartEnd()
        {
            _currentNumber++;
            if (_currentNumber == _targetNumber)
            {
                SetAnimatorState(AnimationState.StopAnimation);
            }
            else
            {
                SetAnimatorState(AnimationState.ContinueAnimationPartEnd);
            }
        }

        public void AnimationSecondPartEnd()
        {
            // Stops if the target was reached; otherwise it continues only from one of the two
            // Continue states. It always clears _waitStop, which releases a waiting
            // StartAnimation.
            if (_currentNumber == _targetNumber)
            {
                SetAnimatorState(AnimationState.StopAnimation);
            }
            else if (GetAnimatorState() != AnimationState.StartAnimation && GetAnimatorState() != AnimationState.StopAnimation)
            {
                SetAnimatorState(AnimationState.ContinueAnimationPartStart);
            }
            _waitStop = false;
        }

        public void AnimationStay()
        {
            // Before the first counted step, the rows keep their initial layout and no listener is
            // notified.
            if (_currentNumber == 0)
            {
                return;
            }
            if (OnAnimationStay != null)
            {
                OnAnimationStay.Invoke();
            }
            ShiftChildren();
        }

        private void ShiftChildren()
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform childTransform = transform.GetChild(i);
                Vector3 newPosition = childTransform.transform.localPosition + OneStepShift;
                childTransform.localPosition = newPosition;
            }
            // The shift and the recycling happen together, so the stack keeps its row count and
            // spacing.
            MoveLastElementToTop();
        }

        /// <summary>
        /// Buffer reused by MoveLastElementToTop, cleared on each call rather than reallocated.
        /// </summary>
        List<SocialSharingUserScoreProfile> scoreProfiles = new List<SocialSharingUserScoreProfile>();

        private void MoveLastElementToTop()
        {
            // Child index 0 holds the earliest-filled row. It is moved to TopPosition and made the
            // last sibling, so the next call takes the next-oldest row.
            Transform movedChildTransform = transform.GetChild(0);
            movedChildTransform.localPosition = TopPosition;
            movedChildTransform.transform.SetSiblingIndex(transform.childCount - 1);

            LeaderBoardUIElementComponent lastUiElementComponent =  movedChildTransform.GetComponent<LeaderBoardUIElementComponent>();

            // The row takes the current value, and the counter moves on. For example, with 5 rows
            // the first recycle gives number 5, and the counter becomes 6.
            uint newScore = _lastInitedNumber++;
            scoreProfiles.Clear();
            // Reads the list that InitAsync prepared, so InitAsync must have run before the first
            // shift.
            for (int i = 0; i < _socialSharingUserScoreProfileList.Count; i++)
            {
                var user = _socialSharingUserScoreProfileList[i];
                if (user.Value == newScore){
                    scoreProfiles.Add(user);
                }
            }
            SetData(lastUiElementComponent, scoreProfiles, newScore, _playerHigthScore);
        }

        /// <summary>
        /// Precedence: the player's best-score row first, then another profile with this number,
        /// with a friend preferred. Otherwise the row shows only the number; multiples of 5 (5, 10,
        /// 15) go to SetValueWithoutPlayer, and every other number, including 0, goes to
        /// SetValueWithoutAll.
        /// </summary>
        private static void SetData(LeaderBoardUIElementComponent leaderBoardUiElementComponent, List<SocialSharingUserScoreProfile> sharingUserScoreProfiles,long score, long playerHigthScore)
        {
            var accountId = SocialSharingUtil.AccountId();
            SocialSharingUserScoreProfile currentUser = null, friendUser = null;
            // Finds the first profile with the player's account id and the first friend, stopping
            // early once both are found.
            for (var i = 0; i < sharingUserScoreProfiles.Count; i++)
            {
                var p = sharingUserScoreProfiles[i];
                if (currentUser == null && p.Id == accountId)
                {
                    currentUser = p;
                }
                if (friendUser == null && p.IsFriend)
                {
                    friendUser = p;
                }
                if (currentUser != null && friendUser != null)
                {
                    break;
                }
            }

            // The row numbered with the player's best score shows "you!", with the avatar from the
            // player's own profile when that profile scored this number. For example, a best score
            // of 12 marks row 12; a best score of 0 marks no row.
            if (score == playerHigthScore && score != 0)
            {
                if (currentUser == null)
                {
                    leaderBoardUiElementComponent.SetValueWithPlayer(score, "you!", string.Empty, SocialSharingUtil.AccountId(), null);
                }
                else
                {
                    leaderBoardUiElementComponent.SetValueWithPlayer(score, "you!", currentUser.AvatarUrl, SocialSharingUtil.AccountId(), currentUser.AvatarTexture2D);
                }
                return;
            }

            SocialSharingUserScoreProfile userProfile = null;
            if (sharingUserScoreProfiles.Count > 0)
            {
                // A friend is preferred; otherwise the first other player's profile with this
                // score is shown.
                userProfile = friendUser ?? sharingUserScoreProfiles.Find(p => p.Id != accountId);
            }

            if (userProfile != null)
            {
                // If the chosen friend profile carries the player's own id, the row is left with
                // whatever it showed before.
                if (userProfile.Id == accountId)
                {
                    return;
                }
                // The profile's own Value is shown; because the lists are filtered by Value, it
                // equals this row's number.
                leaderBoardUiElementComponent.SetValueWithPlayer(userProfile.Value, userProfile.NickName, userProfile.AvatarUrl, userProfile.Id, userProfile.AvatarTexture2D);
                return;
            }

            if (score % 5 == 0 && score != 0)
            {
                leaderBoardUiElementComponent.SetValueWithoutPlayer(score);
            }
            else
            {
                leaderBoardUiElementComponent.SetValueWithoutAll(score);
            }
        }


        /// <summary>
        /// Routes a row's collision to the particle system that matches the row's display type.
        /// </summary>
        public void onElementCollisionWithToxic(LeaderBoardUIElementComponent leaderBoardUiElementComponent)
        {
            InitDestroyParticles(leaderBoardUiElementComponent.LeaderBoardUiElementType);
        }

        private void StartFrameParticles()
        {
            FrameParticleSystem.Play();
            // The emission module is accessed through a local variable; setting enabled on it
            // still changes this particle system.
            var FPSem = FrameParticleSystem.emission;
            FPSem.enabled = true;
        }

        private void StartScoreParticles()
        {
            ScoreParticleSystem.Play();
            var SPSem = ScoreParticleSystem.emission;
            SPSem.enabled = true;
        }

        private void OnDestroy()
        {
            // Cleared so code reading the static Instance does not reach a destroyed component.
            Instance = null;
        }
    }
}
