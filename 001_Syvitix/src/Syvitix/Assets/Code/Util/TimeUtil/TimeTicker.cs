/*
 * Raises the static OnSecondsTick from Update once more than a second of wall-clock time has
 * passed since the last raise. It passes the real elapsed span, for example 1.3 s after a slow
 * frame.
 */
using System;
using UnityEngine;

namespace Syvitix.Assets.Code.Util.TimeUtil
{
    public class TimeTicker : MonoBehaviour
    {
        public static TimeLeftEvent OnSecondsTick = new TimeLeftEvent();

        private DateTime _lastUpdateDateTime;

        private void Start()
        {
            _lastUpdateDateTime = DateTime.Now;
        }

        private void Update()
        {
            var dateNow = DateTime.Now;

            var delta = dateNow - _lastUpdateDateTime;

            if (delta > TimeSpan.FromSeconds(1))
            {
                OnSecondsTick.Invoke(delta);

                _lastUpdateDateTime = dateNow;
            }
        }
    }
}
