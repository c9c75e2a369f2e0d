// Stand-in for Firebase Cloud Messaging (Firebase.Iid, Firebase.Messaging) and AndroidX.Core.Content's
// FileProvider: a per-device token kept in the device folder, and push messages the Device delivers to the app's
// messaging services.
using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;

namespace Firebase.Iid
{
	public class FirebaseInstanceId : Java.Lang.Object
	{
		public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

		/// <summary>Made once per device and kept in the device folder.</summary>
		public string Token
		{
			get
			{
				var path = TokenPath;
				if (!File.Exists(path))
				{
					Directory.CreateDirectory(Context.DeviceDir);
					File.WriteAllText(path, Guid.NewGuid().ToString("N") + ":" + Guid.NewGuid().ToString("N"));
				}
				return File.ReadAllText(path);
			}
		}

		internal static string TokenPath => Path.Combine(Context.DeviceDir, "fcm-token");
	}

	public class FirebaseInstanceIdService : Service
	{
		public virtual void OnTokenRefresh() { }
	}
}

namespace Firebase.Messaging
{
	public class RemoteMessage : Java.Lang.Object
	{
		readonly Notification notification;

		/// <summary>A message with a notification payload; null for a data-only message.</summary>
		public RemoteMessage(Notification notification) { this.notification = notification; }

		public Notification GetNotification() => notification;

		public class Notification : Java.Lang.Object
		{
			public Notification(string title, string body) { Title = title; Body = body; }
			public string Title { get; }
			public string Body { get; }
		}
	}

	public class FirebaseMessagingService : Service
	{
		public virtual void OnMessageReceived(RemoteMessage message) { }

		/// <summary>Host: hands the message to a new instance of every messaging service of the loaded app, on the UI loop.</summary>
		public static void Deliver(RemoteMessage message)
		{
			foreach (var type in AppServices(typeof(FirebaseMessagingService)))
				MainLooper.Post(() => ((FirebaseMessagingService)Activator.CreateInstance(type)).OnMessageReceived(message));
		}

		internal static Type[] AppServices(Type baseType) => AppDomain.CurrentDomain.GetAssemblies()
			.Where(a => !a.IsDynamic)
			.SelectMany(a => { try { return a.GetTypes(); } catch { return Type.EmptyTypes; } })
			.Where(t => t.IsSubclassOf(baseType) && !t.IsAbstract).ToArray();
	}
}

namespace AndroidX.Core.Content
{
	public static class FileProvider
	{
		public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file) =>
			Android.Net.Uri.Parse($"content://{authority}/cache/{Path.GetFileName(file.AbsolutePath)}");
	}
}
