/*
 * Forwards every 2D collision that enters this object's collider to the OnCollisionWithToxic
 * event, whatever the other collider is.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Syvitix.Assets.Code.Component.GameScene.LeaderBoardUI
{
    [System.Serializable]
    public class LeaderBoardElementEvent : UnityEvent<LeaderBoardUIElementComponent>
    {
    }

    public class LeaderBoardElementColliderComponent : MonoBehaviour
    {
        public UnityEvent OnCollisionWithToxic;

        void OnCollisionEnter2D(Collision2D collision)
        {
            if (OnCollisionWithToxic != null)
            {
                OnCollisionWithToxic.Invoke();
            }
        }
    }

}
