// Stand-in for Xamarin.Essentials.Platform (Android build); also names the device's data folder.
using System;
using System.IO;

namespace Xamarin.Essentials
{
	public static class Platform
	{
		/// <summary>The phone's data folder (preferences.json, voices.json): GALLANEX_DEVICE_DIR, else ~/.gallanex-device.</summary>
		public static string DeviceDirectory
		{
			get
			{
				var dir = Environment.GetEnvironmentVariable("GALLANEX_DEVICE_DIR");
				return string.IsNullOrEmpty(dir) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".gallanex-device") : dir;
			}
		}

		// The device keeps no activity lifecycle for Essentials to follow.
		public static void Init(global::Android.App.Activity activity, global::Android.OS.Bundle bundle) { }

		// The device grants permissions at once (see Permissions), so no request waits for this answer.
		public static void OnRequestPermissionsResult(int requestCode, string[] permissions, global::Android.Content.PM.Permission[] grantResults) { }
	}
}
