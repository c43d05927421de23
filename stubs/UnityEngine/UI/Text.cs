// Stand-in for Unity's UI Text: holds the string the host prints.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        [SerializeField]
        private string _text = string.Empty;

        public virtual string text
        {
            get { return _text; }
            set { _text = value ?? string.Empty; }
        }
    }
}
