// Stand-in for the Android-side plugins MainActivity starts: Plugin.LocalNotification, Plugin.Media, Plugin.DeviceInfo, Plugin.CurrentActivity.
using System;
using System.Threading.Tasks;

namespace Plugin.LocalNotification
{
	public static class LocalNotificationCenter
	{
		// The device runs Android 13, where the default channel can be made.
		public static bool CreateNotificationChannel() => true;
	}
}

namespace Plugin.Media.Abstractions
{
	public interface IMedia { Task<bool> Initialize(); }
}

namespace Plugin.Media
{
	public static class CrossMedia
	{
		public static Plugin.Media.Abstractions.IMedia Current { get; } = new DeviceMedia();

		sealed class DeviceMedia : Plugin.Media.Abstractions.IMedia
		{
			public Task<bool> Initialize() => Task.FromResult(true);
		}
	}
}

namespace Plugin.DeviceInfo.Abstractions
{
	public interface IDeviceInfo { Version VersionNumber { get; } }
}

namespace Plugin.DeviceInfo
{
	public static class CrossDeviceInfo
	{
		public static Plugin.DeviceInfo.Abstractions.IDeviceInfo Current { get; } = new DeviceVersion();

		// Android 13 ("13" read as 13.0).
		sealed class DeviceVersion : Plugin.DeviceInfo.Abstractions.IDeviceInfo
		{
			public Version VersionNumber => Version.Parse("13.0");
		}
	}
}

namespace Plugin.CurrentActivity
{
	public interface ICurrentActivity { global::Android.App.Activity Activity { get; set; } }

	public static class CrossCurrentActivity
	{
		public static ICurrentActivity Current { get; } = new DeviceCurrentActivity();

		sealed class DeviceCurrentActivity : ICurrentActivity
		{
			/// <summary>
			/// Holds only what is assigned; the real plugin also tracks activities through
			/// lifecycle callbacks.
			/// </summary>
			public global::Android.App.Activity Activity { get; set; }
		}
	}
}
