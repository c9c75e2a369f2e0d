// Stand-in for Android.App of Mono.Android: activities and their lifecycle as the system would drive
// them (host entry points Launch/Perform*), the application context, services, notifications, the
// manifest attributes and Android.Manifest permission names.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Speech;
using Android.Views;

namespace Android
{
	public static class Manifest
	{
		public static class Permission
		{
			public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
			public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
			public const string Internet = "android.permission.INTERNET";
		}
	}
}

namespace Android.App
{
	public enum Result { Canceled = 0, Ok = -1 }

	public class Activity : Context
	{
		static readonly List<Activity> running = new List<Activity>();

		/// <summary>Activities started and not finished, oldest first.</summary>
		public static IReadOnlyList<Activity> Running { get { lock (running) return running.ToList(); } }

		public Window Window { get; } = new Window();
		public bool IsFinishing { get; private set; }

		/// <summary>Host: creates the activity of this type and runs OnCreate(null) and OnStart on the UI loop, as the system does.</summary>
		public static Activity Launch(Type type) => MainLooper.Invoke(() =>
		{
			foreach (var old in Running)
				if (old.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true) old.Finish();
			var activity = (Activity)Activator.CreateInstance(type);
			lock (running) running.Add(activity);
			activity.PerformCreate(null);
			activity.PerformStart();
			return activity;
		});

		public void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);
		public void PerformStart() => OnStart();
		/// <summary>Host: the app goes to the background.</summary>
		public void PerformStop() => OnStop();
		/// <summary>Host: the app comes back to the foreground.</summary>
		public void PerformRestart() { OnRestart(); OnStart(); }
		public void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);

		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnStart() { }
		protected virtual void OnStop() { }
		protected virtual void OnRestart() { }
		protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
		public virtual void OnBackPressed() => Finish();
		public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Permission[] grantResults) { }

		public void Finish()
		{
			IsFinishing = true;
			lock (running) running.Remove(this);
		}

		public T FindViewById<T>(int id) where T : View => Window.DecorView.FindViewById(id) as T;

		/// <summary>The user allows every permission asked for.</summary>
		public void RequestPermissions(string[] permissions, int requestCode)
		{
			foreach (var p in permissions) Granted.Add(p);
			MainLooper.Post(() => OnRequestPermissionsResult(requestCode, permissions, permissions.Select(p => Permission.Granted).ToArray()));
		}

		/// <summary>The speech recognizer's activity takes what the microphone hears next; other activities are not installed.
		/// As in AndroidX's FragmentActivity, only the lower 16 bits may carry the request code.</summary>
		public void StartActivityForResult(Intent intent, int requestCode)
		{
			if ((requestCode & 0xffff0000) != 0)
				throw new ArgumentException("Can only use lower 16 bits for requestCode");
			if (intent.Action != RecognizerIntent.ActionRecognizeSpeech)
				throw new ActivityNotFoundException("No Activity found to handle " + intent);
			Console.WriteLine("[intent] " + intent);
			Microphone.Listen(text =>
			{
				if (text == null) { OnActivityResult(requestCode, Result.Canceled, null); return; }
				var data = new Intent();
				data.PutStringArrayListExtra(RecognizerIntent.ExtraResults, new List<string> { text });
				OnActivityResult(requestCode, Result.Ok, data);
			});
		}
	}

	public class Application : Context
	{
		public static Context Context { get; } = new Application();
	}

	public class Service : Context { }

	public class Notification : Java.Lang.Object
	{
		internal string Title, Text;

		public class Builder : Java.Lang.Object
		{
			readonly Notification notification = new Notification();
			public Builder(Context context, string channelId) { }
			public Builder SetContentTitle(string title) { notification.Title = title; return this; }
			public Builder SetContentText(string text) { notification.Text = text; return this; }
			public Notification Build() => notification;
		}
	}

	public class NotificationManager : Java.Lang.Object
	{
		public void Notify(int id, Notification notification) => Console.WriteLine($"[notification] {notification.Title}: {notification.Text}");
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public bool MainLauncher { get; set; }
		public bool Exported { get; set; }
		public bool NoHistory { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
		public ScreenOrientation ScreenOrientation { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ServiceAttribute : Attribute
	{
		public bool Exported { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute(string[] actions) { Actions = actions; }
		public string[] Actions { get; }
	}
}
