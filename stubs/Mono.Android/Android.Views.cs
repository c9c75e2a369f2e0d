// Stand-in for Android.Views, Android.Widget and Android.Graphics of Mono.Android: the window and its
// view tree (found by id), toasts, and bitmaps that compress to real PNG bytes.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using Android.Content;
using Android.Graphics;

namespace Android.Views
{
	[Flags]
	public enum WindowManagerFlags { KeepScreenOn = 0x80, Fullscreen = 0x400 }

	[Flags]
	public enum SystemUiFlags { HideNavigation = 2 }

	public enum StatusBarVisibility { Visible = 0 }

	[Flags]
	public enum GravityFlags { Bottom = 0x50 }

	public class Window : Java.Lang.Object
	{
		WindowManagerFlags flags;
		/// <summary>
		/// Fixed at 360 by 640, where Android's decor view takes the window's size.
		/// </summary>
		public View DecorView { get; } = new ViewGroup { Width = 360, Height = 640 };
		public void AddFlags(WindowManagerFlags flags) => this.flags |= flags;
		public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => this.flags = (this.flags & ~mask) | (flags & mask);
	}

	public class View : Java.Lang.Object
	{
		public int Id { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		public ViewGroup Parent { get; internal set; }
		public StatusBarVisibility SystemUiVisibility { get; set; }
		public View RootView => Parent == null ? this : Parent.RootView;
		public bool DrawingCacheEnabled { get; set; }
		/// <summary>
		/// A new blank bitmap on each read, not a capture of what the view draws as on Android.
		/// </summary>
		public Bitmap DrawingCache => DrawingCacheEnabled ? new Bitmap(Width, Height) : null;
		internal virtual View FindViewById(int id) => Id == id ? this : null;
	}

	public class ViewGroup : View
	{
		readonly List<View> children = new List<View>();
		public void AddView(View child) { child.Parent = this; children.Add(child); }
		internal override View FindViewById(int id)
		{
			if (Id == id) return this;
			foreach (var child in children)
				if (child.FindViewById(id) is View found) return found;
			return null;
		}
	}
}

namespace Android.Widget
{
	using Android.Views;

	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout(Context context) { }
	}

	public enum ToastLength { Short = 0, Long = 1 }

	public class Toast : Java.Lang.Object
	{
		readonly string text;
		Toast(string text) { this.text = text; }
		public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);
		/// <summary>
		/// Gravity is ignored; Show prints rather than drawing on screen.
		/// </summary>
		public void SetGravity(GravityFlags gravity, int xOffset, int yOffset) { }
		public void Show() => Console.WriteLine("[toast] " + text);
	}
}

namespace Android.Graphics
{
	/// <summary>A blank (white) image of the given size.</summary>
	public class Bitmap : Java.Lang.Object
	{
		readonly int width, height;
		internal Bitmap(int width, int height) { this.width = width; this.height = height; }

		/// <summary>
		/// Copies only the size, not the source's pixels as Android does.
		/// </summary>
		public static Bitmap CreateBitmap(Bitmap source) => new Bitmap(source.width, source.height);

		/// <summary>
		/// Format and quality are ignored: the output is always a white PNG.
		/// </summary>
		public bool Compress(CompressFormat format, int quality, Stream stream)
		{
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				var row = new byte[1 + width * 3];
				Array.Fill(row, (byte)255, 1, width * 3);
				for (int y = 0; y < height; y++) z.Write(row);
			}
			var header = new byte[13];
			WriteInt(header, 0, width); WriteInt(header, 4, height);
			header[8] = 8; header[9] = 2; // 8-bit RGB
			stream.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(stream, "IHDR", header);
			Chunk(stream, "IDAT", raw.ToArray());
			Chunk(stream, "IEND", new byte[0]);
			return true;
		}

		public void Recycle() { }

		static void WriteInt(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		static void Chunk(Stream stream, string type, byte[] data)
		{
			var body = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
			data.CopyTo(body, 4);
			var n = new byte[4];
			WriteInt(n, 0, data.Length); stream.Write(n);
			stream.Write(body);
			uint crc = 0xFFFFFFFF;
			foreach (var x in body)
			{
				crc ^= x;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			WriteInt(n, 0, (int)~crc); stream.Write(n);
		}

		public sealed class CompressFormat : Java.Lang.Object
		{
			CompressFormat() { }
			public static CompressFormat Png { get; } = new CompressFormat();
		}
	}
}
