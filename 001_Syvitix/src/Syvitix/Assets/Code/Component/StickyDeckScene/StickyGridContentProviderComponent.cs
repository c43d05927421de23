/*
 * Supplies content to the dynamic grid: a fixed count of 2000 elements, each filled element a new
 * copy of one of three prefabs picked at random, and each empty slot a copy of EmptyPrefab.
 */
using Syvitix.Assets.Code.Component.UiUtil.GridViewDynamic;
using UnityEngine;

namespace Syvitix.Assets.Code.Component.StickyDeckScene
{

    public class StickyGridContentProviderComponent : DynamicGridContentProviderComponent
    {
        public GameObject Prefab1;
        public GameObject Prefab2;
        public GameObject Prefab3;
        public GameObject EmptyPrefab;

        private Random Random;

        public override GameObject GetElementToGrid(int elementNumber)
        {
            GameObject tepm = null;
            // Unity's integer Random.Range excludes its upper bound, so this yields 1, 2 or 3 and
            // tepm is always assigned.
            switch (Random.Range(1, 4))
            {
                case 1:
                    tepm = Instantiate(Prefab1);
                    break;
                case 2:
                    tepm = Instantiate(Prefab2);
                    break;
                case 3:
                    tepm = Instantiate(Prefab3);
                    break;
            }
            // The name carries the element number; for example, element 7 becomes "test 7".
            tepm.name = string.Format("test {0}", elementNumber);
            return tepm;
        }

        public override GameObject GetEmptyElementToGrid(int elementNumber)
        {
            var gamObject = Instantiate(EmptyPrefab);
            gamObject.name = string.Format("test empty {0}", elementNumber);
            return gamObject;
        }

        public override int GetElementsCount()
        {
            return 2000;
        }
    }

}
