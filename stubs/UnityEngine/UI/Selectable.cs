// Stand-in for Unity's UI Selectable.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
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
