// The host's stand-in for a finger dragging a scroll list (the step `Swipe.By=x`): drags the content of the ScrollRect on the same
// object x units to the left, towards the next items, for one frame, then lets go and the list comes to rest.
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public class Swipe : MonoBehaviour
    {
        public IEnumerator By(float x)
        {
            var scroll = GetComponent<ScrollRect>();
            scroll.content.localPosition -= new Vector3(x, 0, 0);
            scroll.velocity = new Vector2(-x * Engine.FrameRate, 0);
            yield return new WaitForEndOfFrame();
            scroll.velocity = Vector2.zero;
        }
    }
}
