/*
 * A heart bonus that drifts side to side inside its patrol area and, after a delay, also rises
 * until it leaves. Two coroutines started in Start tick every 0.05 s, and both write
 * targetPosition before MovePosition, so the horizontal and vertical motion combine. Each loop
 * ends once Rigidbody2D has been destroyed. Once active, touching the player restores a heart and
 * removes the bonus, while reaching the top panel just plays the death animation.
 */
using System.Collections;
using Syvitix.Assets.Code.Component.GameScene.AchieventsManager;
using Syvitix.Assets.Code.Component.SharedUi.Hearts;
using Syvitix.Assets.Code.Component.SoundManager;
using UnityEngine;

namespace Syvitix.Assets.Code.Component.GameScene.Bonus
{
    
    public class BonusHeart : BonusAbstract
    {
        public GameObject HeartDiePrefab;
        public Animator Animator;
        public ParticleSystem ParticleSystem;
        private const string AnimatorDieKey = "Die";

        float maxX;
        float minX;

        public Rigidbody2D Rigidbody2D;
        public Collider2D Collider2D;

        private const float LeaveWaitTime = 5f;

        private Vector2 targetPosition;

        float speedY = 0;

        float speed = 0.01f;

        float speedStep = 0.01f;

        float maxSpeed = 0.05f;

        private float speedMult = 1f;

        void Start()
        {
            // Bounds come from the area's width and pivot: a width of 4 with pivot 0.5 gives minX
            // -2 and maxX 2.
            maxX = PatrolArea.rect.width - PatrolArea.rect.width * PatrolArea.pivot.x;
            minX = -PatrolArea.rect.width * PatrolArea.pivot.x;

            StartCoroutine(MoveAsync());
            StartCoroutine(LeaveAsync());
        }

        IEnumerator LeaveAsync()
        {
            yield return new WaitForSeconds(LeaveWaitTime);

            while (Rigidbody2D != null)
            {
                yield return new WaitForSeconds(0.05f);

                if (Rigidbody2D == null)
                    yield break;

                // Vertical speed grows by 0.01 per tick up to 0.05, reaching the cap after five
                // ticks.
                speedY += speedStep;
                speedY = Mathf.Clamp(speedY, 0, maxSpeed);

                var rbPosition = Rigidbody2D.position;
                var newY = rbPosition.y + speedY;

                // Builds on the drift's latest target, which may not be applied yet this frame.
                targetPosition = new Vector2(targetPosition.x, newY);
                Rigidbody2D.MovePosition(targetPosition); 
            }
        }

        IEnumerator MoveAsync()
        {
            while (Rigidbody2D != null)
            {
                yield return new WaitForSeconds(0.05f);

                if (Rigidbody2D == null)
                    yield break;

                // Lerping toward speed plus a step at 0.02 adds only 0.0002 per tick in the
                // current direction, so 0.01 becomes 0.0102.
                speed = Mathf.Lerp(speed, speed + speedStep * speedMult, 0.02f);

                var rbPosition = Rigidbody2D.position;
                float newX = Mathf.Clamp(rbPosition.x + speed, minX, maxX);

                // Within 0.05 of the edge it is heading for, the direction flips and speed
                // restarts at 0, so the next tick after turning back from maxX moves by -0.0002.
                if ((newX > maxX - 0.05f && speedMult > 0) ||
                    (newX < minX + 0.05f && speedMult < 0))
                {
                    speedMult *= -1;
                    speed = 0;
                }

                // Once rising, builds on the rise's latest target, which may not be applied yet.
                targetPosition = new Vector2(newX, speedY > 0 ? targetPosition.y : Rigidbody2D.position.y);

                Rigidbody2D.MovePosition(targetPosition); 
            }
        }

        public override void OnCollisionEnter2D(Collision2D coll)
        {
            // Collisions are ignored until SetActive has been called.
            if (!IsActive)
                return;
            
            if (coll.gameObject.tag == "Player")
                CollisionWithPlayer(coll);
            if (coll.gameObject.tag == "TopPanel")
            {
                StartCoroutine(PlayDieAnimation());
                var emision = ParticleSystem.emission;
                emision.enabled = false;
            }
        }

        public override Rigidbody2D GetRigidbody2D()
        {
            return Rigidbody2D;
        }

        void CollisionWithPlayer(Collision2D coll)
        {
            // No heart is granted while the hero is dying.
            if (Assets.Code.Hero.Instace.IsDies)
                return;

            Sound.PlaySound(SoundTheme.EatHeart);

            // Checked before the increment, so a pickup at full health counts as a bonus but not
            // as a recovery.
            if (HeartsContainerComponent.Instance.Hearts < 3)
                AchievenetsManagerComponent.HeartRecover();

            AchievenetsManagerComponent.GetABonus(BonusType.Heart);

            // Increment hearts on living
            HeartsContainerComponent.Instance.Hearts = Mathf.Clamp(HeartsContainerComponent.Instance.Hearts + 1, 0, 3);

            // Invoke the event to do some features on this event
            if (OnCollisionWithPlayerEvent != null)
                OnCollisionWithPlayerEvent.Invoke();

            // Remove it from game
            Destroy(Collider2D);
            // Destroying the rigidbody also ends both movement coroutines at their next null
            // check.
            Destroy(Rigidbody2D);

            // Play animation 
            StartCoroutine(PlayDieAnimation());
            var emition = ParticleSystem.emission;
            emition.enabled = false;
        }

        IEnumerator PlayDieAnimation()
        {
            Animator.SetTrigger(AnimatorDieKey);

            yield return new WaitForSeconds(1f);

            // Removes the parent object, taking the heart and anything else under it along with
            // it.
            DestroyImmediate(gameObject.transform.parent.gameObject);
        }
    }
}
