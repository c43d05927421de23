/*
 * Common base for collectable bonuses: a patrol area, an activation flag that only SetActive turns
 * on, a player-collision UnityEvent, and abstract collision and rigidbody hooks each bonus
 * supplies.
 */
using Syvitix.Assets.Code.Component.SharedUi.ScoreCounter;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Syvitix.Assets.Code.Component.GameScene.Bonus
{
    public abstract class BonusAbstract : MonoBehaviour, IBonus
    {
        public RectTransform PatrolArea;

        public bool IsActive { get; protected set; }

        public void SetActive()
        {
            IsActive = true;
        }

        public UnityEvent OnCollisionWithPlayerEvent = new Button.ButtonClickedEvent();

        public abstract void OnCollisionEnter2D(Collision2D coll);

        public abstract Rigidbody2D GetRigidbody2D();
    }
}
