// Stand-in for FFImageLoading.Svg.Forms.SvgCachedImage: a CachedImage (the app gives it PNG sources only).
using FFImageLoading.Forms;

namespace FFImageLoading.Svg.Forms
{
	public class SvgCachedImage : CachedImage { }
}
