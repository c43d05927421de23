/*
 * Behaviour of the middle bubble. It rises with a locked x, can be frozen and thawed, and blows up
 * on touching the top panel or the player. When it dies while not fully thawed, it is worth
 * FreezeBonus points. OnBlowComplete returns it to the pool under the Standart name.
 */
using System.Collections;
using Syvitix.Assets.Code.Component.GameScene.FlyingText;
using Syvitix.Assets.Code.Component.SharedUi.ScoreCounter;
using UnityEngine;

namespace Syvitix.Assets.Code.Component.GameScene.Bubble
{
    public class BuubleMiddleComponent : BubbleComponentAbstract
    {
		public const int FreezeBonus = 2;
		
		private Rigidbody2D _rigidbody2D;
		private Collider2D _collider2D;

        /// <summary>
        /// This stores the gravity in effect before the first freeze, for UnFreezeAsync to restore.
        /// </summary>
        private float _gravityScaleBeforeFreeze;

        private void Awake()
        {
			_collider2D = GetComponent<Collider2D>();
			_rigidbody2D = GetComponent<Rigidbody2D>();
        }

        /// <summary>
        /// Pooled reuse re-enables the object, so the death state is undone here.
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
			// This captures the spawn x; Update holds the body to it.
			XPosition = _rigidbody2D.position.x;
        }

        private void Update()
        {
            if (_rigidbody2D != null)
            {
                // This overwrites any sideways drift each frame; only y changes.
                _rigidbody2D.position = new Vector2(XPosition, _rigidbody2D.position.y);
            }
            else
            {
                transform.position = new Vector3(XPosition, YPosition);
            }
        }

        public override void Freeze()
        {
            if (_rigidbody2D == null)
            {
                return;
            }
			
            lock (_rigidbody2D)
            {
                // Gravity is saved only on the first freeze, so freezing twice still restores the
                // original gravity rather than 0.
                if (!BubbleSpriteAnimationManagerComponent.IsFreeze)
                {
                    _gravityScaleBeforeFreeze = _rigidbody2D.gravityScale;
                }

                BubbleSpriteAnimationManagerComponent.Freeze();

                // Zero gravity and velocity hold the bubble in place while frozen.
                _rigidbody2D.gravityScale = 0;
                _rigidbody2D.velocity = Vector2.zero;
            }
        }

        public override bool IsUnFreeze()
        {
            return BubbleSpriteAnimationManagerComponent.IsUnfreeze;
        }

	    public override IEnumerator UnFreeze()
        {
			yield return StartCoroutine(UnFreezeAsync());
        }

		private IEnumerator UnFreezeAsync()
		{
			// This resumes once the animation manager's IsFreeze clears, which happens no later
			// than its 2.1 s forced exit.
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
                        // If the first Blow trigger does not finish the animation, it fires once
                        // more after 1.5 s.
                        StartCoroutine(DieCheckCoroutine());
                        BubbleSpriteAnimationManagerComponent.Blow();

                        IsDie = true;

				        // This saves the height for the death particle before the body becomes
				        // static.
				        YPosition = _rigidbody2D.position.y;

                        _rigidbody2D.velocity = Vector2.zero;
                        // With the collider off and the body static, repeated contacts cannot kill
                        // the bubble twice.
                        _collider2D.enabled = false;
                        _rigidbody2D.bodyType = RigidbodyType2D.Static;
                        CreateDieParticle();

                        // A hit while not fully thawed adds 2 points, for example 10 becomes 12.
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
            // This hands the object back to the pool as a Standart bubble.
            BuublePoolComponet.Instance.Destroy(gameObject, BuubleName.Standart);
        }

        public override bool IsFreeze()
        {
            return BubbleSpriteAnimationManagerComponent.IsFreeze;
        }
    }
}
