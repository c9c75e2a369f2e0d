#pragma warning disable 1591

namespace MUSICGAME.Droid
{
	// Aapt-generated class
	public partial class Resource
	{
		// Aapt style field type.
		public partial class Style
		{

			static Style()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Style()
			{
			}
		}
	}
}
#pragma warning restore 1591
