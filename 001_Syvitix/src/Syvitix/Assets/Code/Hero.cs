/*
 * Drives the player character of a wall-jumping game using Rigidbody2D forces. Switch either
 * releases an active slow-down or launches the hero toward the opposite wall. TrySlowed arms a
 * slow-down that Update applies 150 ms later unless Switch cancels it first. Collision handlers
 * act on the other object's tag: walls end a jump, toxic objects kill, a top panel blocks control
 * while touched, and unfrozen bubbles cost a heart followed by a pulse cooldown. Death runs as a
 * coroutine that hides the hero far away and raises OnHeroDie two seconds later.
 */
using System;
using System.Collections;
using System.Linq;
using Syvitix.Assets.Code.Component.GameScene.AchieventsManager;
using Syvitix.Assets.Code.Component.GameScene.Bubble;
using Syvitix.Assets.Code.Component.GameScene.Hero;
using Syvitix.Assets.Code.Component.GameScene.Hero.Effects;
using Syvitix.Assets.Code.Component.MainScene.CameraEffectManager;
using Syvitix.Assets.Code.Component.SharedUi.Hearts;
using Syvitix.Assets.Code.Component.SoundManager;
using Syvitix.Assets.Code.Util;
using Syvitix.Assets.Code.Util.Difficulties;
using UnityEngine;

namespace Syvitix.Assets.Code
{
    public class Hero : MonoBehaviour
    {
        public HeroSpriteStateManagerComponent HeroSpriteStateManagerComponent;
        /// <summary>
        /// Set at the start of DieHeroAsync so a second lethal hit is ignored; only RestartHero
        /// clears it.
        /// </summary>
        public bool IsDies { get; private set; }
        /// <summary>
        /// Set in Start only when a Rigidbody2D is found, and cleared in OnDestroy.
        /// </summary>
        public static Hero Instace { get; private set; }
        /// <summary>
        /// Changes when a jump starts, not when it lands, so during flight it already names the
        /// target wall.
        /// </summary>
        public Position CurrentPosition { get; private set; }

        public Action OnHeroDie;

        public Position DefaultPosition;

        private Rigidbody2D _rigidbody;
        /// <summary>
        /// Scales the jump direction, so (±1, 0.6) becomes a force of (±1000, 600) applied in the
        /// default Force mode.
        /// </summary>
        private const int Multipler = 1000;
        /// <summary>
        /// True from a jump until the next Wall collision; while set, JumpLeft and JumpRigth do
        /// nothing.
        /// </summary>
        private bool _isJump;
        private Vector3 _startPosition;

        /// <summary>
        /// True while touching TopPanel; TrySlowed is then ignored and Switch only releases the
        /// slow-down.
        /// </summary>
        private bool IsContolIgnore;

        private DateTime TryStartSlowedTime;
        private bool _isTrySlowed;
        private bool _isSlowed;
        /// <summary>
        /// Drag restored by UnSlowed; captured in Start and again at each Slow.
        /// </summary>
        private float _lastDrag;
        private const float SlowMultipler = 150;

        /// <summary>
        /// True during the post-hit pulse, when bubble hits still play a sound but take no heart.
        /// </summary>
        private bool _isPulse;

        private const float RestartDelay = 0.5f;


        // Use this for initialization
        private void Start()
        {
            CurrentPosition = DefaultPosition;
            _rigidbody = GetComponent<Rigidbody2D>();
            if (_rigidbody == null)
                return;
            // An early return above leaves Instace unset and the object active when there is no
            // Rigidbody2D.
            _lastDrag = _rigidbody.drag;
            Instace = this;
            _startPosition = gameObject.transform.position;
            // Stays hidden until Activate is called.
            gameObject.SetActive(false);
        }

        public void Activate()
        {
            gameObject.SetActive(true);
        }

        // Update is called once per frame
        private void Update()
        {
            // Uses wall-clock DateTime rather than Unity time, so the 150 ms delay ignores
            // Time.timeScale; a Switch inside that window clears _isTrySlowed and the slow never
            // happens.
            if (_isTrySlowed && ((DateTime.Now - TryStartSlowedTime) > TimeSpan.FromMilliseconds(150)))
            {
                Slow();
                _isTrySlowed = false;
            }
        }

