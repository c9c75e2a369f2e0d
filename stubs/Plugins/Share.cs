// Stand-in for Plugin.Share: the share sheet and the browser, printed as `[share] …` and `[browser] url`.
using System;
using System.Threading.Tasks;
using Plugin.Share.Abstractions;

namespace Plugin.Share.Abstractions
{
	public class ShareMessage
	{
		public string Title { get; set; }
		public string Text { get; set; }
		public string Url { get; set; }
	}

	public interface IShare
	{
		Task<bool> Share(ShareMessage message);
		Task<bool> OpenBrowser(string url);
	}
}

namespace Plugin.Share
{
	public static class CrossShare
	{
		public static IShare Current { get; } = new DeviceShare();

		/// <summary>
		/// Only prints and returns true, where Plugin.Share opens the platform share sheet or
		/// browser.
		/// </summary>
		sealed class DeviceShare : IShare
		{
			public Task<bool> Share(ShareMessage message)
			{
				Console.WriteLine($"[share] {message.Title} | {message.Text} | {message.Url}");
				return Task.FromResult(true);
			}

			public Task<bool> OpenBrowser(string url)
			{
				Console.WriteLine($"[browser] {url}");
				return Task.FromResult(true);
			}
		}
	}
}
