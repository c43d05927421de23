/*
 * Drives the egg on the home screen. Each frame it sets the split animation to the Progress value.
 * On a mouse or touch press whose ray hits a 2D collider, it raises ClickedEvent, bursts particles
 * at the nearest point of the egg's outline and fires the animator's click trigger. On enable it
 * tints the egg's shader and the particles from the first and last heroes in the saved egg-parent
 * list.
 */
using Syvitix.Assets.Code.Extensions;
using Syvitix.Assets.Code.Util.PreferencesUtil;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Syvitix.Assets.Code.Component.StickyHomeScene.StickyEgg
{
    public class StickyEggComponent : MonoBehaviour
    {
        public Animator EggAnimator;
        private const string AnimatorEggClickKey = "Click";
        public SpriteRenderer SpriteRenderer;
        public Animation Animation;
        public PolygonCollider2D EggSpriteCollider;
        public ParticleSystem ParticleSystem;
        public Button.ButtonClickedEvent ClickedEvent;
        const string SplitAnimationName = "SplitProgress";

        [Range(0f, 1f)]
        public float Progress = 0f;


        public void SetupColor(Color main, Color splash)
        {
            SpriteRenderer.material.SetColor("_ColorMain", main);
            SpriteRenderer.material.SetColor("_ColorSplash", splash);
        }


        private void Update()
        {
            // Progress is applied every frame, so changing it from an animation or the inspector
            // updates the egg at once.
            SetAnimationProgress(Progress);
            var mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if (Input.GetMouseButtonDown(0))
            {
                CastRay();
            }
        }

        private void CastRay()
        {
            // Without a particle system the whole click is ignored, ClickedEvent included.
            if (ParticleSystem == null)
            {
                return;
            }
            var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, Mathf.Infinity);
            if (hit)
            {
                if (ClickedEvent != null)
                {
                    ClickedEvent.Invoke();
                }
                var rayTargetPoint = FindClosest(EggSpriteCollider, hit.point);
                ParticleSystem.transform.position = rayTargetPoint;
                ParticleSystem.Emit(50);
                EggAnimator.SetTrigger(AnimatorEggClickKey);
            }
        }

        public Vector2 FindClosest(PolygonCollider2D poly, Vector2 point)
        {
            float findClosest = Mathf.Infinity;
            Vector3 closest = Vector3.zero;
            foreach (Vector2 edge_pos in poly.points)
            {
                // Collider points are placed in world space through this component's transform.
                Vector3 v = this.transform.TransformPoint(edge_pos);

                float dist = Vector2.Distance(v, point);
                float distPoly = Vector2.Distance(poly.transform.position, v);

                float distCenter = Vector2.Distance(poly.transform.position, point);

                // Определяем находится ли касание внутри полигона
                if (distCenter <= distPoly)
                {
                    return point;
                }

                if (dist < findClosest)
                {
                    findClosest = dist;
                    closest = v;
                }
            }
            // Otherwise the nearest vertex is returned; with no points this is the origin.
            return closest;
        }

        private void OnEnable()
        {
            // With a single listed hero both colors match; on an empty list, the default value of
            // the element type is used for both.
            var firstEgg = Preferences.EggParentsHeroesList.FirstOrDefault();
            var secondEgg = Preferences.EggParentsHeroesList.LastOrDefault();
            if (ParticleSystem != null)
            {
                ParticleSystem.startColor = secondEgg.GetMainColor();
            }

            SetupColor(firstEgg.GetMainColor(), secondEgg.GetMainColor());
        }

        private void SetAnimationProgress(float progress)
        {
            var state = Animation[SplitAnimationName];
            var length = state.length;
            // Speed 0 freezes the clip at the chosen time; for example, a 2-second clip at
            // progress 0.25 shows its frame at 0.5 seconds.
            state.time = (length) * Mathf.Clamp(progress, 0f, 1f);
            state.speed = 0;
            Animation.Play(SplitAnimationName);
        }
    }
}
