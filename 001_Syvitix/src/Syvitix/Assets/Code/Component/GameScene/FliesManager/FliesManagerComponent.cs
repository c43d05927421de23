/*
 * Keeps a set of flies alive in the game scene. For every configured entry with no live fly of the
 * same name, it waits a difficulty-based delay and spawns one at a random point inside that
 * entry's spawn rectangle. Live flies are tracked in _flies. Each removal, whether through the
 * player-collision event wired at spawn or through DestroyFly, drops the fly from that list and
 * emits a short burst of death particles. Greedy bonus flies are spawned on demand by
 * AddBonusGreedyFlies and cleared together by RemoveBonusGreedFiles. Update does nothing until the
 * first of the initial per-entry delays has elapsed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syvitix.Assets.Code.Component.GameScene.Fly;
using Syvitix.Assets.Code.Util.Achievements;
using Syvitix.Assets.Code.Util.Difficulties;
using Syvitix.VkSocialPluginSharing;
using UnityEngine;

namespace Syvitix.Assets.Code.Component.GameScene.FliesManager
{
    public class FliesManagerComponent : MonoBehaviour
    {
        public GameObject ParticleContainer;

        public List<FlyInGame> FlyInGameList;
        public FlyInGameGreedy BonusGreedFlyInGame;

        public static FliesManagerComponent Instance { get; private set; }

        /// <summary>
        /// Every fly spawned by SpawnNewFly. Update treats a name as missing when no entry here
        /// carries it, so removing a fly from this list is what lets a replacement spawn.
        /// </summary>
        private List<FlyAbstract> _flies = new List<FlyAbstract>();
        private const float SpawnFlyDelay = 0.1f;

        private bool _waitInit = true;

        /// <summary>
        /// Entries with a spawn already scheduled. Update runs every frame, and this set keeps it
        /// to at most one SpawnNewFlyWithDelay per entry until that spawn happens.
        /// </summary>
        private HashSet<FlyInGame> _spawnedWithDelayFlyInGame = new HashSet<FlyInGame>();

        /// <summary>
        /// Length of each particle burst, measured in wall-clock time rather than game time.
        /// </summary>
        readonly TimeSpan _particleDieGenerateTime = TimeSpan.FromMilliseconds(30);

        private void Start()
        {
            Instance = this;

            // Clears anything left under this object in the scene. DestroyImmediate is needed
            // because the loop tests childCount, which a deferred Destroy would not lower, so the
            // loop would never end.
            while (gameObject.transform.childCount > 0)
            {
                DestroyImmediate(gameObject.transform.GetChild(0).gameObject);
            }

            foreach (var flyInGame in FlyInGameList)
            {
                StartCoroutine(SpawnFly(flyInGame));
            }
        }

        private IEnumerator SpawnFly(FlyInGame flyInGame)
        {
            // Each entry has its own initial delay, but the flag is shared, so Update starts once
            // the shortest of them ends. For example, delays of 2 s and 5 s let every entry be
            // checked from 2 s on.
            yield return new WaitForSeconds(DifficultiesUtil.GetDelayBeforeFirstFlySpawn(flyInGame.FlyName));
            _waitInit = false;
        }

        private void Update()
        {
            if (_waitInit)
            {
                return;
            }

            foreach (var flyInGame in FlyInGameList)
            {
                if (_spawnedWithDelayFlyInGame.Contains(flyInGame))
                {
                    continue;
                }

                // Flies match by FlyName only, so two entries with the same name count each
                // other's flies.
                var flyExit = true;
                foreach (var fly in _flies)
                {
                    if (fly.FlyName == flyInGame.FlyName)
                    {
                        flyExit = false;
                        break;
                    }
                }

                if (flyExit)
                {
                    _spawnedWithDelayFlyInGame.Add(flyInGame);
                    StartCoroutine(SpawnNewFlyWithDelay(flyInGame));
                }
            }
        }

        private IEnumerator SpawnNewFlyWithDelay(FlyInGame flyInGame)
        {
            yield return new WaitForSeconds(DifficultiesUtil.GetFlySpawnDelay(flyInGame.FlyName));
            SpawnNewFly(flyInGame);
            _spawnedWithDelayFlyInGame.Remove(flyInGame);
        }

        public void AddBonusGreedyFlies()
        {
            StartCoroutine(AddBonusGreedyFliesAsync());
        }

        private IEnumerator AddBonusGreedyFliesAsync()
        {
            // Spawns one greedy fly per frame, as many as the difficulty setting gives.
            for (var i = 0; i < DifficultiesUtil.GetGreedlyBonusFlyCount(); i++)
            {
                SpawnNewFly(BonusGreedFlyInGame);
                yield return new WaitForEndOfFrame();
            }
        }

        public void RemoveBonusGreedFiles()
        {
            // The achievement is posted only when at least one greedy fly is present at the call.
            // The coroutines run on a MonoBehaviour found on the main camera.
            if (_flies.Any(s => s.FlyName == FlyName.Greedy))
            {
                Camera.main.GetComponent<MonoBehaviour>().StartCoroutine(SocialSharingUtil.PostAchievement(Achievment.Leprecaun));
                Camera.main.GetComponent<MonoBehaviour>().StartCoroutine(SocialSharingUtil.PostAllNotSendAchievents());
            }
            while (_flies.Any(s => s.FlyName == FlyName.Greedy))
            {
                // Each pass removes one greedy entry, so the loop ends when none is left. An entry
                // whose object was already destroyed compares equal to null under Unity's
                // overloaded ==, so it is dropped from the list and gets no particles.
                var fly = _flies.First(s => s.FlyName == FlyName.Greedy);
                _flies.Remove(fly);
                if (fly == null)
                {
                    continue;
                }
                // Destroy takes effect at the end of the frame, so the fly's transform is still
                // readable on the next line.
                Destroy(fly.gameObject);
                StartCoroutine(DestroyGreedyFly(BonusGreedFlyInGame, fly.transform.position));
            }
        }

        private IEnumerator DestroyGreedyFly(FlyInGame flyInGameGreedy, Vector2 flyPosition)
        {
            var startTime = DateTime.Now;
            // Spawns one particle per frame until 30 ms have passed. At 60 fps (about 16.7 ms per
            // frame) that gives particles at about 0 ms and 16.7 ms, so two in all; at 20 fps it
            // gives one.
            while (DateTime.Now - startTime < _particleDieGenerateTime)
            {
                var newDieParticle = Instantiate(flyInGameGreedy.FlyDieParticlesPrefab);
                newDieParticle.transform.SetParent(ParticleContainer.transform, false);

                newDieParticle.transform.position = new Vector3(flyPosition.x,
                    flyPosition.y);
                yield return new WaitForEndOfFrame();
            }
        }

        private void SpawnNewFly(FlyInGame flyInGame)
        {
            var newEnemy = Instantiate(flyInGame.FlyPrefab);
            newEnemy.transform.SetParent(transform, false);

            var flyComponent = newEnemy.GetComponent<FlyAbstract>();
            // The lambda captures this fly and its entry. When the fly raises its player-collision
            // event, it is dropped from _flies and its particles start.
            flyComponent.OnCollisionWithPlayerEvent.AddListener(() => { OnFlyCollisionWithPlayer(flyComponent, flyInGame); });
            var spawnRect = flyInGame.FlySpawnRect;
            if (flyInGame.FlyName == FlyName.Greedy)
            {
                spawnRect = ((FlyInGameGreedy) flyInGame).GetRandowGreedyFlyContainer();
            }

            // These are the world-space bounds of the rectangle, built from its size, pivot and
            // position. With width 4, pivot x 0.5 and x 10, xMin = -2 + 10 = 8 and xMax = 4 - 2 +
            // 10 = 12; the y bounds work the same way.
            var xMax = spawnRect.rect.width - spawnRect.rect.width * spawnRect.pivot.x + spawnRect.transform.position.x;
            var xMin = -spawnRect.rect.width * spawnRect.pivot.x + spawnRect.transform.position.x;

            var yMax = spawnRect.rect.height - (spawnRect.rect.height) * spawnRect.pivot.y +
                       spawnRect.transform.position.y;
            var yMin = (-(spawnRect.rect.height)) * spawnRect.pivot.y + spawnRect.transform.position.y;

            newEnemy.gameObject.transform.position = new Vector3(UnityEngine.Random.Range(xMin, xMax),
                UnityEngine.Random.Range(yMin, yMax));
            _flies.Add(flyComponent);
        }

        private void OnFlyCollisionWithPlayer(FlyAbstract flyComponent, FlyInGame flyInGame)
        {
            DestroyFly(flyComponent, flyInGame);
        }

        public void DestroyFly(FlyAbstract flyAbstract)
        {
            // Looks up by name in FlyInGameList and the greedy entry; throws for a name listed in
            // neither.
            var flyInGame = FlyInGameList.Concat(new[] { BonusGreedFlyInGame }).FirstOrDefault(s => s.FlyName == flyAbstract.FlyName);
            if (flyInGame == null)
            {
                throw new Exception("Try destroy not implementation fly");
            }
            DestroyFly(flyAbstract, flyInGame);
        }

        /// <summary>
        /// Removes the fly from tracking and starts its particles, but does not destroy the fly's
        /// object; the fly classes call Destroy on themselves before reaching here.
        /// </summary>
        private void DestroyFly(FlyAbstract flyComponent, FlyInGame flyInGame)
        {
            _flies.Remove(flyComponent);
            StartCoroutine(GenerateDieParticles(flyInGame.FlyDieParticlesPrefab, flyComponent.transform.position));
        }

        private IEnumerator GenerateDieParticles(GameObject dieParticlePrefab, Vector2 flyPosition)
        {
            var startTime = DateTime.Now;
            // Particles are offset by how far the hero has moved since the burst began, so the
            // burst follows the hero instead of staying at the fly's old spot.
            var heroStartPosition = new Vector2(Code.Hero.Instace.gameObject.transform.position.x, Code.Hero.Instace.gameObject.transform.position.y);
            while (DateTime.Now - startTime < _particleDieGenerateTime)
            {
                var heroCurrentPosition = new Vector2(Code.Hero.Instace.gameObject.transform.position.x, Code.Hero.Instace.gameObject.transform.position.y);
                var heroDeltaPosition = heroCurrentPosition - heroStartPosition;
                var newDieParticle = Instantiate(dieParticlePrefab);
                newDieParticle.transform.SetParent(ParticleContainer.transform, false);

                newDieParticle.transform.position = new Vector3(flyPosition.x + heroDeltaPosition.x, flyPosition.y + heroDeltaPosition.y);
                yield return new WaitForEndOfFrame();
            }
        }

        private void OnDestroy()
        {
            // Cleared so that callers see null once this manager is gone.
            Instance = null;
        }
    }

    [Serializable]
    public class FlyInGame
    {
        public FlyName FlyName;
        public RectTransform FlySpawnRect;
        public GameObject FlyPrefab;
        public GameObject FlyDieParticlesPrefab;
    }

    [Serializable]
    public class FlyInGameGreedy : FlyInGame
    {
        /// <summary>
        /// Containers already handed out in the current cycle; it is cleared once every container
        /// has been used.
        /// </summary>
        private HashSet<RectTransform> _usedSpawnRect = new HashSet<RectTransform>();

        public new RectTransform FlySpawnRect
        {
            get { return GetRandowGreedyFlyContainer(); }
        }

        public RectTransform GetRandowGreedyFlyContainer()
        {
            var containers = GreedyFlySpawnPositionRectContainer.SpawnRectTransformList;

            var allContainersCount = containers.Count;
            // With three containers A, B and C, three calls return all three in random order
            // without a repeat, and the fourth call starts a new cycle from the full list. An
            // empty container list makes ElementAt throw.
            if (_usedSpawnRect.Count == allContainersCount)
            {
                _usedSpawnRect.Clear();
            }
            var freeContainers = GreedyFlySpawnPositionRectContainer.SpawnRectTransformList.Except(_usedSpawnRect);
            var rect = freeContainers.ElementAt(UnityEngine.Random.Range(0, freeContainers.Count()));
            _usedSpawnRect.Add(rect);
            return rect;
        }
    }
}
