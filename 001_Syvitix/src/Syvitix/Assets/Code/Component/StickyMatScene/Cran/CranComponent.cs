/*
 * Drives the crane: a 2D rigidbody panel moved left or right from buttons, plus a timed grab
 * cycle. CranState decides the behaviour. In WaitPlay, the right button pays the cost, waits for
 * the prize board to close, then goes Idle. In Move, FixedUpdate pushes the panel, and in Idle or
 * WaitPlay it brakes the panel. GrabAsync lowers and closes the grabber, raises it, and drives
 * left until LeftBorderCollision or 5 s. It then opens the grabber and waits up to 2 s for
 * OnStickyBallGrabed before re-arming the right button. Start publishes the static Instance.
 */
using System;
using System.Collections;
using System.Linq;
using Syvitix.Assets.Code.Component.SharedUi;
using Syvitix.Assets.Code.Component.SharedUi.Offers;
using Syvitix.Assets.Code.Component.SharedUi.ScoreCounter;
using Syvitix.Assets.Code.Component.SoundManager;
using Syvitix.Assets.Code.Component.StickyMatScene.Button;
using Syvitix.Assets.Code.Component.StickyMatScene.PrizeBoard;
using Syvitix.Assets.Code.Extensions;
using Syvitix.Assets.Code.Util.Difficulties;
using UnityEngine;
using UnityEngine.UI;

namespace Syvitix.Assets.Code.Component.StickyMatScene.Cran {
    public class CranComponent : MonoBehaviour {
        public Rigidbody2D TopCranPanelRigidbody2D;
        public Animator CranAnimator;
        public Animator GraberAnimator;
        public HingeJoint2D GrabberWithTopHingeJoint2D;
        public HingeJoint2D GrabberWithLineHingeJoint2D;
        public StickyMatButtonComponent ActionButton;
        public StickyMatButtonComponent RigthButton;
        public PrizeBoardComponent PrizeBoardComponent;
        /// <summary>
        /// Force added each physics step once cruising. A third of it is also used as the starting
        /// velocity.
        /// </summary>
        public Vector2 Vector2Impulse = new Vector2(0.1f, 0);
        /// <summary>
        /// Scales the braking Lerp: at a 0.02 s step, 0.02 × 6 = 0.12, so about 12% of the velocity
        /// is removed each step.
        /// </summary>
        public float StopMultipler = 6f;
        public static CranComponent Instance { get; private set;}
        [HideInInspector]
        public CranState CranState { get; private set; }
        [HideInInspector]
        public Position MovePosition { get; private set; }
        private readonly TimeSpan _maxWaitLeftBoarderTime = TimeSpan.FromSeconds(5);
        private readonly TimeSpan _maxWaitStickyGrabedStateTime = TimeSpan.FromSeconds(2);
        /// <summary>
        /// True while GrabAsync waits for OnStickyBallGrabed.
        /// </summary>
        private bool _waitStickyGrabedState;
        private bool _stickyGrabed;
        /// <summary>
        /// True while the crane returns left after a grab. It blocks the right button and StopMove.
        /// </summary>
        private bool _waitLeftBoardCollision;

        private void Start() {
            Instance = this;
            // Pulses the right button only when the score covers one play.
            if (ScoreCounterComponent.Instance.TotalScore >= DifficultiesUtil.GetStickyMatCost()) {
                RigthButton.StartPulse();;
            } else {
                RigthButton.StopPulse();
            }
            CranState = CranState.WaitPlay;
            // Both joints come from the grabber's own GameObject: the last HingeJoint2D becomes
            // the top joint and the first becomes the line joint. With only one joint, both
            // references point to the same one.
            GrabberWithTopHingeJoint2D = GrabberWithTopHingeJoint2D.gameObject.GetComponents<HingeJoint2D>().Last();
            GrabberWithLineHingeJoint2D = GrabberWithTopHingeJoint2D.gameObject.GetComponents<HingeJoint2D>().First();
            ActionButton.interactable = false;
            RigthButton.interactable = true;
            GrabberWithTopHingeJoint2D.enabled = true;
            // Top joint on and line joint off is the resting setup. GrabAsync swaps them only
            // while descending and rising.
            GrabberWithLineHingeJoint2D.enabled = false;
        }

