/*
 * Behaviour of the big bubble, which floats with its x locked and, on hitting the top panel or
 * player, blows up and returns to the pool. When it dies while not fully thawed, it awards
 * FreezeBonus points. Freeze zeroes its gravity and velocity, and UnFreeze restores the saved
 * gravity once the animation manager reports the thaw.
 */
using System.Collections;
using Syvitix.Assets.Code.Component.GameScene.FlyingText;
using Syvitix.Assets.Code.Component.SharedUi.ScoreCounter;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Syvitix.Assets.Code.Component.GameScene.Bubble
{
    public class BuubleBigComponent : BubbleComponentAbstract
    {
		public const int FreezeBonus = 3;

		private Rigidbody2D _rigidbody2D;
		private Collider2D _collider2D;

        /// <summary>
        /// This holds the gravity to restore after a thaw.
        /// </summary>
        private float _gravityScaleBeforeFreeze;

        private void Awake()
        {
			_collider2D = GetComponent<Collider2D>();
			_rigidbody2D = GetComponent<Rigidbody2D>();
        }

        /// <summary>
        /// OnEnable resets the death state, so a bubble taken from the pool behaves as new.
        /// </summary>
        private void OnEnable()
		{
			IsDie = false;
			_collider2D.enabled = true;
			_rigidbody2D.bodyType = RigidbodyType2D.Dynamic;
            BubbleSpriteAnimationManagerComponent.Reset();
        }

        private void Start()
        {
			XPosition = _rigidbody2D.position.x;
        }

        private void Update()
        {
            if (_rigidbody2D != null)
            {
                // Every frame the body is pinned back to XPosition, so only vertical motion
                // survives.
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

                // Gravity is saved only when not already frozen, so a second freeze does not
                // record 0 as the value to restore.
                if (!BubbleSpriteAnimationManagerComponent.IsFreeze)
                {
                    _gravityScaleBeforeFreeze = _rigidbody2D.gravityScale;
                }

                BubbleSpriteAnimationManagerComponent.Freeze();

                _rigidbody2D.gravityScale = 0;
                _rigidbody2D.velocity = Vector2.zero;
            }
        }

	    public override bool IsFreeze()
	    {
		    return BubbleSpriteAnimationManagerComponent.IsFreeze;
	    }

	    public override IEnumerator UnFreeze()
        {
			// This waits until the animation manager's IsFreeze clears, which happens at the
			// latest when the 2.1 s forced exit runs.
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
                {
                    lock (_rigidbody2D)
                    {
                        // The delayed Blow fires the trigger again after 1.5 s.
                        StartCoroutine(DieCheckCoroutine());
                        BubbleSpriteAnimationManagerComponent.Blow();

                        IsDie = true;

				        // This records the height for the death particle, since Update will stop
				        // reading the body.
				        YPosition = _rigidbody2D.position.y;

                        _rigidbody2D.velocity = Vector2.zero;
                        // Disabling the collider and making the body static stops further
                        // collisions from running this block again.
                        _collider2D.enabled = false;
                        _rigidbody2D.bodyType = RigidbodyType2D.Static;
                        CreateDieParticle();

                        // Dying while not fully thawed adds 3 points, so a score of 10 becomes 13.
                        if (!IsUnFreeze())
                        {
                            ScoreCounterComponent.Instance.CurrentScore = ScoreCounterComponent.Instance.CurrentScore + FreezeBonus;

                            FlyingTextManager.Instance.ShowCountFlying(FreezeBonus, gameObject.transform.position);
                        }
                    }

                    break;
                }
            }
        }

        private IEnumerator DieCheckCoroutine()
        {
            yield return new WaitForSeconds(1.5f);
            
            BubbleSpriteAnimationManagerComponent.Blow();
        }

        public override void OnBlowComplete()
        {
            // This returns the object to the pool under the Big name.
            BuublePoolComponet.Instance.Destroy(gameObject, BuubleName.Big);
        }

        public override bool IsUnFreeze()
        {
            return BubbleSpriteAnimationManagerComponent.IsUnfreeze;
        }
    }
}
