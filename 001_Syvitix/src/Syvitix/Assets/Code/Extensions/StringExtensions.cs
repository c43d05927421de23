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
            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
                var builder = new StringBuilder();
                for (var i = 0; i < hash.Length; i++)
                {
                    builder.Append(hash[i].ToString("x2"));
                }
                return builder.ToString();
            }
        }
    }
}
