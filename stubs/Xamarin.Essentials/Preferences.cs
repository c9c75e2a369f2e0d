// Stand-in for Xamarin.Essentials.Preferences: typed key/values kept in <device folder>/preferences.json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Xamarin.Essentials
{
	public static class Preferences
	{
		static readonly object gate = new object();
		static readonly JsonSerializerOptions json = new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		static string FilePath => Path.Combine(Platform.DeviceDirectory, "preferences.json");

		public static bool ContainsKey(string key) { lock (gate) return Load().ContainsKey(key); }
		public static void Remove(string key) => Update(d => d.Remove(key));
		public static void Clear() => Update(d => d.Clear());

		public static string Get(string key, string defaultValue) => Read(key, defaultValue);
		public static int Get(string key, int defaultValue) => Read(key, defaultValue);
		public static bool Get(string key, bool defaultValue) => Read(key, defaultValue);
		public static long Get(string key, long defaultValue) => Read(key, defaultValue);
		public static double Get(string key, double defaultValue) => Read(key, defaultValue);

		// A null string removes the key, as on the phone.
		public static void Set(string key, string value) => Write(key, value);
		public static void Set(string key, int value) => Write(key, value);
		public static void Set(string key, bool value) => Write(key, value);
		public static void Set(string key, long value) => Write(key, value);
		public static void Set(string key, double value) => Write(key, value);

		// Each value is kept as [type, invariant text]; reading it as another type throws, as Android's store does.
		static T Read<T>(string key, T defaultValue)
		{
			string[] v;
			lock (gate)
				if (!Load().TryGetValue(key, out v)) return defaultValue;
			if (v[0] != typeof(T).Name) throw new InvalidCastException($"Preference '{key}' holds a {v[0]}, not a {typeof(T).Name}");
			return (T)Convert.ChangeType(v[1], typeof(T), CultureInfo.InvariantCulture);
		}

		static void Write(string key, object value) => Update(d =>
		{
			if (value == null) d.Remove(key);
			else d[key] = new[] { value.GetType().Name, Convert.ToString(value, CultureInfo.InvariantCulture) };
		});

		static void Update(Action<Dictionary<string, string[]>> change)
		{
			lock (gate)
			{
				var d = Load();
				change(d);
				Directory.CreateDirectory(Platform.DeviceDirectory);
				File.WriteAllText(FilePath, JsonSerializer.Serialize(d, json));
			}
		}

		/// <summary>
		/// Every call rereads the whole JSON file, and every change rewrites all of it. On Android,
		/// Xamarin.Essentials keeps these values in the app's SharedPreferences.
		/// </summary>
		static Dictionary<string, string[]> Load() =>
			File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath)) : new Dictionary<string, string[]>();
	}
}
