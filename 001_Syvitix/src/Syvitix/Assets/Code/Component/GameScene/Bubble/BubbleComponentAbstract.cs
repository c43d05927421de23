/*
 * Base for bubble kinds, holding the shared death-particle and gravity helpers plus the freeze,
 * thaw, collision and blow hooks each kind implements.
 */
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Syvitix.Assets.Code.Component.GameScene.Bubble
{
    public abstract class BubbleComponentAbstract : MonoBehaviour
    {
        public BubbleSpriteAnimationManagerComponent BubbleSpriteAnimationManagerComponent;
        
        public GameObject ParticleContainer;
        public GameObject DieInFreezeParticlesPrefab;
        public GameObject DieParticlePrefab;
        
        /// <summary>
        /// The fixed x the subclass pins the bubble to; YPosition is the height recorded for the
        /// death particle.
        /// </summary>
        protected float XPosition;
        protected float YPosition;
        
		public bool IsDie;

        public void SetXPosition(float value)
        {
            XPosition = value;
        }

        public void OnCreteComplite()
        {
        }

		protected void CreateDieParticle()
        {
            // A bubble that is not fully thawed, even one partway through unfreezing, gets the
            // freeze variant of the death particle.
            var buubleDieParticlePrefab = IsUnFreeze() ? DieParticlePrefab : DieInFreezeParticlesPrefab;
            var buubleDieParticle = Instantiate(buubleDieParticlePrefab);
            buubleDieParticle.transform.SetParent(ParticleContainer.transform, false);
            buubleDieParticle.transform.position = new Vector3(XPosition, YPosition);
        }

        /// <summary>
        /// A bubble without a Rigidbody2D silently keeps its gravity.
        /// </summary>
        public void SetGravityScale(float value)
		{
			var rgb2d = GetComponent<Rigidbody2D>();
			
			if (rgb2d == null)
			{
				return;
			}
			
			rgb2d.gravityScale = value;
        }
        
        public abstract void Freeze();

	    public abstract bool IsFreeze();

	    public abstract bool IsUnFreeze();

	    public abstract IEnumerator UnFreeze();
        
        public abstract void OnCollisionEnter2D(Collision2D collision);

        public abstract void OnBlowComplete();
    }
}
