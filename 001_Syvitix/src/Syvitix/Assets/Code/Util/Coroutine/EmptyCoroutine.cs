/*
 * An IEnumerator that ends at once, so a coroutine given it finishes immediately.
 */
using System.Collections;

namespace Syvitix.Assets.Code.Util.Coroutine {
    public class EmptyCoroutine : IEnumerator {
        public bool MoveNext() {
            return false;
        }

        public void Reset() { }

        public object Current { get; private set; }
    }
}
