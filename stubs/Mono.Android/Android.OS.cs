// Stand-in for Android.OS, Android.Net, Android.Runtime and Android.Util of Mono.Android: bundles,
// parcelable uris, the unhandled-exception hook of the runtime and the resource id update.
using System;
using System.Collections.Generic;

namespace Android.OS
{
	public interface IParcelable { }

	public class Bundle : Java.Lang.Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public void PutStringArrayList(string key, IList<string> value) => values[key] = value;
		public IList<string> GetStringArrayList(string key) => values.TryGetValue(key, out var v) ? v as IList<string> : null;
	}
}

namespace Android.Net
{
	public abstract class Uri : Java.Lang.Object, Android.OS.IParcelable
	{
		public static Uri Parse(string uriString) => new StringUri(uriString);

		sealed class StringUri : Uri
		{
			readonly string text;
			public StringUri(string text) { this.text = text; }
			public override string ToString() => text;
		}
	}
}

namespace Android.Runtime
{
	public static class AndroidEnvironment
	{
		public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

		/// <summary>Offers an exception that escaped to the UI loop; true when a handler marked it handled.</summary>
		internal static bool Raise(Exception e)
		{
			Console.Error.WriteLine("[unhandled] " + e);
			var args = new RaiseThrowableEventArgs(e);
			UnhandledExceptionRaiser?.Invoke(null, args);
			return args.Handled;
		}
	}

	public class RaiseThrowableEventArgs : EventArgs
	{
		public RaiseThrowableEventArgs(Exception exception) { Exception = exception; }
		public Exception Exception { get; }
		public bool Handled { get; set; }
	}

	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
	public sealed class GeneratedEnumAttribute : Attribute { }

	public static class ResourceIdManager
	{
		/// <summary>Resource ids are the compiled constants here: nothing to update.</summary>
		public static void UpdateIdValues() { }
	}
}

namespace Android.Util
{
	// The project imports this namespace without using a type from it.
	internal static class Log { }
}
