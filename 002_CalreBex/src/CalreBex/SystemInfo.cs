/*
 * Static front that forwards device id and version reads to one provider. The static constructor
 * fixes that provider to the Android implementation, whatever platform is running.
 */
using System;
using UnityEngine;

namespace CalreBex
{
    public static class SystemInfo
    {
        static ISystemInfo _systemInfoProvider;

        static SystemInfo()
        {
            _systemInfoProvider = new AndroidSystemInfo();
        }

        public static string DeviceId
        {
            get
            {
                return _systemInfoProvider.DeviceId;
            }
        }

        public static string Version
        {
            get
            {
                return _systemInfoProvider.Version;
            }
        }

    }
}
