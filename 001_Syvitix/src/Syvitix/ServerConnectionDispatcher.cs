using System.Collections.Generic;
using UnityEngine;

namespace Syvitix
{
    /// <summary>
    /// Runs what the chat connection's reading thread hands it on the game's main thread, in
    /// Update.
    /// </summary>
    public class ServerConnectionDispatcher : MonoBehaviour
    {
        private readonly Queue<System.Action> _actions = new Queue<System.Action>();

        public void Post(System.Action action)
        {
            lock (_actions)
            {
                _actions.Enqueue(action);
            }
        }

        private void Update()
        {
            System.Action[] actions;
            lock (_actions)
            {
                actions = _actions.ToArray();
                _actions.Clear();
            }
            foreach (var action in actions)
            {
                action();
            }
        }
    }
}
