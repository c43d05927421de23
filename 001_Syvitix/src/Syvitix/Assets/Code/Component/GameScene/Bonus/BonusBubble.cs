/*
 * Bubble bonuses that rise on a rigidbody locked to one x and burst on touching the player or the
 * top panel. The base Update pins the body to XPosition each frame, and once a collision has
 * destroyed the body it pins the transform to the recorded stop point. Freeze and Greedy share the
 * same burst steps (stop, remove physics, spawn a particle, start the blow animation). They differ
 * only in the bonus manager call, which is made only when the player was hit.
 */
using Syvitix.Assets.Code.Component.GameScene.Bubble;
using Syvitix.Assets.Code.Component.GameScene.BonusesManager;
using Syvitix.Assets.Code.Util.Tag;
using UnityEngine;

namespace Syvitix.Assets.Code.Component.GameScene.Bonus
{
    public abstract class BonusBubbleBase : BonusAbstract
    {
        public BubbleSpriteAnimationManagerComponent BubbleSpriteAnimationManagerComponent;

        public GameObject ParticleContainer;

        protected Rigidbody2D _rigidbody2D;

        /// <summary>
        /// X is fixed at Start or via SetXPosition; Y is set only at the moment of bursting.
        /// </summary>
        protected float XPosition;
        protected float YPosition;

        public void SetXPosition(float value)
        {
            XPosition = value;
        }

        public GameObject DieParticlePrefab;

        public abstract void OnBlowComplete();

        // Place rigidbody to right position
        private void Update()
        {
            // Only x is overwritten, so the body can still move vertically but never drifts
            // sideways.
            if (_rigidbody2D != null)
                _rigidbody2D.position = new Vector2(XPosition, _rigidbody2D.position.y);
            else
                transform.position = new Vector3(XPosition, YPosition);
        }
    }

    public class BonusFreezeBubble : BonusBubbleBase
    {
        void Start()
        {
            _rigidbody2D = GetComponent<Rigidbody2D>();

            // remember x position if player carry bonus to up
            XPosition = _rigidbody2D.position.x;
        }

        public override void OnCollisionEnter2D(Collision2D collision)
        {
            switch (collision.gameObject.tag)
            {
                case "TopPanel":
                case "Player":
                    // The stop position must be read before the rigidbody is destroyed, since
                    // Update then switches to placing the transform at (XPosition, YPosition).
                    YPosition = _rigidbody2D.position.y;

                    _rigidbody2D.velocity = Vector2.zero;
                    // Removing the collider prevents a second burst from later contacts.
                    Destroy(GetComponent<Collider2D>());
                    Destroy(_rigidbody2D);
                    
                    CreateDieParticle();

                    BubbleSpriteAnimationManagerComponent.Blow();

                    // A top-panel hit bursts the bubble without granting the freeze.
                    if (collision.gameObject.tag == TagEnumExtensions.GetKey(Tag.Player))
                        BonusManagerComponent.Instance.Freeze();

                    break;
            }

        }

        public override Rigidbody2D GetRigidbody2D()
        {
            return _rigidbody2D;
        }

        void CreateDieParticle()
        {
            var obj = Instantiate(DieParticlePrefab);

            // Without an assigned container the particle goes under the bubble's parent, so it
            // survives the bubble being destroyed.
            if (ParticleContainer == null)
                ParticleContainer = transform.parent.gameObject;

            // Parenting with worldPositionStays false and then setting the world position places
            // the particle exactly at the burst point.
            obj.transform.SetParent(ParticleContainer.transform, false);
            obj.transform.position = new Vector3(XPosition, YPosition);
        }

        public override void OnBlowComplete()
        {
            Destroy(gameObject);
        }
    }

    public class BonusGreedyBubble : BonusBubbleBase
    {
        void Start()
        {
            _rigidbody2D = GetComponent<Rigidbody2D>();

            // remember x position if player carry bonus to up
            XPosition = _rigidbody2D.position.x;
        }

        public override void OnCollisionEnter2D(Collision2D collision)
        {
            switch (collision.gameObject.tag)
            {
                case "TopPanel":
                case "Player":
                    YPosition = _rigidbody2D.position.y;
                    _rigidbody2D.velocity = Vector2.zero;
                    Destroy(GetComponent<Collider2D>());
                    Destroy(_rigidbody2D);

                    CreateDieParticle();

                    BubbleSpriteAnimationManagerComponent.Blow();

                    // Same player check as the freeze bubble, done here with CompareTag.
                    if (collision.gameObject.CompareTag(TagEnumExtensions.GetKey(Tag.Player)))
                        BonusManagerComponent.Instance.Greedy();

                    break;
            }

        }

        public override Rigidbody2D GetRigidbody2D()
        {
            return _rigidbody2D; ;
        }

        void CreateDieParticle()
        {
            var obj = Instantiate(DieParticlePrefab);

            if (ParticleContainer == null)
                ParticleContainer = transform.parent.gameObject;

            obj.transform.SetParent(ParticleContainer.transform, false);
            obj.transform.position = new Vector3(XPosition, YPosition);
        }

        public override void OnBlowComplete()
        {
            Destroy(gameObject);
        }
    }
}
