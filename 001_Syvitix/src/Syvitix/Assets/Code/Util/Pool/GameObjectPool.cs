/*
 * Keeps a growing list of prefab instances under a parent, each paired with its TComponent, and
 * hands out a component that the caller's predicate accepts. The constructor pre-creates
 * startCount inactive instances. GetFreeComponent scans in creation order for the first accepted
 * component and instantiates one more when none matches. Nothing is ever removed from the pool,
 * and activating a handed-out object is left to the caller.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Syvitix.Assets.Code.Util.Pool
{
    public class GameObjectPool<TComponent>
    {
        #region Fields

        private readonly GameObject _prefab;

        private readonly GameObject _parent;

        private readonly Vector3 _defaultPosition;

        private readonly int _startCount;

        private readonly List<GameObjectWithComponent<TComponent>> _gameObjectWithComponents;

        /// <summary>
        /// Must return true for a component that GetFreeComponent may hand out; the pool itself
        /// tracks no in-use state.
        /// </summary>
        private readonly System.Func<TComponent, bool> _inuseCondiotion;
        #endregion

        #region Constructor

        public GameObjectPool(GameObject prefab, GameObject parent, Vector3 defaultPostion, int startCount, System.Func<TComponent, bool> inuseCondiotion)
        {
            _inuseCondiotion = inuseCondiotion;
            _parent = parent;
            _defaultPosition = defaultPostion;
            _prefab = prefab;
            _startCount = startCount;
            _gameObjectWithComponents = new List<GameObjectWithComponent<TComponent>>();

            Init();
        }

        #endregion

        #region Implementation

        private void Init()
        {
            for(int i = 0; i < _startCount; i++)
            {
                GetNewGameObject();
            }
        }

        private GameObjectWithComponent<TComponent> GetNewGameObject()
        {
            var newGameObject = Object.Instantiate(_prefab);
            newGameObject.transform.SetParent(_parent.transform, false);
            // The parent is set with worldPositionStays false, then position is assigned in world
            // space, so every instance starts at _defaultPosition whatever the parent's transform.
            newGameObject.transform.position = _defaultPosition;

            var newComponent = newGameObject.GetComponent<TComponent>();
            var newGameObjectWithComponent = new GameObjectWithComponent<TComponent>()
            {
                GameObject = newGameObject,
                Component = newComponent
            };
            _gameObjectWithComponents.Add(newGameObjectWithComponent);

            // Deactivated after it is registered, so on-demand objects also come back inactive.
            newGameObject.SetActive(false);
            return newGameObjectWithComponent;
        }

        public TComponent GetFreeComponent()
        {
            var gameObjectWithComponent = _gameObjectWithComponents.FirstOrDefault(s => _inuseCondiotion(s.Component));
            if (gameObjectWithComponent == null)
            {
                gameObjectWithComponent = GetNewGameObject();
            }

            return gameObjectWithComponent.Component;
        }

        #endregion

        #region Classes

        private class GameObjectWithComponent<TGameObjectComponent>
        {
            public GameObject GameObject { get; set; }

            public TGameObjectComponent Component { get; set; }
        }

        #endregion
    }
}