        public void TrySlowed()
        {
            if (IsContolIgnore)
                return;

            TryStartSlowedTime = DateTime.Now;
            _isTrySlowed = true;
        }

        public void Slow()
        {
            _isSlowed = true;
            // Saves the drag before tripling it, e.g. a drag of 1 becomes 3 and UnSlowed later
            // restores 1.
            _lastDrag = _rigidbody.drag;
            _rigidbody.drag *= 3;
            _rigidbody.AddForce(Vector2.up * SlowMultipler);
            HeroSpriteStateManagerComponent.SetState(HeroSpriteStateManagerComponent.HeroSpriteState.SlowDown);
        }

        public void UnSlowed()
        {
            // Runs even when no slow-down is active; Switch calls it whenever control is ignored.
            _rigidbody.drag = _lastDrag;
            _isSlowed = false;
            HeroSpriteStateManagerComponent.SetState(HeroSpriteStateManagerComponent.HeroSpriteState.Normal);
        }

        public void Switch()
        {
            if (IsContolIgnore)
            {
                _isTrySlowed = false;
                UnSlowed();
                return;
            }

            _isTrySlowed = false;

            if (_isSlowed)
            {
                UnSlowed();
                return;
            }

            // Position values other than Left and Rigth do nothing.
            switch (CurrentPosition)
            {
                case Position.Left:
                    JumpRigth();
                    break;

                case Position.Rigth:
                    JumpLeft();
                    break;
            }
        }

        public void JumpLeft()
        {
            if (_isJump)
                return;
            // An impulse opposite to the current horizontal velocity, which removes it when the
            // mass is 1, so each jump starts without sideways drift.
            _rigidbody.AddForce(-new Vector2(_rigidbody.velocity.x, 0), ForceMode2D.Impulse);
            _rigidbody.AddForce(new Vector2(-1, 0.6f)*Multipler);
            _isJump = true;
            CurrentPosition = Position.Left;
            HeroSpriteStateManagerComponent.SetDirection(HeroSpriteStateManagerComponent.HeroSpriteDirection.ToLeft);
            HeroSpriteStateManagerComponent.SetState(HeroSpriteStateManagerComponent.HeroSpriteState.Jump);
        }

        public void JumpRigth()
        {
            if (_isJump)
                return;
            _rigidbody.AddForce(-new Vector2(_rigidbody.velocity.x, 0), ForceMode2D.Impulse);
            _rigidbody.AddForce(new Vector2(1, 0.6f)*Multipler);

            _isJump = true;
            CurrentPosition = Position.Rigth;
            HeroSpriteStateManagerComponent.SetDirection(HeroSpriteStateManagerComponent.HeroSpriteDirection.ToRigth);
            HeroSpriteStateManagerComponent.SetState(HeroSpriteStateManagerComponent.HeroSpriteState.Jump);
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            // Achievements see every touched tag before the case handling below.
            AchievenetsManagerComponent.PlayerTouch(collision.gameObject.tag);
            switch (collision.gameObject.tag)
            {
                case "Wall":
                    if (_isJump)
                    {
                        AchievenetsManagerComponent.OnHeroOnWall();
                        HeroSpriteStateManagerComponent.SetState(HeroSpriteStateManagerComponent.HeroSpriteState.PunchOnWall);
                        // After hitting the wall it jumped toward, the sprite faces away from it:
                        // a Left wall leaves it facing right.
                        switch (CurrentPosition)
                        {
                            case Position.Left:
                                HeroSpriteStateManagerComponent.SpriteDirection = HeroSpriteStateManagerComponent.HeroSpriteDirection.ToRigth;
                                break;

                            case Position.Rigth:
                                HeroSpriteStateManagerComponent.SpriteDirection = HeroSpriteStateManagerComponent.HeroSpriteDirection.ToLeft;
                                break;
                        }
                    }
                    Sound.PlaySound(SoundUtil.GetRandomStickyHitSound());

                    // Uses the facing just set above, at the first contact point.
                    EffectManager.Instance.AddHeroWallSplashEffect(collision.contacts.First().point, HeroSpriteStateManagerComponent.SpriteDirection);
                    // Walls are the only contact that clears _isJump, so they are the only landing
                    // that re-enables jumping.
                    _isJump = false;
                    break;

                case "Toxic":
                    StartCoroutine(DieHeroAsync(collision.contacts.First().point));
                    break;

                case "TopPanel":
                    IsContolIgnore = true;
                    break;

                case "Bubble":
                    // Assumes every Bubble-tagged object carries a BubbleComponentAbstract.
                    if (collision.gameObject.GetComponent<BubbleComponentAbstract>().IsUnFreeze())
                    {
                        Sound.PlaySound(SoundTheme.HitToxicBubble);
                        if (!_isPulse)
                        {
                            DeckHeart(collision.contacts.First().point);
                            StartPulse();
                        }
                    }
                    else
                    {
                        AchievenetsManagerComponent.SmashIceBall();
                        Sound.PlaySound(SoundTheme.CrashBubbleIce);
                    }

                    break;
            }
        }