        private void FixedUpdate() {
            // Each direction has three bands. Motion the opposite way faster than 0.1 is braked by
            // Lerp. Below 0.7 in the wanted direction, velocity is set to a third of the impulse,
            // for example (-0.033, 0) when moving left. Only beyond 0.7 is force added.
            if (CranState == CranState.Move) {
                switch (MovePosition) {
                    case Position.Left: {
                        if (TopCranPanelRigidbody2D.velocity.x > 0.1f) {
                            TopCranPanelRigidbody2D.velocity = Vector2.Lerp(TopCranPanelRigidbody2D.velocity, 
                                Vector2.zero, Time.fixedDeltaTime * StopMultipler);
                        } else if (TopCranPanelRigidbody2D.velocity.x > -0.7f) {
                            TopCranPanelRigidbody2D.velocity = -Vector2Impulse / 3;
                        } else {
                            TopCranPanelRigidbody2D.AddForce(-Vector2Impulse);  
                        }
                        break;
                    }
                    case Position.Rigth: {
                        if (TopCranPanelRigidbody2D.velocity.x < -0.1f) {
                            TopCranPanelRigidbody2D.velocity = Vector2.Lerp(TopCranPanelRigidbody2D.velocity,
                                Vector2.zero, Time.fixedDeltaTime * StopMultipler);
                        } else if (TopCranPanelRigidbody2D.velocity.x < 0.7f) {
                            TopCranPanelRigidbody2D.velocity = Vector2Impulse / 3;
                        } else {
                            TopCranPanelRigidbody2D.AddForce(Vector2Impulse);  
                        }
                        break;
                    }
                    default:
                        // Any MovePosition other than Left or Rigth throws.
                        throw new ArgumentOutOfRangeException();
                }
            }

            // Brakes while Idle or WaitPlay. Unity's Vector2 inequality is approximate, so the
            // Lerp stops once the velocity is practically zero.
            if (CranState == CranState.Idle || CranState == CranState.WaitPlay) {
                if (TopCranPanelRigidbody2D.velocity != Vector2.zero) {
                    TopCranPanelRigidbody2D.velocity = Vector2.Lerp(TopCranPanelRigidbody2D.velocity, 
                        Vector2.zero, Time.fixedDeltaTime * StopMultipler);
                }
            }
        }

        public void StartMoveLeft() {
            // Before paying, the panel cannot move left.
            if (CranState == CranState.WaitPlay) {
                return;
            }
            StartMove(Position.Left);
        }

        /// <summary>
        /// Blocked while returning left or while the button is disabled. In WaitPlay this press
        /// pays for a play instead of moving.
        /// </summary>
        public void StartMoveRigth() {
            if (_waitLeftBoardCollision || RigthButton.interactable == false) {
                return;
            }
            if (CranState == CranState.WaitPlay) {
                ReadyToPlay();
                return;
            }
            StartMove(Position.Rigth);
        }

        public void StartMove(Position position) {
            MovePosition = position;
            CranState = CranState.Move;
            RigthButton.StopPulse();
        }

        public void StopMove() {
            // Releasing a button does not stop the automatic return to the left border.
            if (CranState == CranState.WaitPlay  || _waitLeftBoardCollision) {
                return;
            }
            CranState = CranState.Idle;
            // Invites a drop once the crane stops, but only after payment has enabled the action
            // button.
            if (ActionButton.interactable) {
                ActionButton.StartPulse();
            }
        }

        public void StartGrab() {
            if (CranState == CranState.Grab) {
                return;
            }
            ActionButton.StopPulse();
            RigthButton.StopPulse();
            StartCoroutine(GrabAsync());
        }

