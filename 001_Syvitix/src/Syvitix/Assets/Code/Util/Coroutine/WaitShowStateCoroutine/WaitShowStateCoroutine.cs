namespace Syvitix.Assets.Code.Util.Coroutine.WaitShowStateCoroutine {
    /// <summary>
    /// Keeps going while IsShow differs from the awaited state and stops once they match.
    /// </summary>
    public class WaitShowStateCoroutine : System.Collections.IEnumerator {
        private readonly WaitIsShowStateCoroutine.IWaitShowState _iWaitShowState;
        private readonly bool _waitState;
        
        public WaitShowStateCoroutine(WaitIsShowStateCoroutine.IWaitShowState waitShowState, bool waitState) {
            _iWaitShowState = waitShowState;
            _waitState = waitState;
        }
        
        public bool MoveNext() {
            return _iWaitShowState.IsShow != _waitState;
        }

        public void Reset() {
        }

        public object Current { get; private set; }
    }
}
