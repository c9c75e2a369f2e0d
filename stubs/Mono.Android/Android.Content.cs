// Stand-in for Android.Content and Android.Content.PM of Mono.Android: the context (system services,
// package name, cache folder in the device folder, starting activities) and intents.
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content.PM;
using Android.Media;
using Android.OS;

namespace Android.Content
{
	public abstract class Context : Java.Lang.Object
	{
		public const string AudioService = "audio";
		public const string NotificationService = "notification";

		static readonly AudioManager audioManager = new AudioManager();
		static readonly NotificationManager notificationManager = new NotificationManager();
		internal static readonly HashSet<string> Granted = new HashSet<string>();

		/// <summary>The device folder: GALLANEX_DEVICE_DIR, else ~/.gallanex-device.</summary>
		internal static string DeviceDir =>
			Environment.GetEnvironmentVariable("GALLANEX_DEVICE_DIR") is string dir && dir != ""
				? dir : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".gallanex-device");

		public Context ApplicationContext => Android.App.Application.Context;
		public string PackageName => "com.gallanex.talkinkorean";

		public Java.IO.File CacheDir
		{
			get
			{
				var path = Path.Combine(DeviceDir, "cache");
				Directory.CreateDirectory(path);
				return new Java.IO.File(path);
			}
		}

		/// <summary>
		/// Only the audio and notification names give a service here, and any other name gives
		/// null, where Android returns its service for every name it knows.
		/// </summary>
		public Java.Lang.Object GetSystemService(string name) => name switch
		{
			AudioService => audioManager,
			NotificationService => notificationManager,
			_ => null,
		};

		/// <summary>
		/// Only permissions passed to RequestPermissions count as granted here, where Android
		/// grants normal permissions such as INTERNET at install and reports them as granted.
		/// </summary>
		public Permission CheckSelfPermission(string permission) =>
			Granted.Contains(permission) ? Permission.Granted : Permission.Denied;

		/// <summary>Other apps' activities: the intent is printed.</summary>
		public void StartActivity(Intent intent)
		{
			if (intent.Action == Intent.ActionChooser && intent.Extras.TryGetValue(Intent.ExtraIntent, out var target))
				intent = (Intent)target;
			Console.WriteLine("[intent] " + intent);
		}

		/// <summary>An activity of this app: created and started on the UI loop after the caller returns.</summary>
		public void StartActivity(Type type) => MainLooper.Post(() => Activity.Launch(type));
	}

	public class ActivityNotFoundException : Exception
	{
		public ActivityNotFoundException(string message) : base(message) { }
	}

	[Flags]
	public enum ActivityFlags { GrantReadUriPermission = 1 }

	public class Intent : Java.Lang.Object
	{
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionSend = "android.intent.action.SEND";
		public const string ActionChooser = "android.intent.action.CHOOSER";
		public const string ExtraStream = "android.intent.extra.STREAM";
		public const string ExtraIntent = "android.intent.extra.INTENT";
		public const string ExtraTitle = "android.intent.extra.TITLE";

		internal readonly Dictionary<string, object> Extras = new Dictionary<string, object>();

		public Intent() { }
		public Intent(string action) { Action = action; }

		public string Action { get; private set; }
		public Android.Net.Uri Data { get; private set; }
		public string Type { get; private set; }
		public ActivityFlags Flags { get; private set; }

		public Intent SetAction(string action) { Action = action; return this; }
		public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
		public Intent SetType(string type) { Type = type; return this; }
		public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }

		public Intent PutExtra(string name, string value) { Extras[name] = value; return this; }
		public Intent PutExtra(string name, bool value) { Extras[name] = value; return this; }
		public Intent PutExtra(string name, Java.IO.ISerializable value) { Extras[name] = value; return this; }
		public Intent PutExtra(string name, IParcelable value) { Extras[name] = value; return this; }
		public Intent PutStringArrayListExtra(string name, IList<string> value) { Extras[name] = value; return this; }
		public IList<string> GetStringArrayListExtra(string name) => Extras.TryGetValue(name, out var v) ? v as IList<string> : null;

		public static Intent CreateChooser(Intent target, string title)
		{
			var chooser = new Intent(ActionChooser);
			chooser.Extras[ExtraIntent] = target;
			chooser.Extras[ExtraTitle] = title;
			return chooser;
		}

		/// <summary>"action data", the data being the Data uri, else a STREAM extra.</summary>
		public override string ToString() =>
			(Action + " " + (Data ?? (Extras.TryGetValue(ExtraStream, out var s) ? s : null))).TrimEnd();
	}
}

namespace Android.Content.PM
{
	public enum Permission { Denied = -1, Granted = 0 }

	public enum ScreenOrientation { Portrait = 1 }

	[Flags]
	public enum ConfigChanges { Orientation = 0x80, ScreenSize = 0x400 }
}
