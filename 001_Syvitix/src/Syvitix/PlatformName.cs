using System;

namespace Syvitix
{
    /// <summary>
    /// Lists the target platforms, with values 0 to 2 in declaration order.
    /// </summary>
    [Serializable]
    public enum PlatformName
    {
        Android,
        IOS,
        FBGameRoom
    }
}
