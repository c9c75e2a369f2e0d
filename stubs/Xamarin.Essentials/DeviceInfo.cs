// Stand-in for Xamarin.Essentials.DeviceInfo, DeviceIdiom and DevicePlatform: the device is an Android phone.
namespace Xamarin.Essentials
{
	public static class DeviceInfo
	{
		/// <summary>
		/// Here the values are fixed. Xamarin.Essentials reports the running device's idiom, maker
		/// and platform.
		/// </summary>
		public static DeviceIdiom Idiom => DeviceIdiom.Phone;
		public static string Manufacturer => "samsung";
		public static DevicePlatform Platform => DevicePlatform.Android;
	}

	public readonly record struct DeviceIdiom(string Name)
	{
		public static DeviceIdiom Phone => new DeviceIdiom("Phone");
		public static DeviceIdiom Tablet => new DeviceIdiom("Tablet");
		public override string ToString() => Name;
	}

	public readonly record struct DevicePlatform(string Name)
	{
		public static DevicePlatform Android => new DevicePlatform("Android");
		public override string ToString() => Name;
	}
}