        /// <summary>
        /// Disabling both buttons first prevents moving or paying mid-cycle. The waits of 3.5 s,
        /// 1.5 s and 3 s pace the lower, close and raise animations.
        /// </summary>
        private IEnumerator GrabAsync() {
            RigthButton.interactable = false;
            ActionButton.interactable = false;
            GrabberWithTopHingeJoint2D.enabled = false;
            GrabberWithLineHingeJoint2D.enabled = true;
            yield return new WaitForEndOfFrame();
            CranAnimator.SetBool("OnBot", true);
            yield return new WaitForSeconds(3.5f);
            GraberAnimator.SetBool("Open", false);
            yield return new WaitForSeconds(1.5f);
            CranAnimator.SetBool("OnBot", false);
            yield return new WaitForSeconds(3);
            GrabberWithTopHingeJoint2D.enabled = true;
            GrabberWithLineHingeJoint2D.enabled = false;
            // Sets Move toward the left so FixedUpdate drives the panel there.
            StartMoveLeft();
            _waitLeftBoardCollision = true;
            var starWaitTime = DateTime.Now;
            // Waits for LeftBorderCollision to clear the flag, but no longer than 5 s.
            while (_waitLeftBoardCollision == true && DateTime.Now - starWaitTime < _maxWaitLeftBoarderTime) {
                yield return new WaitForEndOfFrame();
            }
            _waitLeftBoardCollision = false;

            yield return new WaitForSeconds(0.1f);
            // Runs after the flag is cleared and before WaitPlay is set, because StopMove ignores
            // either condition.
            StopMove();
            GraberAnimator.SetBool("Open", true);
            // Back to WaitPlay, so the next right press pays again.
            CranState = CranState.WaitPlay;
            starWaitTime = DateTime.Now;
            _stickyGrabed = false;
            _waitStickyGrabedState = true;
            // OnStickyBallGrabed ends this wait early. Otherwise it stops after 2 s with
            // _stickyGrabed still false.
            while (_waitStickyGrabedState == true && DateTime.Now - starWaitTime < _maxWaitStickyGrabedStateTime) {
                yield return new WaitForEndOfFrame();
            }

            // After a successful grab the right button stays disabled here. On a miss it is
            // re-armed if affordable; if not, the buy offer shows and the button is locked.
            RigthButton.interactable = !_stickyGrabed;
            if (_stickyGrabed == false) {
                if (ScoreCounterComponent.Instance.TotalScore >= DifficultiesUtil.GetStickyMatCost())  {
                    RigthButton.StartPulse();;
                } else {
                    StickyMatSceneManager.Instance.ShowOfferToBuyFlies();
                    RigthButton.StopPulse();
                    RigthButton.interactable = false; 
                }
            }
        }
        
        public void OnStickyBallGrabed() {
            _waitStickyGrabedState = false;
            _stickyGrabed = true;
        }

        /// <summary>
        /// With too little score only the offer appears and nothing is deducted. The cost is
        /// subtracted and shown as a negative count. In tutorial mode the pulse is kept and no
        /// automatic move right starts.
        /// </summary>
        public void ReadyToPlay(bool isTutorial = false) {
            var cost = DifficultiesUtil.GetStickyMatCost();
            if (ScoreCounterComponent.Instance.TotalScore < cost) {
                StickyMatSceneManager.Instance.ShowOfferToBuyFlies();
                return;
            }
            Sound.PlaySound(SoundTheme.Buy);
            ScoreCounterComponent.Instance.TotalScore -= cost;
            ScoreCounterComponent.Instance.ShowFlyCount(-cost);
            if (!isTutorial) {
                RigthButton.StopPulse();
            }
            RigthButton.interactable = false;
            StartCoroutine(ReadyToPlayAsync(isTutorial));

        }

        /// <summary>
        /// The crane stays in its state, and the right button locked, until the prize board is
        /// closed. Only after that does it go Idle and let the right and drop buttons work.
        /// </summary>
        private IEnumerator ReadyToPlayAsync(bool isTutorial = false) {
            yield return PrizeBoardComponent.CloseAsync();
            CranState = CranState.Idle;
            RigthButton.interactable = true;
            if (!isTutorial) {
                StartMove(Position.Rigth);
            }
            ActionButton.interactable = true;
        }

        /// <summary>
        /// Ends the GrabAsync wait for the left border.
        /// </summary>
        public void LeftBorderCollision() {
            _waitLeftBoardCollision = false;
        }

    }
}
