// Stand-in for Rg.Plugins.Popup's animations (the settings a popup's XAML gives; the console shows no motion), their enum, and the Extensions namespace.
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Interfaces.Animations;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Interfaces.Animations
{
	public interface IPopupAnimation { }
}

namespace Rg.Plugins.Popup.Enums
{
	public enum MoveAnimationOptions { Center, Left, Right, Top, Bottom }
}

namespace Rg.Plugins.Popup.Animations
{
	public class ScaleAnimation : IPopupAnimation
	{
		public uint DurationIn { get; set; } = 200;
		public uint DurationOut { get; set; } = 200;
		public Easing EasingIn { get; set; } = Easing.Linear;
		public Easing EasingOut { get; set; } = Easing.Linear;
		public bool HasBackgroundAnimation { get; set; } = true;
		public MoveAnimationOptions PositionIn { get; set; }
		public MoveAnimationOptions PositionOut { get; set; }
		public double ScaleIn { get; set; } = 0.8;
		public double ScaleOut { get; set; } = 0.8;
	}
}

namespace Rg.Plugins.Popup.Extensions
{
	// Imported by the app, never called: this type keeps the namespace.
	static class NavigationExtension { }
}
