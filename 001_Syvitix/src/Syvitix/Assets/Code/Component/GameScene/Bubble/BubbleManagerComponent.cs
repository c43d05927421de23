/*
 * Spawns bubbles from the bottom edge of this rect on per-type timers and runs the timed freeze of
 * every live bubble. FixedUpdate starts one BubbleCreateAsync loop per bubble type once that type
 * is ready. Each loop calls AddBubble after every delay, taking objects from the bubble pool.
 * Freeze sets IsFreeze, which pauses all spawn loops. It then freezes each child bubble and the
 * walls, waits the freeze time, and thaws them one per frame before clearing IsFreeze.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syvitix.Assets.Code.Component.MainScene.CameraEffectManager;
using Syvitix.Assets.Code.Component.MainScene;
using Syvitix.Assets.Code.Util.Difficulties;
using UnityEngine;

namespace Syvitix.Assets.Code.Component.GameScene.Bubble
{
    public class BubbleManagerComponent : MonoBehaviour
    {
        public List<BuubleGame> BuubleInGames;
        public bool IsFreeze { get; private set; }
        public GameObject ParticleContainer;
		
		/// <summary>
		/// Names only get added here, so each bubble type gets at most one spawn loop.
		/// </summary>
		private readonly List<BuubleName> _createdBuubleGenerateCoroutines = new List<BuubleName>();
		private Coroutine _freezeCoroutine;

        private void Start()
        {
        }

        private void FixedUpdate()
        {
            var buubleNameList = BubbleNameExtensions.GetBubbleNameList();
            for (var i = 0; i < buubleNameList.Count; i++)
            {
                var buuble = buubleNameList[i];
                if (IsContains(_createdBuubleGenerateCoroutines, buuble))
				{
					continue;
				}

                if (!buuble.IsReadyToStartGenerateBubbles()) continue;

                _createdBuubleGenerateCoroutines.Add(buuble);
				
                for (var ii = 0; ii < BuubleInGames.Count; ii++)
                {
                    if (BuubleInGames[ii].BuubleName != buuble) continue;
                    
                    StartCoroutine(BubbleCreateAsync(BuubleInGames[ii]));
                    // Only one new spawn loop starts per fixed step.
                    return;
                }
            }
        }

		private static bool IsContains(List<BuubleName> buubles, BuubleName buubleName)
		{
			for (var index = 0; index < buubles.Count; index++)
			{
				var b = buubles[index];
				if (b == buubleName)
				{
					return true;
				}
			}

			return false;
		}

        private IEnumerator BubbleCreateAsync(BuubleGame buubleGame)
        {
            if (buubleGame == null)
            {
                yield break;
            }

            yield return new WaitForSeconds(buubleGame.BuubleName.GetDelayTimeForBubble());

            while (true)
            {
                if (!IsFreeze)
                {
                    AddBubble(buubleGame);
                }
                else
                {
                    // While frozen, the loop waits until IsFreeze clears instead of spawning. It
                    // then still waits a full delay, so the frozen pass produces no bubble.
                    yield return StartCoroutine(new WaitFreezeCompliteCoroutine(this));
                }

                yield return new WaitForSeconds(buubleGame.BuubleName.GetDelayTimeForBubble());
            }
        }
		
		private void AddBubble(BuubleGame buubleGame)
        {
			var rectTransform = GetComponent<RectTransform>();

			// These are the x edges and bottom edge of this rect relative to its pivot: with width
			// 600 and pivot 0.5, x ranges from -300 to 300.
			var xMax = rectTransform.rect.width - rectTransform.rect.width * rectTransform.pivot.x;
            var xMin = -rectTransform.rect.width * rectTransform.pivot.x;
			var yMin = -rectTransform.rect.height * rectTransform.pivot.y;

            var bubbleObj = BuublePoolComponet.Instance.Create(buubleGame);
			
			bubbleObj.transform.position = new Vector3(Random.Range(xMin, xMax), yMin)
				                                + buubleGame.BubbleCretaeParticleShift;

			bubbleObj.transform.rotation = Quaternion.identity;

			bubbleObj.SetActive(true);

			// Moves the body to the new transform position so the physics position matches the one
			// just set.
			bubbleObj.GetComponent<Rigidbody2D>().MovePosition(bubbleObj.gameObject.transform.position);

			var bubble = bubbleObj.GetComponent<BubbleComponentAbstract>();
			bubble.ParticleContainer = ParticleContainer;
			bubble.SetGravityScale(buubleGame.BuubleName.GetBubbleGravityScale());

			// With worldPositionStays false, the transform keeps its local values under this
			// manager instead of its world position.
			bubbleObj.transform.SetParent(transform, false);

			var createObj = Instantiate(buubleGame.CreateParticles);

			createObj.transform.SetParent(ParticleContainer.transform, false);
			// The shift is applied a second time here, so the spawn particle sits one further
			// shift beyond the bubble.
			createObj.transform.position = bubbleObj.gameObject.transform.position + buubleGame.BubbleCretaeParticleShift;
        }

		public void Freeze(float freezeTime)
		{
			// A later freeze replaces an earlier one, so the earlier one does not thaw it.
			if (_freezeCoroutine != null)
			{
				StopCoroutine(_freezeCoroutine);
			}

			_freezeCoroutine = StartCoroutine(StartFreezeAsync(freezeTime));
		}

		/// <summary>
		/// IsFreeze stays true through the freeze pass, the freeze time and the thaw. The total is
		/// one frame per bubble, plus freezeTime, plus 2.4 s.
		/// </summary>
		private IEnumerator StartFreezeAsync(float freezeTime)
		{
			IsFreeze = true;

			yield return StartCoroutine(FreezeAsync());

			yield return new WaitForSeconds(freezeTime);

			// The thaw runs alongside the fixed 2.4 s wait below and is not awaited.
			StartCoroutine(UnFreezeAsync());

			yield return new WaitForSeconds(2.3999999f);
			
			IsFreeze = false;
		}

		private IEnumerator FreezeAsync()
		{
			CameraEffectManagerComponent.Instance.ShowEffect( CameraEffect.Freeze );

			WallManagerComponent.Instance.Freeze();

			// This takes a snapshot of the current children; no new bubbles spawn meanwhile
			// because IsFreeze is already set.
			var allBubbles = transform.GetComponentsInChildren<BubbleComponentAbstract>();

			foreach (var bubble in allBubbles)
			{
				if (!bubble.IsDie)
				{
					bubble.Freeze();
				}

				// The wait happens for every child, dead or alive, spreading the freeze over
				// frames.
				yield return new WaitForEndOfFrame();
			}
		}

		private IEnumerator UnFreezeAsync()
		{
			BubbleComponentAbstract lastBubble = null;
			IEnumerable<BubbleComponentAbstract> bubbles;

			// The loop below stays outside the try because C# allows no yield return inside a try
			// block that has a catch.
			try
			{
				CameraEffectManagerComponent.Instance.HideEffect(CameraEffect.Freeze);

				WallManagerComponent.Instance.UnFreeze();

				var allBubbles = transform.GetComponentsInChildren<BubbleComponentAbstract>();
				if (allBubbles == null || !allBubbles.Any())
				{
					yield break;
				}

				bubbles = allBubbles.Where(s => !s.IsDie).ToArray();
			}
			catch (System.Exception e)
			{
				Debug.LogError(e);
				throw;
			}

			foreach (var bubble in bubbles)
			{
				// A bubble can die during the frame waits after it was filtered, so it is checked
				// again here.
				if (bubble.IsDie)
				{
					continue;
				}

				lastBubble = bubble;
				StartCoroutine(bubble.UnFreeze());

				yield return new WaitForEndOfFrame();
			}

			// The coroutine finishes only once the last bubble started has thawed; the earlier
			// ones thaw independently.
			if (lastBubble != null && !lastBubble.IsDie && lastBubble.IsFreeze())
			{
				yield return StartCoroutine(lastBubble.UnFreeze());
			}
		}

		private class WaitFreezeCompliteCoroutine : IEnumerator
		{
			public WaitFreezeCompliteCoroutine(BubbleManagerComponent bubbleManagerComponent)
			{
				BubbleManagerComponent = bubbleManagerComponent;
			}

			public BubbleManagerComponent BubbleManagerComponent { get; private set; }

			public bool MoveNext()
			{
				// Current stays null, so Unity resumes it next frame; it keeps yielding while the
				// manager is frozen.
				return BubbleManagerComponent.IsFreeze;
			}

			public void Reset()
			{
			}

			public object Current { get; private set; }
		}
	}
}
