/*
 * Stores a text key on Syvitix.Tag values through TagAttr, and GetKey reads it back. A value
 * without a TagAttr makes GetKey throw, because the cast result is dereferenced directly.
 */
namespace Syvitix.Assets.Code.Util.Tag
{
    public class TagAttr : EnumAttr
    {
        public TagAttr(string key)
        {
            Key = key;
        }

        /// <summary>
        /// Текстовое представление тэга
        /// </summary>
        public string Key { get; private set; }
    }

    public static class TagEnumExtensions
    {
        public static string GetKey(this Syvitix.Tag tag)
        {
            var attr = tag.GetAttr() as TagAttr;

            return attr.Key;
        }
    }
}
