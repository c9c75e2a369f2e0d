// Stand-in for Xamarin.CommunityToolkit.Helpers.XCT (start-up) and the Extensions namespace the app imports.
namespace Xamarin.CommunityToolkit.Helpers
{
	public static class XCT
	{
		// Nothing to register: the console shows the toolkit's views itself.
		public static void Init() { }
	}
}

namespace Xamarin.CommunityToolkit.Extensions
{
	// Imported by the app, never called: this type keeps the namespace.
	static class NavigationExtensions { }
}
