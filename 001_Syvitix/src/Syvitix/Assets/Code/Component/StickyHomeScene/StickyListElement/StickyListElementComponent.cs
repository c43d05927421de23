/*
 * Holds one hero in a list and its availability flag, which is mirrored into an Animator bool so
 * the element's look follows it.
 */
using UnityEngine;

namespace Syvitix.Assets.Code.Component.StickyHomeScene.StickyListElement
{
    public class StickyListElementComponent : MonoBehaviour
    {
        public HeroName HeroName;
        public Animator Animator;
        private const string AnimatorAvailebleKey = "Availeble";

        private bool _availeble;

        public bool Availeble
        {
            get { return _availeble; }
            set
            {
                // The animator is updated before the cached value, so the cache only changes if
                // SetBool succeeded.
                Animator.SetBool(AnimatorAvailebleKey, value);
                _availeble = value;
            }
        }

        public void Init(HeroName heroName)
        {
            HeroName = heroName;
        }

        private void OnEnable()
        {
            // Pushes the cached value again each time the object is enabled, so a reactivated
            // element shows its current availability.
            Animator.SetBool(AnimatorAvailebleKey, _availeble);
        }
    }
}