        private void StartPulse()
        {
            _isPulse = true;
            StartCoroutine(PulseAsync());
        }

        private IEnumerator PulseAsync()
        {
            HeroSpriteStateManagerComponent.Pulse();
            yield return new WaitForSeconds(DifficultiesUtil.GetHeroPulseTime());
            _isPulse = false;
            HeroSpriteStateManagerComponent.UnPulse();
        }

        private void DeckHeart(Vector3 collisionPostion)
        {
            CameraEffectManagerComponent.Instance.ShowEffect(CameraEffect.ToxicSplash);
            // With one heart left, the death coroutine runs up to its first yield at once and sets
            // Hearts to 0; the clamp below then gives max(0 - 1, 0) = 0.
            if (HeartsContainerComponent.Instance.Hearts == 1)
                StartCoroutine(DieHeroAsync(collisionPostion));

            HeartsContainerComponent.Instance.Hearts = Mathf.Clamp(HeartsContainerComponent.Instance.Hearts - 1, 0, 3);
        }

        private void OnCollisionExit2D(Collision2D collision)
        {
            switch (collision.gameObject.tag)
            {
                case "TopPanel":
                    IsContolIgnore = false;
                    break;
            }
        }

        private IEnumerator DieHeroAsync(Vector3 splashPosition)
        {
            // Guards against overlapping deaths, e.g. a toxic hit and the last bubble hit in the
            // same frame.
            if (IsDies)
                yield break;
            IsDies = true;
            Sound.PlaySound(SoundTheme.Death);
            EffectManager.Instance.AddToxicSpalshEffect(splashPosition);
            HeartsContainerComponent.Instance.Hearts = 0;
            yield return new WaitForSeconds(0.075f);
            EffectManager.Instance.AddHeroToxicDieEffect(gameObject.transform.position);
            // Moved far away rather than deactivated, because deactivating the GameObject would
            // stop this coroutine before OnHeroDie fires.
            gameObject.transform.position = new Vector3(1000f, 1000f, 1000f);
            Util.PreferencesUtil.Preferences.DieCount++;

            AchievenetsManagerComponent.OnHeroDie();

            yield return new WaitForSeconds(2f);
            if (OnHeroDie != null)
                OnHeroDie.Invoke();
        }

        /// <summary>
        /// Hides the hero for RestartDelay, then returns it to the spawn point saved in Start,
        /// facing right, with the default position and IsDies cleared; hearts and _isJump are left
        /// unchanged.
        /// </summary>
        private IEnumerator RestartHero()
        {
            gameObject.transform.position = new Vector3(1000f, 1000f, 1000f);
            yield return new WaitForSeconds(RestartDelay);
            gameObject.transform.position = _startPosition;
            HeroSpriteStateManagerComponent.SetDirection(HeroSpriteStateManagerComponent.HeroSpriteDirection.ToRigth);
            CurrentPosition = DefaultPosition;
            IsDies = false;
        }

        private void OnDestroy()
        {
            Instace = null;
        }
    }
}
