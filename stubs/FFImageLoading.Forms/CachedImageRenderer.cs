// Stand-in for FFImageLoading.Forms.Platform.CachedImageRenderer (Android build): the console shows CachedImage itself.
namespace FFImageLoading.Forms.Platform
{
	public static class CachedImageRenderer
	{
		public static void Init(bool? enableFastRenderer) { }
	}
}
