// Stand-in for Unity's UI InputField: holds the typed text and shows it in its text component.
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [SerializeField]
        private string _text = string.Empty;

        public Text textComponent { get; set; }

        public string text
        {
            get { return _text; }
            set { _text = value ?? string.Empty; if (textComponent != null) textComponent.text = _text; }
        }
    }
}
