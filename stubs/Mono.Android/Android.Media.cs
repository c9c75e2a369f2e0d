// Stand-in for Android.Media and Android.Webkit of Mono.Android: the audio manager keeps the stream
// volumes it is given; the cookie manager keeps cookies per url.
using System;
using System.Collections.Generic;

namespace Android.Media
{
	public enum Stream { Music = 3 }

	[Flags]
	public enum VolumeNotificationFlags { PlaySound = 4 }

	public class AudioManager : Java.Lang.Object
	{
		const int MaxVolume = 15;
		readonly Dictionary<Stream, int> volumes = new Dictionary<Stream, int>();

		/// <summary>The index is clamped to the stream's range, as Android does.</summary>
		public void SetStreamVolume(Stream streamType, int index, VolumeNotificationFlags flags) => volumes[streamType] = Math.Clamp(index, 0, MaxVolume);
		public int GetStreamVolume(Stream streamType) => volumes.TryGetValue(streamType, out var v) ? v : MaxVolume / 2;
	}
}

namespace Android.Webkit
{
	public class CookieManager : Java.Lang.Object
	{
		readonly Dictionary<string, string> cookies = new Dictionary<string, string>();
		public static CookieManager Instance { get; } = new CookieManager();
		public void SetCookie(string url, string value) => cookies[url] = value;
		public string GetCookie(string url) => cookies.TryGetValue(url, out var v) ? v : null;
		public void RemoveAllCookie() => cookies.Clear();
	}
}
