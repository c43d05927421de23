/*
 * Drives a small bubble that falls under physics with its horizontal position pinned, can be
 * frozen and unfrozen through its sprite-animation manager, and pops when it hits the top panel or
 * the player. OnEnable resets the death state, collider and body type each time the object is
 * activated. It relies on Awake, which Unity runs first, having cached the collider and rigidbody.
 * Freeze stores the gravity scale and zeroes motion, and UnFreeze waits for the unfreeze animation
 * before restoring that scale. After a pop, OnBlowComplete passes the object to
 * BuublePoolComponet.Destroy.
 */
using System.Collections;
using Syvitix.Assets.Code.Component.GameScene.FlyingText;
using Syvitix.Assets.Code.Component.SharedUi.ScoreCounter;
using UnityEngine;

namespace Syvitix.Assets.Code.Component.GameScene.Bubble
{
    public class BuubleSmallComponent : BubbleComponentAbstract
    {
        private Rigidbody2D _rigidbody2D;
        private Collider2D _collider2D;
        private float _gravityScaleBeforeFreeze;

        public const int FreezeBonus = 1;

        private void Awake()
        {
            _collider2D = GetComponent<Collider2D>();
            _rigidbody2D = GetComponent<Rigidbody2D>();
        }

        private void OnEnable()
        {
            IsDie = false;
            _collider2D.enabled = true;
            _rigidbody2D.bodyType = RigidbodyType2D.Dynamic;
            BubbleSpriteAnimationManagerComponent.Reset();
        }

        private void Start()
        {
            // XPosition is taken once, in Start, and Update then holds the bubble at that x every
            // frame, so any horizontal push from collisions is undone.
            XPosition = _rigidbody2D.position.x;
        }

        private void Update()
        {
            if (_rigidbody2D != null)
            {
                _rigidbody2D.position = new Vector2(XPosition, _rigidbody2D.position.y);
            }
            else
            {
                transform.position = new Vector3(XPosition, YPosition);
            }
        }

        public override void Freeze()
        {
            lock (_rigidbody2D)
            {
                if (_rigidbody2D == null)
                {
                    return;
                }

                // The scale is saved only when not already frozen. A second Freeze would otherwise
                // overwrite the saved value with the 0 set below, and unfreezing would then leave
                // the bubble without gravity.
                if (!BubbleSpriteAnimationManagerComponent.IsFreeze)
                {
                    _gravityScaleBeforeFreeze = _rigidbody2D.gravityScale;
                }

                BubbleSpriteAnimationManagerComponent.Freeze();
                _rigidbody2D.gravityScale = 0;
                _rigidbody2D.velocity = Vector2.zero;
            }
        }

        public override IEnumerator UnFreeze()
        {
            yield return StartCoroutine(UnFreezeAsync());
        }

        private IEnumerator UnFreezeAsync()
        {
            // Gravity comes back only after the unfreeze animation coroutine finishes, so the
            // bubble stays still while it plays.
            yield return StartCoroutine(BubbleSpriteAnimationManagerComponent.StartUnFreeze());
            if (_rigidbody2D == null)
            {
                yield break;
            }

            _rigidbody2D.gravityScale = _gravityScaleBeforeFreeze;
        }

        public override void OnCollisionEnter2D(Collision2D collision)
        {
            switch (collision.gameObject.tag)
            {
                case "TopPanel":
                case "Player":
                    lock (_rigidbody2D)
                    {
                        StartCoroutine(DieCheckCoroutine());
                        BubbleSpriteAnimationManagerComponent.Blow();
                        IsDie = true;
                        YPosition = _rigidbody2D.position.y;
                        // The body is stopped, made static and its collider disabled, so the
                        // popping bubble neither falls nor collides again while the blow animation
                        // plays.
                        _rigidbody2D.velocity = Vector2.zero;
                        _collider2D.enabled = false;
                        _rigidbody2D.bodyType = RigidbodyType2D.Static;
                        CreateDieParticle();

                        // The FreezeBonus of 1 point and its flying text are given only when the
                        // animation manager does not report the unfreeze state.
                        if (!IsUnFreeze())
                        {
                            ScoreCounterComponent.Instance.CurrentScore += FreezeBonus;
                            FlyingTextManager.Instance.ShowCountFlying(FreezeBonus, gameObject.transform.position);
                        }
                    }
                    break;
            }
        }

        private IEnumerator DieCheckCoroutine()
        {
            // Triggers Blow a second time, 1.5 seconds after the pop.
            yield return new WaitForSeconds(1.5f);
            BubbleSpriteAnimationManagerComponent.Blow();
        }

        public override void OnBlowComplete()
        {
            BuublePoolComponet.Instance.Destroy(gameObject, BuubleName.Small);
        }

        public override bool IsFreeze()
        {
            return BubbleSpriteAnimationManagerComponent.IsFreeze;
        }

        public override bool IsUnFreeze()
        {
            return BubbleSpriteAnimationManagerComponent.IsUnfreeze;
        }
    }
}
