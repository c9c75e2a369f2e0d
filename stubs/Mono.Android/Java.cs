// Stand-in for the Java interop types of Mono.Android: Java.Lang.Object, Java.IO.File/FileOutputStream
// (over System.IO) and Java.Util.Locale.
using System;
using System.Globalization;

namespace Java.Lang
{
	/// <summary>Base of every bound Java type.</summary>
	public class Object : IDisposable
	{
		public void Dispose() { Dispose(true); }
		/// <summary>
		/// Releases nothing here; Mono.Android's version drops the handle to the Java object.
		/// </summary>
		protected virtual void Dispose(bool disposing) { }
	}
}

namespace Java.IO
{
	public interface ISerializable { }

	public class File : Java.Lang.Object
	{
		public File(string path) { AbsolutePath = System.IO.Path.GetFullPath(path); }
		public string AbsolutePath { get; }
		public bool CreateNewFile()
		{
			if (System.IO.File.Exists(AbsolutePath)) return false;
			System.IO.File.Create(AbsolutePath).Dispose();
			return true;
		}
	}

	public class FileOutputStream : Java.Lang.Object
	{
		readonly string path;
		public FileOutputStream(File file) { path = file.AbsolutePath; System.IO.File.WriteAllBytes(path, new byte[0]); }
		public void Write(byte[] buffer)
		{
			using var stream = new System.IO.FileStream(path, System.IO.FileMode.Append);
			stream.Write(buffer, 0, buffer.Length);
		}
	}
}

namespace Java.Util
{
	public class Locale : Java.Lang.Object, Java.IO.ISerializable
	{
		readonly string tag;
		Locale(string tag) { this.tag = tag; }
		public static Locale Default => new Locale(string.IsNullOrEmpty(CultureInfo.CurrentCulture.Name) ? "en-US" : CultureInfo.CurrentCulture.Name);
		public static Locale ForLanguageTag(string tag) => new Locale(tag);
		public override string ToString() => tag.Replace('-', '_');
	}
}
