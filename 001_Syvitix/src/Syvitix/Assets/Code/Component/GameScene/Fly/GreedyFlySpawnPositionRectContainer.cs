/*
 * Publishes the RectTransforms under this object as greedy fly spawn areas through a static list.
 * The list is null until Start runs and again after this object is destroyed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Syvitix.Assets.Code.Component.GameScene.Fly
{
    public class GreedyFlySpawnPositionRectContainer : MonoBehaviour
    {
        private static List<RectTransform> _spawnRectTransformList;

        public static List<RectTransform> SpawnRectTransformList
        {
            get { return _spawnRectTransformList; }

            private set { _spawnRectTransformList = value; }
        }

        private void Start()
        {
            // GetComponentsInChildren includes this object's own RectTransform, so that one is
            // filtered out; only active children are collected.
            SpawnRectTransformList = GetComponentsInChildren<RectTransform>().Where(r => r != transform).ToList();
        }

        private void OnDestroy()
        {
            SpawnRectTransformList = null;
        }
    }
}
