// Stand-in for Unity's UI Selectable.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField]
        private bool _interactable = true;

        public bool interactable
        {
            get { return _interactable; }
            set { _interactable = value; }
        }

        public Animator animator
        {
            get { return GetComponent<Animator>(); }
        }
    }
}
