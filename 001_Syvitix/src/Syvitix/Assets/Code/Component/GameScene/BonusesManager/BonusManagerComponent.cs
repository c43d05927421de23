/*
 * Spawns bonus pickups on a timer and applies the freeze and greedy bonus effects. Each fixed
 * step, FixedUpdate looks for a BonusType that reports it is ready and has not been started yet.
 * It starts one endless GenerateBonus loop for the matching BonusesInGame entry. Each pass of that
 * loop calls InitBonus, which places a new bonus at a random point in its generation rect and
 * switches it on at the end of the frame. Freeze and Greedy are the effects applied when such
 * bonuses are collected.
 */
using System.Collections;
using System.Collections.Generic;
using Syvitix.Assets.Code.Component.GameScene.Bonus;
using Syvitix.Assets.Code.Component.GameScene.Bubble;
using Syvitix.Assets.Code.Component.GameScene.FliesManager;
using Syvitix.Assets.Code.Component.MainScene.CameraEffectManager;
using Syvitix.Assets.Code.Component.SoundManager;
using Syvitix.Assets.Code.Util.Difficulties;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Syvitix.Assets.Code.Component.GameScene.BonusesManager
{
    public class BonusManagerComponent : MonoBehaviour
    {
        public GameObject BonusContainer;
        public GameObject ParticleContainer;
        public List<BonusGame> BonusesInGame;
        public BubbleManagerComponent BubbleManagerComponent;

        private readonly List<BonusType> _startedBonusGameSet = new List<BonusType>();
        public static BonusManagerComponent Instance { get; private set; }

		private void Start()
        {
            Instance = this;
			// DestroyImmediate is required here because Destroy is deferred to the end of the
			// frame, so childCount would never drop and this loop would not end.
			while (BonusContainer.transform.childCount > 0)
			{
				DestroyImmediate(BonusContainer.transform.GetChild(0).gameObject);
			}
        }

        private void FixedUpdate()
        {
            var bonusGameList = BonusGameExtension.GetBonusGameList();
            for (var i = 0; i < bonusGameList.Count; i++)
            {
                var bonusType = bonusGameList[i];
				// Types are only ever added to this list, so each type gets at most one generator.
				if (IsContains(_startedBonusGameSet, bonusType))
				{
					continue;
				}

                if (!bonusType.IsReadyToStartGenerateBonus()) continue;

                // The type is marked before the prefab lookup, so a type with no matching
                // BonusesInGame entry stays marked and never gets a generator.
                _startedBonusGameSet.Add(bonusType);
				
                for (var ii = 0; ii < BonusesInGame.Count; ii++)
                {
                    if (BonusesInGame[ii].BonusType != bonusType) continue;
                    
					StartCoroutine(GenerateBonus(BonusesInGame[ii]));

					// Returning ends the step, so at most one generator starts per fixed step and
					// other ready types wait for later steps.
					return;
                }
            }
        }

		private static bool IsContains(List<BonusType> bonuses, BonusType bonusType)
		{
			for (var index = 0; index < bonuses.Count; index++)
			{
				var b = bonuses[index];
				if (b == bonusType)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// The first bonus appears after one delay and another after each further delay, for the
		/// life of this component; GetBonusDelay is read again on every pass.
		/// </summary>
		private IEnumerator GenerateBonus(BonusGame bonusGame)
		{
			if (bonusGame == null)
			{
				yield break;
			}

			yield return new WaitForSeconds(bonusGame.BonusType.GetBonusDelay());

			while (true)
			{
				InitBonus(bonusGame);

				yield return new WaitForSeconds(bonusGame.BonusType.GetBonusDelay());
			}
		}

		private void InitBonus(BonusGame bonusGame)
        {
	        var rectTransformForGenerate = bonusGame.RectTransformForGenerate;
	        
	        var bonusObj = Instantiate(bonusGame.BonusPrefab);
			bonusObj.transform.SetParent(BonusContainer.transform, false);

            // These are the rect's edges around its position, shifted by the pivot: with width
            // 400, pivot.x 0.5 and position.x 100, xMin is -100 and xMax is 300. The y edges come
            // from height in the same way.
            var xMax =
                rectTransformForGenerate.rect.width - rectTransformForGenerate.rect.width * rectTransformForGenerate.pivot.x +
                rectTransformForGenerate.position.x;
            var xMin =
                -rectTransformForGenerate.rect.width * rectTransformForGenerate.pivot.x + rectTransformForGenerate.position.x;
            var yMax =
                rectTransformForGenerate.rect.height - rectTransformForGenerate.rect.height * rectTransformForGenerate.pivot.y +
                rectTransformForGenerate.position.y;
            var yMin =
                -rectTransformForGenerate.rect.height * rectTransformForGenerate.pivot.y +
                rectTransformForGenerate.position.y;

            var bonus = bonusObj.GetComponentInChildren<BonusAbstract>();
            
            // A kinematic body is moved through MovePosition, which the physics step applies; any
            // other bonus has its transform set directly.
            if (bonus.GetRigidbody2D() != null && bonus.GetRigidbody2D().isKinematic) 
            {
                bonus.GetRigidbody2D().MovePosition(new Vector2(
	                Random.Range(xMin, xMax),
	                Random.Range(yMin, yMax)));
            }
            else
            {
                bonusObj.transform.position = new Vector3(
	                Random.Range(xMin, xMax),
	                Random.Range(yMin, yMax),
	                0);
            }
            
            bonus.PatrolArea = rectTransformForGenerate;

            StartCoroutine(ActiveteBonus(bonus));
        }

        /// <summary>
        /// Subscribing and activating wait until the end of the frame in which the bonus was
        /// created and placed.
        /// </summary>
        private IEnumerator ActiveteBonus(BonusAbstract bonus)
        {
            yield return new WaitForEndOfFrame();
            
            bonus.OnCollisionWithPlayerEvent.AddListener(OnBonusCollideWithPlayer);
            
            bonus.SetActive();
        }

        private void OnBonusCollideWithPlayer()
        {
        }

		public void Freeze()
		{
			Sound.PlaySound(SoundTheme.BonusFreeze);
			BubbleManagerComponent.Freeze(DifficultiesUtil.GetBuubleFreezeTime());
		}

		public void Greedy()
		{
			Sound.PlaySound(SoundTheme.BonusGreedy);
			StartCoroutine(GreedyAsync());
		}

		private IEnumerator GreedyAsync()
		{
			if (FliesManagerComponent.Instance == null)
			{
				yield break;
			}

			CameraEffectManagerComponent.Instance.ShowEffect(CameraEffect.Greedy);

			FliesManagerComponent.Instance.AddBonusGreedyFlies();

			// The effect starts hiding this long before the bonus ends: with a greedy time of 10
			// s, hiding starts at 7.8 s and the extra flies are removed at 10 s.
			var cameraGreedyHideEffectTime = 2.2f;

			yield return new WaitForSeconds(DifficultiesUtil.GetGreedyBonusTime() - cameraGreedyHideEffectTime);

			CameraEffectManagerComponent.Instance.HideEffect(CameraEffect.Greedy);

			yield return new WaitForSeconds(cameraGreedyHideEffectTime);

			// The flies manager is checked again because it can be destroyed during the waits.
			if (FliesManagerComponent.Instance == null)
			{
				yield break;
			}
			FliesManagerComponent.Instance.RemoveBonusGreedFiles();
		}
	}
}
