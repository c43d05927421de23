using System;

namespace Syvitix.Assets.Code
{
    /// <summary>
    /// сторона расположения
    /// </summary>
    [Serializable]
    public enum Position
    {
        /// <summary>
        /// Left is the default value 0, so an unset serialized field reads as Left.
        /// </summary>
        Left,
        Rigth
    }
}
