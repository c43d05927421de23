/*
 * Provides the Android device id and app version through ISystemInfo. The device id is read once
 * from the platform's secure settings over JNI and then cached in _deviceId, while the version is
 * read on every call.
 */
using System;
using UnityEngine;

namespace CalreBex
{
	#region SystemInfoProviders

	class AndroidSystemInfo : ISystemInfo
	{
		public AndroidSystemInfo()
		{ }

		string _deviceId;

		public string DeviceId
		{
			get
			{
				// Only the first read pays for the JNI lookup. GetDeviceId never returns null, so
				// every later read returns the cached value.
				if (_deviceId == null)
				{
					_deviceId = GetDeviceId();
				}
				return _deviceId;
			}
		}

		public string Version
		{
			get
			{
				return Application.version;
			}
		}

		private static string GetDeviceId()
		{
			string androidId = null;

			try
			{
				using (AndroidJavaClass clsSecure = new AndroidJavaClass("android.provider.Settings$Secure"))
				using (AndroidJavaClass clsUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
				{
					// Getting the content resolver goes through the current Unity activity,
					// because Settings.Secure.getString needs a resolver.
					AndroidJavaObject objActivity = clsUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
					AndroidJavaObject objResolver = objActivity.Call<AndroidJavaObject>("getContentResolver");
					androidId = clsSecure.CallStatic<string>("getString", objResolver, "android_id");
				}
			}
			catch (Exception e)
			{
				Debug.LogError("CalreBex:" + e.Message);
			}

			// Both a caught exception and a null result from Java end up here, so the caller
			// always receives a non-null id.
			if (androidId == null)
			{
				Debug.LogWarning("CalreBex:Stop! device Id can't detected");
				androidId = "SOOMFAKE";
			}

			return androidId;
		}
	}

	#endregion
}
