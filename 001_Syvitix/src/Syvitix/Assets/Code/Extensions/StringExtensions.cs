using System;
using System.Security.Cryptography;
using System.Text;

namespace Syvitix.Assets.Code.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Lower-case hex MD5 of the UTF-8 text; used as a cache file name.
        /// </summary>
        public static string GetMD5(this string text)
        {
            return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));
        }
    }
}
