// Stand-in for Xamarin.CommunityToolkit's MediaElement and MediaSource: a video view whose clip is named, played and stopped.
using System;
using Xamarin.CommunityToolkit.Core;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.UI.Views")]

namespace Xamarin.CommunityToolkit.UI.Views
{
	public enum MediaElementState { Closed, Playing, Stopped }

	public class MediaElement : View
	{
		MediaSource source;

		public Aspect Aspect { get; set; } = Aspect.AspectFit;
		public bool AutoPlay { get; set; } = true;
		public bool IsLooping { get; set; }
		public bool ShowsPlaybackControls { get; set; } = true;
		public TimeSpan Position { get; set; }
		public MediaElementState CurrentState { get; private set; }

		public event EventHandler MediaOpened;

		// Opening a clip takes a moment: MediaOpened comes later on the UI thread, then AutoPlay starts it.
		public MediaSource Source
		{
			get => source;
			set
			{
				source = value;
				Position = TimeSpan.Zero;
				CurrentState = MediaElementState.Closed;
				if (value == null) return;
				Device.BeginInvokeOnMainThread(() =>
				{
					if (source != value) return;
					CurrentState = MediaElementState.Stopped;
					MediaOpened?.Invoke(this, EventArgs.Empty);
					if (AutoPlay) Play();
				});
			}
		}

		public void Play()
		{
			if (source != null) CurrentState = MediaElementState.Playing;
		}

		public void Stop()
		{
			if (source == null) return;
			CurrentState = MediaElementState.Stopped;
			Position = TimeSpan.Zero;
		}
	}
}

namespace Xamarin.CommunityToolkit.Core
{
	public class MediaSource
	{
		MediaSource(string path) => Path = path;

		/// <summary>A file ("ms-appx:///clip.mp4" is bundled with the app) or a URI.</summary>
		public string Path { get; }

		public static implicit operator MediaSource(string source) => source == null ? null : new MediaSource(source);

		public override string ToString() => Path;
	}
}
