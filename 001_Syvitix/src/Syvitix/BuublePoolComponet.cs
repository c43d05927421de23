/*
 * Holds bubble prefabs by BuubleName and produces and removes bubble objects. Awake registers the
 * instance and fills one queue per bubble size with inactive copies parented under this object.
 * Create instantiates a new bubble from a prefab at (-100, -100), and Destroy removes the given
 * object.
 */
using System.Collections.Generic;
using Syvitix.Assets.Code.Component.GameScene.Bubble;
using UnityEngine;

namespace Syvitix
{
    public class BuublePoolComponet : MonoBehaviour
    {
        public List<BuubleGame> BuubleInGames;

        /// <summary>
        /// Set in Awake, so it is ready before any component's Start runs.
        /// </summary>
        public static BuublePoolComponet Instance { get; private set; }

        private const int InitedBublesCount = 2;
        private Queue<GameObject> _smallBuubleQueue = new Queue<GameObject>();
        private Queue<GameObject> _middleBuubleQueue = new Queue<GameObject>();
        private Queue<GameObject> _bigBuubleQueue = new Queue<GameObject>();

        /// <summary>
        /// Maps each BuubleName to its queue. A BuubleGame whose name has no entry here makes
        /// AddToQueue throw KeyNotFoundException.
        /// </summary>
        private Dictionary<BuubleName, Queue<GameObject>> _queueByBubbleName;

        private void Awake()
        {
            Instance = this;

            _queueByBubbleName = new Dictionary<BuubleName, Queue<GameObject>>
            {
                {BuubleName.Big, _bigBuubleQueue},
                {BuubleName.Standart, _middleBuubleQueue },
                {BuubleName.Small, _smallBuubleQueue }
            };

            // Pre-creates InitedBublesCount (2) copies per list entry, so three entries give six
            // inactive objects; entries that share a name fill the same queue.
            for (var i = 0; i < InitedBublesCount; i++)
            {
                for (int j = 0; j < BuubleInGames.Count; j++)
                {
                    AddToQueue(BuubleInGames[j]);
                }
            }
        }

        private void AddToQueue(BuubleGame buubleGame)
        {
            var gameObject = (GameObject)Instantiate(buubleGame.BubblePrefab, new Vector3(-100, -100), new Quaternion());
            gameObject.transform.SetParent(this.gameObject.transform);
            gameObject.SetActive(false);
            _queueByBubbleName[buubleGame.BuubleName].Enqueue(gameObject);
        }

        public GameObject Create(BuubleGame prefab)
        {
            var gameObject = (GameObject)Instantiate(prefab.BubblePrefab, new Vector3(-100, -100), new Quaternion());
            return gameObject;
        }

        public void Destroy(GameObject gameObject, BuubleName name)
        {
            // This one-argument call resolves to UnityEngine.Object.Destroy, not back to this
            // two-argument method, so the object is removed at the end of the frame.
            Destroy(gameObject);
        }
    }
}
