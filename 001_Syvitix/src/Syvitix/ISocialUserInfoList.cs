/*
 * Pairs a settable Count with a settable list of social users.
 */
using System.Collections.Generic;

namespace Syvitix
{
    public interface ISocialUserInfoList
    {
        int Count { get; set; }

        List<ISocialUserInfo> Items { get; set; }
    }
}
