/*
 * Posts a score as a small JSON body over HTTP from a coroutine on the registered instance. The
 * static entry points forward to the instance set in Start, so they need it to have run first.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Syvitix.Assets.Code.Component.Promo
{
    public class PromoComponent : MonoBehaviour
    {
        private static PromoComponent Instance;

        private void Start()
        {
            Instance = this;
        }

        public static void PostResult(int score)
        {
            SendScore("testName", score);
        }

        public static void SendScore(string userName, int score)
        {
            Instance.SendScoreLocal(userName, score);
        }

        public void SendScoreLocal(string userName, int score)
        {
            StartCoroutine(Send(userName, score));
        }

        private IEnumerator Send(string userName, int score)
        {
            var postScoreURL = "http://localhost:5789/EchoWithGet";

            var jsonString = "{\"UserName\":\"" + userName + "\",\"Score\":" + score + "}";

            var encoding = new UTF8Encoding();
            // Content-Length below uses this byte count, which can be larger than the character
            // count when the name has non-ASCII characters.
            var postData = encoding.GetBytes(jsonString);
            var postHeader = new Dictionary<string, string>();
            postHeader.Add("Content-Type", "text/json");
            postHeader.Add("Content-Length", postData.Length.ToString());
            print("jsonString: " + jsonString);

            // Passing post data makes WWW send a POST; yielding waits for the request to finish,
            // and the response is never read.
            using (var wwwRequest = new WWW(postScoreURL, postData, postHeader))
            {
                yield return wwwRequest;
            }
        }
    }
}
