/*
 * Fills the container with balls after destroying its current children. Spawn places all balls at
 * once, while SpawnAsync waits one physics step between them.
 */
using System.Collections;
using Syvitix.Assets.Code.Extensions;
using Syvitix.Assets.Code.Util.PreferencesUtil;
using UnityEngine;

namespace Syvitix.Assets.Code.Component.StickyMatScene.StcikyBallContainer {
    public class StickyBallContainerComponent : MonoBehaviour {
        public GameObject SpawnArea;
        public GameObject StickyballPrefab;
        public GameObject StickyBallContainer;

        public Vector2 SpwanStep = new Vector2(0.02f, 0.3f);

        public void Spawn(int count) {
            StickyBallContainer.transform.DestroyAllChildrenImidiatle();

            for (var i = 0; i < count; i++) {
                SpawnNew(i);
            }
        }

        public IEnumerator SpawnAsync(int count) {
            StickyBallContainer.transform.DestroyAllChildrenImidiatle();

            for (var i = 0; i < count; i++) {
                SpawnNew(i);
                yield return new WaitForFixedUpdate();
            }
        }

        /// <summary>
        /// Ball n sits at the spawn point plus n × SpwanStep: with the default step, ball 3 lands
        /// 0.06 right and 0.9 up. Reparenting with worldPositionStays true keeps that world
        /// position.
        /// </summary>
        private void SpawnNew(int number) {
            var currentSpawnPosition = new Vector3(SpawnArea.transform.position.x + SpwanStep.x * number,
                SpawnArea.transform.position.y + SpwanStep.y * number);
            var currentball = Instantiate(StickyballPrefab, currentSpawnPosition, SpawnArea.transform.rotation);
            currentball.transform.SetParent(StickyBallContainer.transform, true);
        }
    }
}
