/*
 * Uses the same collision handling as the other fly types, with the golden-fly sound. Contacts
 * with walls, the top wall or toxic objects, and contacts with the player, each destroy the fly,
 * add its cost to the score and record it for achievements.
 */
using System;
using Syvitix.Assets.Code.Component.SoundManager;
using UnityEngine;

namespace Syvitix.Assets.Code.Component.GameScene.Fly
{
    public class FlyGolden : FlyAbstract
    {
        public override void OnCollisionEnter2D(Collision2D coll)
        {
            if (!Enum.TryParse(coll.gameObject.tag, out Tag tag)) return;
            switch (tag)
            {
                case Tag.Wall:
                case Tag.TopWall:
                case Tag.Toxic:
                    Sound.PlaySound(SoundTheme.EatGoldenFly);
                    // Destroy is deferred to the end of the frame, so DestroyFly can still read
                    // this fly's position for its particles.
                    Destroy(gameObject);
                    FliesManager.FliesManagerComponent.Instance.DestroyFly(this);

                    SharedUi.ScoreCounter.ScoreCounterComponent.Instance.CurrentScore += Cost();
                    AchieventsManager.AchievenetsManagerComponent.EatFly(FlyName);
                    
                    break;
                case Tag.Player:
                    Sound.PlaySound(SoundTheme.EatGoldenFly);
                    Destroy(gameObject);
                    OnCollisionWithPlayerEvent.Invoke();

                    var cost = Cost();
                    SharedUi.ScoreCounter.ScoreCounterComponent.Instance.CurrentScore += cost;
                    // Only player contacts show the flying score text, at the fly's position.
                    GameScene.FlyingText.FlyingTextManager.Instance.ShowCountFlying(Cost(), gameObject.transform.position);

                    AchieventsManager.AchievenetsManagerComponent.EatFly(FlyName);
                    break;
            }
        }
    }
}
