using System;

namespace Syvitix
{
    /// <summary>
    /// направление автопрокрутки героев
    /// </summary>
    [Serializable]
    public enum AutoScrollHeroChosenButtonDirection
    {
        /// <summary>
        /// Next is 0, so an unset serialized field reads as Next.
        /// </summary>
        Next,
        Prev
    }
}
